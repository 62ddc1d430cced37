/*
 * Shows a list of attachments through an AttachmentsViewModel, which the constructor creates and
 * sets as the binding context. The image goes into ImgPreview, and audio playback drives a slider.
 * Setting the Visibility property is what loads or clears the image: true picks a picture from the
 * view model's primary image state, and false drops the source. When the view model reports a
 * loaded attachment, the view rechecks the preview button and reloads a visible image by setting
 * Visibility to false and back to true. A flag tells slider changes made by playback events apart
 * from changes made by the user, so that only the user's changes seek.
 */
using DataLayer.Helpers;
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentView : ContentView
    {
        /// <summary>
        /// Assigned in the constructor right after InitializeComponent, and read by the button and
        /// Visibility logic.
        /// </summary>
        AttachmentsViewModel viewModel;
        bool _preview_btn_enabled = false;
        /// <summary>
        /// Starts false, so the first assignment of true to Visibility loads the image.
        /// </summary>
        bool isVisible;

        Assembly appResources => (Application.Current as App).appResources;

        public bool FitContent { get; set; }

        public double FitContentHeight { get; set; }

        public bool PreviewButtonEnabled
        {
            get => _preview_btn_enabled;
            set
            {
                _preview_btn_enabled = value;
                // The button is re-evaluated at once; it shows when the button is enabled, the
                // view model has an image and no attachment is still waiting to load.
                SetPreviewButtonVisibilaty();
            }
        }
        void SetPreviewButtonVisibilaty()
        {
            if (PreviewButtonEnabled && viewModel.HasImage && !viewModel.HasNotLoadedAttachments)
                previewBtn.IsVisible = true;
            else
                previewBtn.IsVisible = false;
        }

        public bool Visibility
        {
            get
            {
                return isVisible;
            }
            set
            {
                // Because an unchanged value returns here, a reload has to pass through false
                // first.
                if (isVisible == value)
                    return;
                isVisible = value;
                // With no image, the flag is still stored but the preview is left untouched.
                if (!viewModel.HasImage) return;
                try
                {
                    if (isVisible)
                    {
                        switch (viewModel.PrimaryImageState)
                        {
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_GOOD:
                                // A good state is still checked on disk; a missing file gets a
                                // placeholder 200 units wide.
                                if (DependencyService.Get<IFileHelper>().FileExists(viewModel.PrimaryImage))
                                {
                                    // FitContent centres the image and fixes its height to
                                    // FitContentHeight; otherwise the image fills horizontally.
                                    if (FitContent)
                                    {
                                        ImgPreview.VerticalOptions = ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                        ImgPreview.HeightRequest = FitContentHeight;
                                    }
                                    else ImgPreview.HorizontalOptions = LayoutOptions.Fill;
                                    // Setting -1 clears any 200-unit width left by an earlier
                                    // placeholder, so the real image sizes itself.
                                    ImgPreview.WidthRequest = -1;
                                    ImgPreview.Source = ImageSource.FromFile(viewModel.PrimaryImage);
                                }
                                else
                                {
                                    ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                    ImgPreview.WidthRequest = 200;
                                    ImgPreview.Source = ImageSource.FromResource("RenteRo.Resx.file_not_found.png", appResources);
                                }
                                break;
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_NOT_LOADED:
                                ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                ImgPreview.WidthRequest = 200;
                                ImgPreview.Source = ImageSource.FromResource("RenteRo.Resx.file_not_loaded.png", appResources);
                                break;
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_UNLOADED:
                                ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                ImgPreview.WidthRequest = 200;
                                ImgPreview.Source = ImageSource.FromResource("RenteRo.Resx.file_unloaded.png", appResources);
                                break;
                            default:
                                ImgPreview.Source = null;
                                break;
                        }
                    }
                    else
                        ImgPreview.Source = null;
                }
                catch (Exception ) { }
            }
        }

        public AttachmentView(System.Collections.Generic.List<DataLayer.Models.AttachmentObject> attachments)
        {
            InitializeComponent();
            BindingContext = viewModel = new AttachmentsViewModel(attachments);
            // The playback handlers are subscribed only when there is audio, but load
            // notifications are subscribed in every case.
            if (viewModel.HasAudio)
            {
                viewModel.PlaybackStarted += ViewModel_PlaybackStarted;
                viewModel.PlaybackPosChanged += ViewModel_PlaybackPosChanged;
            }
            viewModel.AttachmentLoaded += ViewModel_AttachmentLoaded;

        }

        private void ViewModel_AttachmentLoaded(object sender, EventArgs e)
        {
            // The button is rechecked after each load, also while the view is hidden.
            SetPreviewButtonVisibilaty();
            // Setting false and then true gets past the setter's equal-value guard, so the image
            // is chosen again for the new state.
            if(isVisible)
            {
                Visibility = false;
                Visibility = true;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The image is downsampled to its current width before the base layout runs.
            ImgPreview.DownsampleWidth = ImgPreview.Width;
            base.OnSizeAllocated(width, height);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapping the image opens the same modal preview as the button, without animation.
            await Navigation.PushModalAsync(new ImagePreviewPage(viewModel.ImageFiles), false);
        }

        async void ButtonPreview_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ImagePreviewPage(viewModel.ImageFiles), false);
        }

        /// <summary>
        /// True means a slider change came from the user and may seek.
        /// </summary>
        bool isManualPosition = true;

        private void ViewModel_PlaybackStarted(object sender, double e)
        {
            try
            {
                // The value sent with the start event becomes the slider maximum, so later
                // positions fall within it.
                playPosition.Maximum = e;
            }
            catch (Exception ) { }
        }

        private void ViewModel_PlaybackPosChanged(object sender, double e)
        {
            try
            {
                // The flag is cleared while the slider is set from code so that ValueChanged does
                // not seek, and the finally block restores it even if setting fails.
                isManualPosition = false;
                playPosition.Value = e;

            }
            catch (Exception ) { }
            finally
            {
                isManualPosition = true;
            }
        }

        private void playPosition_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Small moves are ignored: with PlaybackCurrent at 30, a slider value of 33 differs by
            // 3 and does nothing, while 40 differs by 10 and seeks to 40.
            if (viewModel != null && viewModel.IsPlaying && isManualPosition)
                if (Math.Abs(e.NewValue - viewModel.PlaybackCurrent) > 5)
                    viewModel.PlaybackSeekPosition(e.NewValue);
        }
    }
}

/*
 * Shows an attachment's primary image in a cached image control, picking either the file itself or
 * a bundled placeholder from the view model's file state. Loading is driven by the Visibility
 * property: setting it true hooks the image's Finish event and assigns a source, and setting it
 * false unhooks the event and clears the source. When the view model reports a load, the view
 * rechecks the preview button and reloads a visible image. Taps and the preview button both open a
 * preview page over the view model's image files.
 */
using DataLayer.Models;
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using DataLayer.Helpers;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentFixedImageView : ContentView
    {
        private AttachmentsViewModel viewModel;
        /// <summary>
        /// FitContent and FitContentHeight are read only when Visibility turns true, so later
        /// changes apply at the next reload.
        /// </summary>
        public bool FitContent { get; set; } = true;
        public double FitContentHeight { get; set; } = 100;
        private bool _preview_btn_enabled;
        /// <summary>
        /// Setting this rechecks the button at once, which needs viewModel and previewBtn; the
        /// constructor assigns both.
        /// </summary>
        public bool PreviewButtonEnabled
            { get {
                return _preview_btn_enabled;
            } set {
                _preview_btn_enabled = value;
                SetPreviewButtonVisibilaty();
            } }

        private Assembly appResources
        {
            get
            {
                // Placeholder images are embedded resources in this assembly, and reaching it
                // requires the running Application to be an App.
                return (Xamarin.Forms.Application.Current as App).appResources;
            }
        }

        /// <summary>
        /// Starts false, so the first assignment of true to Visibility triggers the initial load.
        /// </summary>
        private bool isVisible;

        public AttachmentFixedImageView(AttachmentsViewModel model)
        {
            InitializeComponent();

            BindingContext = viewModel = model;

            // Each completed load then refreshes the button and, if shown, the image.
            viewModel.AttachmentLoaded += ViewModel_AttachmentLoaded;

        }

        private void ImgPreview_SizeChanged(object sender, EventArgs e)
        {
            
        }

        private void ViewModel_AttachmentLoaded(object sender, EventArgs e)
        {
            // The button is rechecked after each load. A hidden view skips the reload; it picks
            // up the new state the next time Visibility becomes true.
            SetPreviewButtonVisibilaty();
            if (isVisible)
            {
                // Going through false and back to true gets past the setter's equality check:
                // false unhooks Finish and clears the source, and true reads the new state and
                // assigns a fresh source.
                Visibility = false;
                Visibility = true;
            }
        }

        private void SetPreviewButtonVisibilaty()
        {
            var fileHelper = DependencyService.Get<IFileHelper>();

            // The preview button is shown only when it is enabled and the primary image file is
            // actually on disk, whatever its state.
            if (PreviewButtonEnabled && fileHelper.FileExists(viewModel.PrimaryImage))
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
                // Because only real changes pass, each true is paired with a false, and Finish is
                // hooked at most once.
                if (isVisible == value)
                    return;

                // The flag changes before loading starts, so an exception during loading still
                // leaves the new value in place.
                isVisible = value;
                try
                {
                    // When image is visible
                    if (isVisible)
                    {
                        ImgPreview.Finish += ImgPreview_Finish;

                        switch (viewModel.PrimaryImageState)
                        {
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_GOOD:
                                var fileHelper = DependencyService.Get<IFileHelper>();

                                if (fileHelper.FileExists(viewModel.PrimaryImage))
                                {
                                    if (FitContent)
                                    {
                                        ImgPreview.VerticalOptions = ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                        ImgPreview.HeightRequest = FitContentHeight;
                                    }
                                    else
                                        ImgPreview.HorizontalOptions = LayoutOptions.Fill;

                                    // A width request of -1 clears the 200 set by the placeholder
                                    // branches, letting layout and the height decide the width.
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

                                // Placeholders are drawn 50 units shorter than real images; with
                                // the default height of 100 they get 50.
                                if (FitContent)
                                    ImgPreview.HeightRequest = FitContentHeight - 50;
                                else
                                    ImgPreview.WidthRequest = 200;
                                ImgPreview.Source = ImageSource.FromResource("RenteRo.Resx.file_not_loaded.png", appResources);
                                break;
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_UNLOADED:
                                ImgPreview.HorizontalOptions = LayoutOptions.Center;

                                if (FitContent)
                                    ImgPreview.HeightRequest = FitContentHeight - 50;
                                else
                                    ImgPreview.WidthRequest = 200;
                                ImgPreview.Source = ImageSource.FromResource("RenteRo.Resx.file_unloaded.png", appResources);
                                break;
                            // Any other state shows no image at all.
                            default:
                                ImgPreview.Source = null;
                                break;
                        }
                    }
                    else
                    {
                        ImgPreview.Finish -= ImgPreview_Finish;
                        ImgPreview.Source = null;
                    }
                    
                }
                catch (Exception)
                {

                }

            }
        }

        public event EventHandler ImageDisplayed;
        /// <summary>
        /// Forwards the image control's Finish event as ImageDisplayed; it is connected only while
        /// Visibility is true.
        /// </summary>
        private void ImgPreview_Finish(object sender, CachedImageEvents.FinishEventArgs e)
        {
            ImageDisplayed?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The decode width comes from the image's width in the previous layout pass, so later
            // loads are scaled to the space the image last had.
            ImgPreview.DownsampleWidth = ImgPreview.Width;
            base.OnSizeAllocated(width, height);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The page opens without animation and gets all of the view model's image files, not
            // just the primary one; the preview button below does the same.
            await Navigation.PushAsync(new ImagePreviewPage(viewModel.ImageFiles), false);

        }

        private async void ButtonPreview_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ImagePreviewPage(viewModel.ImageFiles), false);
        }
    }
}

/*
 * Shows one attachment's primary image as a preview sized against the screen, or a bundled
 * placeholder image when the file is missing, not loaded or unloaded. The constructor preloads the
 * file to learn its pixel size and records the screen size in a static field shared by all
 * instances. The Visibility setter does the work: it chooses the source and width from the view
 * model's state and these two sizes, and sets the source to null when hidden. When the view model
 * reports a loaded attachment, the setter is forced to run again, and a tap or button press opens
 * a full preview page.
 */
using System;
using System.Drawing;
using System.Reflection;
using DataLayer.Helpers;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Size = Xamarin.Forms.Size;

namespace RenteRo
{    
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachmentImageView : ContentView
	{
        AttachmentsViewModel viewModel;

        /// <summary>
        /// Casts the running application to App, so the placeholder images are read from that
        /// assembly's embedded resources.
        /// </summary>
        Assembly appResources => (Application.Current as App).appResources;

        // HACK: I really shouldn't have to do this to find the current navigation page
        // but I cannot figure out how to currently specify the proper Navigation variable
        // inside the AttachmentImageView
        Page GetRootPage()
        {
            // Walks up the parent chain from this view and returns the first Page whose parent is
            // a NavigationPage, or null if it reaches the root without finding one.
            Element results = this;

            while (results.Parent != null)
            {
                if (results is Page && results.Parent is NavigationPage)
                {
                    return results as Page;
                }

                results = results.Parent;
            }
            return null;
        }

        public AttachmentImageView(AttachmentsViewModel model)
		{
            // The screen size is static, so only a constructor that still sees it as zero
            // subscribes to resolution changes and reads the current size.
            if(_screenResolution.IsZero)
            {
                Xtension.Core.PlatformInstance.DeviceOrientationService.ResolutionChanged += DeviceOrientationService_ResolutionChanged;
                _screenResolution = Xtension.Core.PlatformInstance.DeviceOrientationService.SceenSize;
            }

			InitializeComponent ();
            _imageResolution = Size.Zero;

			BindingContext = viewModel = model;

            viewModel.AttachmentLoaded += ViewModel_AttachmentLoaded;
            ImgPreview.SizeChanged += ImgPreview_SizeChanged;

            // Preloading reads the file's original size into _imageResolution through ImagePreload_Success. Until
            // that finishes, the width falls back to the screen-only rule.
            ImageService.Instance.LoadFile(model.PrimaryImage)
                .Success(ImagePreload_Success)
                .Preload();
		}

        // Static, as the size it keeps: the service's event holds no view.
        static void DeviceOrientationService_ResolutionChanged(object sender, EventArgs e)
        {
            _screenResolution = Xtension.Core.PlatformInstance.DeviceOrientationService.SceenSize;
        }

        void ImagePreload_Success(ImageInformation info, LoadingResult result)
        {
            // Writing to Width and Height in place works because _imageResolution is a field; the
            // same writes on a property of type Size would change only a copy.
            _imageResolution.Height = info.OriginalHeight;
            _imageResolution.Width = info.OriginalWidth;
        }

        void ImgPreview_SizeChanged(object sender, EventArgs e)
        {
        }

        void ViewModel_AttachmentLoaded(object sender, EventArgs e)
        {
            // The setter returns early when the value does not change, so a visible view is
            // switched off and on again to rebuild its source and width from the new state.
            if(isVisible)
            {
                Visibility = false;
                Visibility = true;
            }
        }

        public bool Visibility
        {
            get { return isVisible; }
            set
            {
                // Setting the same value again does nothing, and isVisible is updated before the
                // try block, so it keeps the new value even if the code after it throws.
                if (isVisible == value)
                    return;

                isVisible = value;

                try
                {
                    if (isVisible)
                    {
                        switch (viewModel.PrimaryImageState)
                        {
                            case AttachmentsViewModel.AttachmentFileState.ATTACH_GOOD:

                                if (DependencyService.Get<IFileHelper>().FileExists(viewModel.PrimaryImage))
                                {
                                    if(!_imageResolution.IsZero)
                                    {
                                        if(!_screenResolution.IsZero)
                                        {
                                            // The image is shown at its own width, capped at half
                                            // the screen; for example, a 3000-pixel image on a
                                            // 1080-wide screen gets 540, and a 400-pixel image on
                                            // the same screen keeps 400.
                                            ImgPreview.WidthRequest = (_imageResolution.Width < _screenResolution.Width/2) ? _imageResolution.Width : _screenResolution.Width/2;                                       
                                        }
                                        else
                                        {
                                            // With no screen size known, images narrower than 100
                                            // keep their width and wider ones are halved, so an
                                            // 80-wide image stays 80 and a 400-wide one becomes
                                            // 200.
                                            ImgPreview.WidthRequest = (_imageResolution.Width < 100) ? _imageResolution.Width : _imageResolution.Width/2;                                            
                                        }
                                    }
                                    else if (!_screenResolution.IsZero)
                                    {
                                       ImgPreview.WidthRequest = _screenResolution.Width/2;
                                    }
                                    else
                                    {                                        
                                        // -1 clears the width request, so the layout picks the
                                        // width.
                                        ImgPreview.WidthRequest = -1;
                                    }

                                    ImgPreview.HorizontalOptions = LayoutOptions.Fill;
                                    ImgPreview.Source = viewModel.PrimaryImage;
                                }
                                else
                                {
                                    ImgPreview.HorizontalOptions = LayoutOptions.Center;
                                    ImgPreview.WidthRequest = 200;
                                    // The placeholder cases center the view at a fixed width of
                                    // 200 rather than filling the row.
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

                            case AttachmentsViewModel.AttachmentFileState.ATTACH_NONE:
                            default:
                                // Unknown states are handled like ATTACH_NONE, and the preview is
                                // cleared.
                                ImgPreview.Source = null;
                                break;
                        }
                    }
                    else
                    {
                        ImgPreview.Source = null;
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Shared by every instance and refreshed only by the static resolution handler; Size.Zero
        /// means "unknown" throughout the width rules.
        /// </summary>
        static Size _screenResolution = Size.Zero;
        Size _imageResolution;
        bool isVisible;
        protected override void OnSizeAllocated(double width, double height)
        {
            // Sets the downsample width from the preview's current width before the base layout
            // runs.
            ImgPreview.DownsampleWidth = ImgPreview.Width;
            base.OnSizeAllocated(width, height);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Both the tap and the button push the same preview page for all of the view model's
            // image files, with no animation.
            await Navigation.PushAsync(new ImagePreviewPage(viewModel.ImageFiles),false);
        }

        async void ButtonPreview_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ImagePreviewPage(viewModel.ImageFiles),false);
        }
    }
}

/*
 * Shows a list of image paths full-screen in ImgView, with a toolbar that fades in or out when
 * tapped. The constructor that takes paths hides the navigation bar, switches to full-screen
 * through IThemeHelper and copies the paths. OnAppearing hands the paths to ImgView once. Both the
 * back button and the close button restore the theme from full-screen before leaving, and sharing
 * passes the current image to IShareable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenteRo.Helpers;
using DataLayer.Helpers;
using System.Threading.Tasks;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePreviewPage : ContentPage
    {
        /// <summary>
        /// Set on the first OnAppearing so ImgView gets its images only once, even when the page
        /// appears again.
        /// </summary>
        private bool isInitialized;
        private List<string> _img_paths;
        /// <summary>
        /// The last toolbar fade; each tap awaits it before starting another, so fades run one
        /// after the other instead of overlapping on ToolBar.
        /// </summary>
        private Task showButtonsTask;
        public ImagePreviewPage(IList<string> img_paths)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            DependencyService.Get<IThemeHelper>().MakeFullScreen();
            // Copied, so later changes to the caller's list do not change what the page shows.
            _img_paths = new List<string>(img_paths);
        }

        public ImagePreviewPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isInitialized)
            {
                if (_img_paths != null)
                {
                    ImgView.Images = _img_paths;
                }
                isInitialized = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            DependencyService.Get<IThemeHelper>().RestoreFromFullScreen();
            return base.OnBackButtonPressed();
        }

        void ZoomIn_Tapped(object sender, EventArgs e)
        {
        }

        void ZoomOut_Tapped(object sender, EventArgs e)
        {
        }

        private async void MaxZoom_Tapped(object sender, EventArgs e)
        {
            await ImgView.ScaleToMaxZoom();
        }

        /// <summary>
        /// Full-screen mode is left before popping, just as the hardware back button does, so the
        /// previous page does not stay full-screen. The page may have been shown modally or pushed.
        /// </summary>
        private void CloseButton_Tapped(object sender, EventArgs e)
        {
            DependencyService.Get<IThemeHelper>().RestoreFromFullScreen();
            if (Navigation.ModalStack.Contains(this))
                Navigation.PopModalAsync(false);
            else
                Navigation.PopAsync(false);
        }

        private void ShareButton_Tapped(object sender, EventArgs e)
        {
            // Nothing is shared while ImgView has no current image.
            if (ImgView.CurrentImage != null)
            {
                DependencyService.Get<IShareable>().OpenShareIntent("Attachment from activity", ImgView.CurrentImage, "image/*");
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (showButtonsTask != null)
            {
                await showButtonsTask;
                showButtonsTask = null;
            }
            // Any opacity above 0 counts as visible and fades to 0 over 250 ms; only a fully
            // transparent toolbar fades back to 1.
            if (ToolBar.Opacity > 0)
            {
                showButtonsTask = AnimationHelper.FadeToExtended(ToolBar, 0d, 250u, Easing.CubicInOut);
            }
            else
            {
                showButtonsTask = AnimationHelper.FadeToExtended(ToolBar, 1d, 250u, Easing.CubicInOut);
            }
        }
    }
}

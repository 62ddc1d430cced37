/*
 * Builds pages from their XAML inside an Application that carries the theme, and checks what they
 * do on appearing, on leaving and when a filter is applied. The constructor registers an empty
 * system-resources provider before creating the Application, which looks that provider up through
 * DependencyService, and then sets Application.Current. Dispose clears Application.Current so no
 * page built later sees this theme.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The options, device settings and filter pages, built from their XAML in an application
    /// that holds the theme, on a fresh database.
    /// </summary>
    [Collection("DependencyService")]
    public class PagesTests : FreshFolderTest
    {
        public PagesTests()
        {
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new NoSystemResources());
            var app = new Application();
            app.Resources.MergedDictionaries.Add(new SellarenTheme());
            Application.Current = app;
        }

        public override void Dispose()
        {
            Application.Current = null;
            base.Dispose();
        }

        [Fact]
        public void DeviceSettingsPageSavesTheDeviceOnLeaving()
        {
            var device = new DeviceObject { Id = 4, Name = "old name" };
            LocalDatabaseAccess.Instance.SaveDevices(new[] { device });
            // SendAppearing and SendDisappearing raise the page's lifecycle as navigation would;
            // the save happens on disappearing, so the name changed in between is what gets
            // stored.
            var page = new SettingsPageWin(device);
            page.SendAppearing();

            device.Name = "new name";
            page.SendDisappearing();

            Assert.Equal("new name", LocalDatabaseAccess.Instance.GetDevices(false, false).Single().Name);
        }

        [Fact]
        public async Task ApplyingAnEmptiedFilterReportsItUnapplied()
        {
            var filter = ActivityFilterParameters.CreateFilterParameters(ActivityType.Chat, 1);
            filter.Text = "hi";
            filter.IsApplied = true;
            // The page is pushed modally onto a plain main page so that Apply has a modal to
            // close.
            var page = new GeneralFilterPage(filter);
            ActivityFilterParameters reported = null;
            page.InformationReady += (s, f) => reported = f;
            Application.Current.MainPage = new ContentPage();
            await Application.Current.MainPage.Navigation.PushModalAsync(page);

            filter.Text = string.Empty;
            // Finds the Apply button in the built visual tree by its text and clicks it through
            // the button controller.
            var apply = page.Descendants().OfType<Button>().Single(b => b.Text == "Apply");
            ((IButtonController)apply).SendClicked();

            // The same filter object is reported back, marked unapplied because its text is now
            // empty, and the modal stack is empty again.
            Assert.Same(filter, reported);
            Assert.False(filter.IsApplied);
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
        }

        private class NoSystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Returns a new, empty dictionary on every call.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

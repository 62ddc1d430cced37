using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The devices page, a device's dashboard and its activity list page, built from their XAML
    /// in an application that holds the theme, on a fresh database.
    /// </summary>
    [Collection("DependencyService")]
    public class ActivityPagesTests : FreshFolderTest
    {
        private static readonly DeviceObject Phone = new DeviceObject { Id = 1, Name = "phone", IsActive = true };
        private readonly Application _app;

        public ActivityPagesTests()
        {
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new NoSystemResources());
            _app = new Application();
            _app.Resources.MergedDictionaries.Add(new SellarenTheme());
            Application.Current = _app;
            // 25 messages an hour apart, the tenth and the twentieth saying hello; one call.
            var day = DateTime.Today.AddDays(-3);
            LocalDatabaseAccess.Instance.SaveActivities(Enumerable.Range(1, 25)
                .Select(i => new ActivityObject { Id = i, DeviceId = 1, Type = (int)ActivityType.Message, TimeStamp = day.AddHours(i).ToUniversalTime(), Text = i % 10 == 0 ? "hello" : "msg" })
                .Append(new ActivityObject { Id = 99, DeviceId = 1, Type = (int)ActivityType.Call, TimeStamp = day.ToUniversalTime() }));
        }

        public override void Dispose()
        {
            Application.Current = null;
            base.Dispose();
        }

        private static void WaitFor(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                Thread.Sleep(20);
            }
        }

        private static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        [Fact]
        public void DevicesPageHidesArchivedAndInactiveDevicesAndShowsThemAgain()
        {
            LocalDatabaseAccess.Instance.SaveDevices(new[]
            {
                Phone, new DeviceObject { Id = 2, Name = "old", IsActive = true, IsDeleted = true }, new DeviceObject { Id = 3, Name = "off" }
            });
            var page = new DevicesPage();
            var devices = (DevicesViewModel)page.BindingContext;

            page.SendAppearing();
            WaitFor(() => devices.Devices.Count == 3 && page.ToolbarItems.Count == 3);
            Assert.True(devices.HasNoLicense);

            // Hidden devices keep their toggles, which show them again.
            var archived = page.ToolbarItems.Single(i => i.Text == AppResources._CmdHideArchiveDevices);
            var inactive = page.ToolbarItems.Single(i => i.Text == AppResources._CmdHideInactiveDevices);
            Tap(archived);
            WaitFor(() => devices.Devices.Count == 2);
            Tap(inactive);
            WaitFor(() => devices.Devices.Count == 1);
            Assert.Equal(AppResources._CmdShowArchiveDevices, archived.Text);
            Assert.Equal(AppResources._CmdShowInactiveDevices, inactive.Text);
            Assert.Contains(archived, page.ToolbarItems);
            Assert.Contains(inactive, page.ToolbarItems);

            Tap(archived);
            WaitFor(() => devices.Devices.Select(d => d.Name).SequenceEqual(new[] { "old", "phone" }));
        }

        [Fact]
        public async Task DashboardCountsTheCategoriesAndATileOpensItsList()
        {
            var dashboard = new ActivitiesDashboardPage(Phone);
            _app.MainPage = new NavigationPage(dashboard);

            await dashboard.ReadCountersAsync();
            var messages = dashboard.Categories.Single(c => c.Type == ActivityType.Message);
            Assert.Equal((25, 25), (messages.TotalRecords, messages.Badge));
            Assert.False(dashboard.Categories.Single(c => c.Type == ActivityType.Contact).HasRecords);

            var tile = dashboard.Descendants().OfType<DashboardItemTemplate>().Single(t => t.BindingContext == messages);
            ((TapGestureRecognizer)tile.GestureRecognizers[0]).SendTapped(tile);
            WaitFor(() => dashboard.Navigation.NavigationStack.Count == 2);

            Assert.Equal("Messages", dashboard.Navigation.NavigationStack[1].Title);
            Assert.Equal(0, LocalDatabaseAccess.Instance.CountActivities(Phone.Id, ActivityType.Message, true));
        }

        [Fact]
        public void ActivityListPagesWithMoreAndFiltersKeepingFavoritesOnly()
        {
            var page = new ToolbarPage(Phone, ActivityType.Message);
            _app.MainPage = new NavigationPage(page);
            var list = page.Descendants().OfType<EventsListView>().Single();
            int Rows() => list.Descendants().OfType<EventContainerView>().Count();

            page.SendAppearing();
            WaitFor(() => Rows() == 20);
            var more = list.Descendants().OfType<Button>().Single(b => b.Text == AppResources._StringMoreActivities);
            ((IButtonController)more).SendClicked();
            WaitFor(() => Rows() == 25);

            // Favourites only, then a filter: the filter keeps favourites only.
            var model = (EventItemsViewModel)list.BindingContext;
            LocalDatabaseAccess.Instance.SetBookmark(model.Items.Where(a => a.Id >= 10), true);
            Tap(page.ToolbarItems.Single(i => i.Text == AppResources._StringShowFavoritesOnly));
            WaitFor(() => Rows() == 16);
            Tap(page.ToolbarItems.Single(i => i.Text == AppResources._StringSearch));
            var filterPage = (GeneralFilterPage)_app.MainPage.Navigation.ModalStack.Single();
            var filter = (ActivityFilterParameters)filterPage.BindingContext;
            filter.Text = "hello";
            ((IButtonController)filterPage.Descendants().OfType<Button>().Single(b => b.Text == "Apply")).SendClicked();
            WaitFor(() => Rows() == 2);

            // Emptied and applied, the filter no longer narrows the list.
            Tap(page.ToolbarItems.Single(i => i.Text == AppResources._StringSearch));
            filterPage = (GeneralFilterPage)_app.MainPage.Navigation.ModalStack.Single();
            ((ActivityFilterParameters)filterPage.BindingContext).Text = string.Empty;
            ((IButtonController)filterPage.Descendants().OfType<Button>().Single(b => b.Text == "Apply")).SendClicked();
            WaitFor(() => Rows() == 16);
        }

        private class NoSystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// A device's activity list and month calendar through their view models, on a fresh database.
    /// </summary>
    [Collection("DependencyService")]
    public class ActivityListTests : FreshFolderTest
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 0, 0, 0, DateTimeKind.Local);
        private static readonly DeviceObject Phone = new DeviceObject { Id = 1, Name = "phone", IsActive = true };

        public ActivityListTests()
        {
            // 25 messages an hour apart; every tenth says hello; one call.
            LocalDatabaseAccess.Instance.SaveActivities(Enumerable.Range(1, 25)
                .Select(i => new ActivityObject { Id = i, DeviceId = 1, Type = (int)ActivityType.Message, TimeStamp = Day.AddHours(i).ToUniversalTime(), Text = i % 10 == 0 ? "hello" : "msg" })
                .Append(new ActivityObject { Id = 99, DeviceId = 1, Type = (int)ActivityType.Call, TimeStamp = Day.ToUniversalTime() }));
        }

        private static ActivityFilterParameters Filter() => ActivityFilterParameters.CreateFilterParameters(ActivityType.Message, Phone.Id);

        [Fact]
        public async Task CustomPeriodFilterTakesItsDaysWithTheirTimesInItsOrder()
        {
            var period = Filter();
            period.SelectedPeriodIndex = (int)PredefinedPeriod.Custom;
            Assert.Equal(PredefinedPeriod.Custom, period.SelectedPeriod);
            period.LowerDate = Day;
            period.LowerTime = TimeSpan.FromHours(2);
            period.UpperDate = Day;
            period.UpperTime = TimeSpan.FromHours(4);
            period.SelectedOrderIndex = 1;
            Assert.False(period.IsEmpty);
            var list = new EventItemsViewModel(Phone, period);

            await list.LoadMoreItemsAsync(period);

            Assert.Equal(new long[] { 2, 3, 4 }, list.Items.Select(a => a.Id));
        }

        [Fact]
        public async Task ToggleFavoriteAndRemoveChangeTheDatabaseAndFavoritesSurviveAFilterCopy()
        {
            var filter = Filter();
            var list = new EventItemsViewModel(Phone, filter);
            string executed = null;
            list.CommandExecuted += (s, id) => executed = id;
            await list.LoadMoreItemsAsync(filter);
            ItemCommand Command(string id) => list.ItemCommands.Single(c => c.StringID == id);

            list.AddItem2Selection(list.Items[0]);
            await Command("toggle_favorite").ExecuteAsync();
            Assert.Equal("toggle_favorite", executed);

            filter.FavoritesOnly = true;
            var copy = Filter();
            copy.MakeCopy(filter);
            copy.Text = "msg";
            Assert.True(copy.FavoritesOnly);
            list.Items.Clear();
            await list.LoadMoreItemsAsync(copy);
            Assert.Equal(new long[] { 25 }, list.Items.Select(a => a.Id));

            await Command("remove").ExecuteAsync();
            Assert.Equal("remove", executed);
            Assert.True(list.IsSelectionEmpty);
            Assert.Empty(list.Items);
            Assert.Equal(24, LocalDatabaseAccess.Instance.CountActivities(Phone.Id, ActivityType.Message, false));
            // Nothing selected: the commands can't run.
            Assert.DoesNotContain(list.ItemCommands, c => c.CanExecute(null));
        }

        [Fact]
        public async Task MonthCalendarListsTheDevicesEventsThatOverlapIt()
        {
            CalendarObject Event(long id, DateTime start, double hours, long device = 1) =>
                new CalendarObject { Id = id, DeviceId = device, Title = "e" + id, StartDate = start.ToUniversalTime(), EndDate = start.AddHours(hours).ToUniversalTime() };
            var march = new DateTime(2026, 3, 1);
            LocalDatabaseAccess.Instance.SaveCalendarEvents(new[]
            {
                Event(1, march.AddHours(-2), 4), Event(2, march.AddDays(14), 1), Event(3, march.AddMonths(1), 2), Event(4, march.AddHours(-3), 3),
                Event(5, march.AddMonths(1).AddHours(-1), 2), Event(6, march.AddDays(14), 1, device: 2)
            });
            var calendar = new CalendarItemsViewModel(Phone, new DateRangeSearch(march, march.AddMonths(1)));

            await calendar.LoadItemsAsync(calendar.SearchParams);

            Assert.Equal(new long[] { 1, 2, 5 }, calendar.Items.Select(c => c.Id));
        }
    }
}

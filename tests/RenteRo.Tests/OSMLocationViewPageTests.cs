using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using DataLayer.Models;
using DataLayer.Services;
using Newtonsoft.Json.Linq;
using RenteRo.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The map page as the running app opens it from an activity list; the script that the page
    /// sends to its web view is what the map draws.
    /// </summary>
    [Collection("Server")]
    public class OSMLocationViewPageTests : IDisposable
    {
        public OSMLocationViewPageTests(ServerClientTests.Server server) => RunningApp.Start(server);

        public void Dispose() => RunningApp.Stop();

        private static IEnumerable<Element> Descendants(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        // The markers of a "setMarkers([...]);" script, as "Info@Latitude,Longitude".
        private static string[] Markers(string script)
        {
            Assert.StartsWith("setMarkers(", script);
            return JArray.Parse(script.Substring(11, script.Length - 13))
                .Select(m => $"{m["Info"]}@{m["Latitude"]},{m["Longitude"]}").ToArray();
        }

        // The map as a parent opens it from the device's location list, once it has loaded.
        private static (OSMLocationViewPage page, HybridWebView map, Android.Webkit.WebView web, DateTime day) OpenMap()
        {
            // Signed in and synced; one more location, stored as the sync stores them, on the day
            // before the device's location activity (2026-12-09 01:30 UTC, beside location 7001).
            var sync = Task.Run(async () =>
            {
                var ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                await DataRequestService.ServerAPI.ReceiveAccessToken(ct, "parent@example.com", "Parent2024");
                await DataRequestService.Instance.SynchronizationTask(ct);
            });
            RunningApp.Drain(() => sync.IsCompleted);
            Assert.Null(sync.Exception);
            DateTime day = new DateTime(2026, 12, 9, 1, 30, 0, DateTimeKind.Utc).ToLocalTime().Date;
            LocalDatabaseAccess.Instance.SaveLocations(new[] { new LocationObject { Id = 7100, DeviceId = 1, TimeStamp = day.AddHours(-12).ToUniversalTime(), Latitude = 40.5, Longitude = -73.5 } });

            // The device's location list, pushed as the dashboard pushes it; its row is selected and
            // the map command tapped.
            var detail = (NavigationPage)RunningApp.Root.Detail;
            detail.PushAsync(new ToolbarPage(LocalDatabaseAccess.Instance.GetDevices(false, false).Single(d => d.Id == 1), ActivityType.Location));
            EventContainerView row = null;
            RunningApp.Drain(() => (row = Descendants(detail.CurrentPage).OfType<EventContainerView>().SingleOrDefault()) != null);
            ((TapGestureRecognizer)row.GestureRecognizers.Single()).SendTapped(row);
            ((IMenuItemController)detail.CurrentPage.ToolbarItems.Single(i => i.AutomationId == "open_map")).Activate();
            RunningApp.Drain(() => detail.CurrentPage is OSMLocationViewPage);
            var page = (OSMLocationViewPage)detail.CurrentPage;
            var map = Descendants(page).OfType<HybridWebView>().Single();
            var web = ((HybridWebViewRenderer)Platform.GetRenderer(map)).Control;
            web.CallJavascriptInterface(map.JSBridgeName, "invokeOnLoadAction", "");
            MainLooper.RunFor(TimeSpan.FromSeconds(2));
            return (page, map, web, day);
        }

        [Fact]
        public void OpenMapShowsTheSelectedActivitysDayAndStepsOneDayBack()
        {
            var (page, map, web, day) = OpenMap();
            Assert.Equal("file:///android_asset/Content/indexOSM.html", web.Url);

            // Once the map reported it had loaded, the page's recovery sent the day's markers.
            Assert.Equal(new[] { "7001@40.7812,-73.9665" }, Markers(web.Scripts.Last()));

            // One load for the day before, whose range is that day alone.
            int sent = web.Scripts.Count;
            RunningApp.Tap(Descendants(page).OfType<Button>().Single(b => b.Text == "\uF361"));
            Assert.Equal(new[] { "7100@40.5,-73.5" }, Markers(Assert.Single(web.Scripts.Skip(sent))));
            Assert.Equal(day.AddDays(-1), page.LowerDate);
            Assert.Equal(day.AddDays(-1), page.UpperDate);
        }

        [Fact]
        public void MarkerTapSlidesInItsLocationsRecordUntilTheRecordIsTapped()
        {
            // The script's call for location 7001's marker: its Location record slides in.
            var (page, map, web, _) = OpenMap();
            web.CallJavascriptInterface(map.JSBridgeName, "invokeOnItemSelectedAction", "7001");
            EventContainerView row = null;
            RunningApp.Drain(() => (row = Descendants(page).OfType<EventContainerView>().SingleOrDefault()) != null && row.Parent.Parent is Grid { TranslationY: 0 });
            Assert.Equal(1037, ((ActivityObject)row.BindingContext).Id);

            // A tap on the record slides the panel out again.
            MainLooper.Post(() => ((TapGestureRecognizer)row.GestureRecognizers.Single()).SendTapped(row));
            RunningApp.Drain(() => Math.Round(((Grid)row.Parent.Parent).TranslationY) == -350);
        }

        [Fact]
        public void MapPageLoadsLeafletFromItsInstalledPackage()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "RenteRo.sln")))
                root = Path.GetDirectoryName(root);
            string content = Path.Combine(root, "RenteRo.Droid", "Assets", "Content");
            var files = Regex.Matches(File.ReadAllText(Path.Combine(content, "indexOSM.html")), "(?:src|href)=\"(node_modules/leaflet/[^\"]+)\"")
                .Select(m => m.Groups[1].Value).ToList();

            Assert.Equal(new[] { "node_modules/leaflet/dist/leaflet.css", "node_modules/leaflet/dist/leaflet.js" }, files);
            Assert.All(files, file => Assert.True(File.Exists(Path.Combine(content, file)), file));
        }
    }
}

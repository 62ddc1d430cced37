using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DataLayer.Models;
using DataLayer.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The map page over a fresh local database, with the theme as the application's resources;
    /// the script that the page sends to its web view is what the map draws.
    /// </summary>
    [Collection("DependencyService")]
    public class OSMLocationViewPageTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10);
        private readonly string _folder;

        public OSMLocationViewPageTests()
        {
            _folder = TestPlatform.UseFreshFolder();
            LocalDatabaseAccess.CloseInstance();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            Application.Current = new Application { Resources = new SellarenTheme() };
        }

        public void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            Directory.Delete(_folder, true);
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private static LocationObject Loc(long id, long device, DateTime local, double lat)
        {
            return new LocationObject { Id = id, DeviceId = device, TimeStamp = local.ToUniversalTime(), Latitude = lat, Longitude = -73.25 };
        }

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

        [Fact]
        public void MapShowsTheDaysLocationsAndStepsOneDayBack()
        {
            LocalDatabaseAccess.Instance.SaveLocations(new[]
            {
                Loc(1, 1, Day.AddHours(9), 40.5),
                Loc(2, 1, Day.AddHours(-0.5), 41.5),
                Loc(3, 2, Day.AddHours(10), 42.5),
                Loc(4, 1, Day.AddDays(1).AddMinutes(1), 43.5)
            });
            var act = new ActivityObject { Id = 9, DeviceId = 1, Type = (int)ActivityType.Location, TimeStamp = Day.AddHours(12).ToUniversalTime() };
            var page = new OSMLocationViewPage(act, "");
            var scripts = new List<string>();
            Descendants(page).OfType<HybridWebView>().Single().OnScriptExecute += (sender, script) => scripts.Add(script);

            page.SendAppearing();

            Assert.Equal(new[] { "1@40.5,-73.25" }, Markers(scripts.Last()));
            Assert.True(page.CanPlay);

            // One load for the day before, whose range is that day alone.
            scripts.Clear();
            var back = Descendants(page).OfType<Button>().Single(b => b.Text == "\uF361");
            ((IButtonController)back).SendClicked();

            Assert.Equal(new[] { "2@41.5,-73.25" }, Markers(Assert.Single(scripts)));
            Assert.Equal(Day.AddDays(-1), page.LowerDate);
            Assert.Equal(Day.AddDays(-1), page.UpperDate);

            ((IButtonController)back).SendClicked();
            Assert.Empty(Markers(scripts.Last()));
            Assert.False(page.CanPlay);
        }

        [Fact]
        public void MapPageLoadsLeafletFromItsInstalledPackage()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "RenteRo.sln")))
                root = Path.GetDirectoryName(root);
            string content = Path.Combine(root, "004_RenteRoDroid", "Assets", "Content");
            var files = Regex.Matches(File.ReadAllText(Path.Combine(content, "indexOSM.html")), "(?:src|href)=\"(node_modules/leaflet/[^\"]+)\"")
                .Select(m => m.Groups[1].Value).ToList();

            Assert.Equal(new[] { "node_modules/leaflet/dist/leaflet.css", "node_modules/leaflet/dist/leaflet.js" }, files);
            Assert.All(files, file => Assert.True(File.Exists(Path.Combine(content, file)), file));
        }
    }
}

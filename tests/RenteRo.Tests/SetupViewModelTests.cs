/*
 * Checks that SettingsViewModel saves the chosen polling period and media path to the global
 * settings. When the path changes, it must hand the move to the background service instead of
 * setting the path itself. BackgroundRecorder is a DispatchProxy registered as the
 * IBackgroundService singleton, so the view model's relocation request lands in its Calls list.
 * The "DependencyService" collection runs these tests one at a time because that registration is
 * shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("DependencyService")]
    public class SetupViewModelTests : FreshFolderTest
    {
        [Fact]
        public void ChoicesAreSavedAndANewLocationStartsTheRelocation()
        {
            var service = BackgroundRecorder.Register();
            var settings = LocalDatabaseAccess.GlobalSettings;

            // A first location is offered and taken as it is: there is nothing to move.
            using (var model = new SettingsViewModel(settings))
            {
                Assert.Equal(_folder, model.SelectedPath);
                // Index 0 is stored as a period of 5, as the assert below shows.
                model.SelectedPollingPeriodIndex = 0;
                model.SaveSettings();
            }
            Assert.Equal(5, settings.PollingPeriod);
            Assert.Equal(_folder, settings.MediaStoragePath);
            Assert.Empty(service.Calls);
            // Closing the instance and reading the settings afresh proves the period was stored,
            // not only held in memory.
            LocalDatabaseAccess.CloseInstance();
            Assert.Equal(5, LocalDatabaseAccess.GlobalSettings.PollingPeriod);

            // Another location gets the media moved there; the relocation sets the path when done.
            string old = Path.Combine(_folder, "old");
            settings = LocalDatabaseAccess.GlobalSettings;
            settings.MediaStoragePath = old;
            using (var model = new SettingsViewModel(settings))
            {
                // false chooses the internal location, which is the fresh folder and so differs
                // from old.
                model.SetLocationOnExtStorage(false);
                model.SaveSettings();
                // A second save must not start a second relocation: Calls ends with a single
                // entry.
                model.SaveSettings();
                Assert.True(model.IsStorageMoving);
            }
            Assert.Equal(new[] { $"{old} -> {_folder}" }, service.Calls);
            // The path stays old, because the relocation sets it only when it finishes.
            Assert.Equal(old, settings.MediaStoragePath);
        }

        /// <summary>
        /// An IBackgroundService that records the relocations it is asked to start.
        /// </summary>
        public class BackgroundRecorder : DispatchProxy
        {
            public List<string> Calls { get; } = new List<string>();

            public static BackgroundRecorder Register()
            {
                // Create makes a proxy object that implements the interface and routes every call
                // to Invoke.
                var service = Create<IBackgroundService, BackgroundRecorder>();
                DependencyService.RegisterSingleton(service);
                // The cast goes through object because the proxy's static type is the interface.
                return (BackgroundRecorder)(object)service;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IBackgroundService.StartBackgroundStorageRelocationService))
                    Calls.Add($"{args[0]} -> {args[1]}");
                // Every call answers true, so each boolean call the view model makes reports
                // success.
                return true;
            }
        }
    }
}

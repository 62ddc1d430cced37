/*
 * Holds what a setup flow gathers: credentials, the login outcome, licence and device details, and
 * the chosen installation type. It persists the chosen type in the application's property store.
 * ApplicationType reads that stored number back and falls back to Unconfigured when the value is
 * missing, is not an int, or matches neither device type. SaveApplicationType must run after
 * instType is set; it marks configuration finished, saves, and then raises ConfigurationFinished.
 */
using System;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
	public class InstallationState
	{
		public bool wasLicenseRead = false;
		public string email = string.Empty;
		public string password = string.Empty;
		public bool isNewRegistration = false;
		public InstallationType instType;
		public bool isLoginDone = false;
		private bool isConfigFinished = false;
		public bool IsConfigFinished { get { return isConfigFinished; } }
		public string loginError = string.Empty;
		public bool hasFreeLicenses = false;
		public bool hasChildDevices = false;
		public GlobalSettingsObject Settings = new GlobalSettingsObject();
		public string HID { get; }
		public string DeviceName = string.Empty;
		public string PIN = null;

		public event EventHandler<InstallationType> ConfigurationFinished;

		public static InstallationType ApplicationType
		{
			get
			{
				object appType;
				// Stored properties come back as object, so the is-int check stops a value of
				// another type from throwing on the cast.
				if(Xamarin.Forms.Application.Current.Properties.TryGetValue("ApplicationType", out appType) && appType is int)
				{
					var type = (int)appType;
					if(type == (int)InstallationType.ParentDevice)
						return InstallationType.ParentDevice;
					else if(type == (int)InstallationType.ChildDevice)
						return InstallationType.ChildDevice;
				}
				return InstallationType.Unconfigured;
			}
		}

		/// <summary>
		/// Because this is async void, callers cannot await it, so the event, not a returned task,
		/// signals that the save completed.
		/// </summary>
		public async void SaveApplicationType()
		{
			isConfigFinished = true;
			// ApplicationType reads back 0 and 1, so the enum's numeric values must match them.
			// A second Finish overwrites the key.
			Xamarin.Forms.Application.Current.Properties["ApplicationType"] = (int)instType;
			await Xamarin.Forms.Application.Current.SavePropertiesAsync();
			// Raised only after SavePropertiesAsync completes, so handlers see the type already
			// persisted.
			ConfigurationFinished?.Invoke(this, instType);
		}
	}
}

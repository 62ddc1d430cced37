/*
 * Root shell page that builds the app's menu-and-detail layout on first appearance, according to
 * the stored installation type. An unconfigured install gets a modal setup flow, and its
 * ConfigurationFinished event builds the layout later. A parent device subscribes to app-wide
 * messages and data-service events, shows the devices or licences page depending on the stored
 * licence, checks media storage and then starts the background service. A child device gets a
 * placeholder. Login, logout, storage setup and update checks run as modal pages or alerts from
 * async handlers, coordinated through the logoutTask and _requesting_update fields.
 */
using DataLayer.Helpers;
using DataLayer.Models.Json;
using DataLayer.Services;
using RenteRo.Helpers;
using RenteRo.Resx;
using Serilog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RootPage : MasterDetailPage
	{
		/// <summary>
		/// Set only while the handlers below are attached. Subscribe2GlobalEvents can be reached
		/// from both OnAppearing and ConfigurationFinished, and this flag stops each handler from
		/// being attached twice.
		/// </summary>
		bool is_subscribed = false;
		private Task logoutTask;
		/// <summary>
		/// OnAppearing fires again whenever the page reappears, for example after a modal page
		/// closes. This flag makes the setup run once only.
		/// </summary>
		private bool _needInit = true;
		public RootPage()
		{
			Logger.Debug("Initialize RootPage");
			try
			{
				// Until OnAppearing replaces Master and Detail, the page shows this title-only
				// sidebar and a placeholder detail.
				InitializeComponent();

				// Set up the "sidebar"
				Master = new ContentPage
				{
					Title = AppResources._BrandAppName
				};

				// Set up the detail view
				Detail = NavigationPageHelper.Create(new ContentPage { 
					Title =  "",
					Content = new Label { Text = "Initialization is uncompleted.", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center }
				});

				// These app-level modal events are used to log modal changes, dispose popped
				// modals and close the sidebar once no modal remains.
				Application.Current.ModalPopped += CurrentApp_ModalPopped;
				Application.Current.ModalPushed += Current_ModalPushed;

				this.SizeChanged += RootPage_SizeChanged;
			}
			catch (Exception ex)
			{
				// Only the message is logged, so a failure here still leaves a constructed page.
				Logger.Error(ex.Message);
			}
		}

		private void RootPage_SizeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The logger is resolved from the dependency service on every access rather than being
		/// stored.
		/// </summary>
		ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

		/// <summary>
		/// Null means the type has not been read yet. The getter loads it once from
		/// InstallationState, and ConfigurationFinished overwrites it after setup.
		/// </summary>
		InstallationType? _app_type = null;
		public InstallationType AppType
		{
			get 
			{
				if (_app_type == null)
					_app_type = InstallationState.ApplicationType;
				return (InstallationType)_app_type;
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			if (!_needInit)
				return;

			_needInit = false;
			Logger.Debug("RootPage first appearing");

			// The unconfigured branch returns early and skips the daily version check. The layout
			// is built later, when the setup flow raises ConfigurationFinished.
			if (AppType == InstallationType.Unconfigured)
			{ // We need some kind of configuration
				Logger.Information("Application is unconfigured");

				var colorObj = Application.Current.Resources["Brand1DarkerAltColor"];
				// The status bar colour changes only when the resource exists and is a Color.
				if (colorObj != null && colorObj is Color color)
					DependencyService.Get<IThemeHelper>().SetStatusBarColor(color);
				InstallationState state = new InstallationState();
				HelloPage helloPage = new HelloPage(state);
				// The handler is attached before the page is pushed, so the setup flow cannot
				// finish before anyone is listening.
				state.ConfigurationFinished += ConfigurationFinished;
				await Navigation.PushModalAsync(helloPage);
				return;
			}
			else if (AppType == InstallationType.ParentDevice)
			{
				Subscribe2GlobalEvents();
				InitializeParentsMasterDetail();
			}
			else if (AppType == InstallationType.ChildDevice)
            {
				InitializeChildsMasterDetail();
			}

			if (DataRequestService.Instance.HasConnection)
			{
				var check_period = DataRequestService.Instance.GetLastVersionCheck();
				// For example, a last check 30 hours ago gives 1.25 days and the message is sent.
				// A check 20 hours ago gives 0.83 days and nothing is sent. The title is not the
				// user-request constant, so DoVersionCheck treats this as an automatic check.
				if (DateTime.Now.Subtract(check_period).TotalDays >= 1)   // one regular check per day
				{
					MessagingCenter.Send(new MessagingCenterAlert
					{
						Title = AppResources._constRegularCheck,
					}, AppResources._constNeedVersionCheck);
				}
			}
		}

		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
			return base.OnMeasure(widthConstraint, heightConstraint);
        }

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
			return base.OnSizeRequest(widthConstraint, heightConstraint);
        }

        public override bool ShouldShowToolbarButton()
        {
			return base.ShouldShowToolbarButton();
        }

        protected override void InvalidateMeasure()
        {
			base.InvalidateMeasure();
        }

        protected override void OnChildMeasureInvalidated(object sender, EventArgs e)
        {
			base.OnChildMeasureInvalidated(sender, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
			base.OnSizeAllocated(width, height);
        }

		public bool SkeepBackButtonPress { get; set; }

		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		public void Subscribe2GlobalEvents()
		{
			if (AppType == InstallationType.ParentDevice && !is_subscribed)  // Well, there is MediaStorageUnavailable event below. Some of app-wide events are handled here.
			{
				Logger.Debug("RootPage. Subscribe2GlobalEvents");
				MessagingCenter.Subscribe<MessagingCenterAlert>(this, AppResources._constNeedLogin, DoLogin);
				MessagingCenter.Subscribe<MessagingCenterAlert>(this, AppResources._constNeedVersionCheck, DoVersionCheck);
				DataRequestService.Instance.NeedLogin += ExchangeService_NeedLogin;
				DataRequestService.Instance.MediaStorageUnavailable += ExchangeService_NeedStorageConfig;
				DataRequestService.Instance.LicensePresenceChanged += LicensePresenceChanged;
				is_subscribed = true;
			}
		}

		/// <summary>
		/// Mirrors Subscribe2GlobalEvents and detaches the same three events and two message
		/// subscriptions. The flag lets it run safely when nothing is attached.
		/// </summary>
		public void UnsubscribeGlobalEvents()
		{
			if (AppType == InstallationType.ParentDevice && is_subscribed)
			{
				Logger.Debug("RootPage. UnsubscribeGlobalEvents");
				MessagingCenter.Unsubscribe<MessagingCenterAlert>(this, AppResources._constNeedLogin);
				MessagingCenter.Unsubscribe<MessagingCenterAlert>(this, AppResources._constNeedVersionCheck);
				DataRequestService.Instance.NeedLogin -= ExchangeService_NeedLogin;
				DataRequestService.Instance.MediaStorageUnavailable -= ExchangeService_NeedStorageConfig;
				DataRequestService.Instance.LicensePresenceChanged -= LicensePresenceChanged;
				is_subscribed = false;
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		/// <summary>
		/// Detaching from the state object means a later event cannot rebuild the layout a second
		/// time. Caching the type makes AppType return it without re-reading InstallationState. Any
		/// type other than ParentDevice gets the child layout.
		/// </summary>
		void ConfigurationFinished(object sender, InstallationType type)
		{
			Logger.Information($"Configuration is finished now. Application type: {type}");
			if (sender is InstallationState state)
				state.ConfigurationFinished -= ConfigurationFinished;
			_app_type = type;

			if (type == InstallationType.ParentDevice)
			{
				Subscribe2GlobalEvents();
				InitializeParentsMasterDetail();
			}
			else
				InitializeChildsMasterDetail();
		}

		async void InitializeParentsMasterDetail()
		{
			Logger.Debug("Initialize Parent's configuration");
			var colorObj = Application.Current.Resources["Brand1DarkColor"];
			if (colorObj != null && colorObj is Color color)
				DependencyService.Get<IThemeHelper>().SetStatusBarColor(color);
			var notificationManager = DependencyService.Get<ISysNotificationManager>();
            // Licence, storage and status notifications are cleared here, so the rebuilt parent
            // layout starts without them.
            notificationManager.CancelLicenseErrorNotification();
            notificationManager.CancelStorageUnavailableNotification();
            notificationManager.CancelStatusNotification();

            var detail = NavigationPageHelper.Create(new DevicesPage());
			detail.Popped += ParentsApp_PagePopped;
			detail.Pushed += ParentsApp_PagePushed;
			Detail = detail;
			// The main menu takes Detail.Navigation, so it must be created after Detail is
			// assigned.
			Master = new MainMenuPage(Detail.Navigation);
			// The sync reports the licence only when it changes, maybe before this page listened,
			// so the start page follows the stored licence state from the start.
			await SetStartUpPage();

			// If storage is missing, the user is asked first. Choosing Reload clears the storage
			// path, so CheckServiceAndStart then opens the storage configuration instead of
			// starting the service.
			if (!LocalDatabaseAccess.Instance.CheckMediaPath())
			{
				await AskToAproveStorageReconfiguration();
			}
			CheckServiceAndStart();
		}

		/// <summary>
		/// Makes the root of the detail stack match the stored licence state: UserLicensesPage
		/// without a viewer licence, DevicesPage otherwise. For example, without a licence the
		/// stack [DevicesPage, X] becomes [UserLicensesPage, DevicesPage, X] after the insert, and
		/// two pops leave [UserLicensesPage]. The menu's licence item is hidden in the first case
		/// and shown in the second. Any exception returns false.
		/// </summary>
		async Task<bool> SetStartUpPage()
		{
			try
			{
				if (!LocalDatabaseAccess.Instance.HasViewerLicense)
				{
					// The enumerator's first item is the root page of the detail stack.
					using var nstack = Detail.Navigation.NavigationStack.GetEnumerator();
					if (!nstack.MoveNext() || !(nstack.Current is UserLicensesPage))
					{
						Detail.Navigation.InsertPageBefore(new UserLicensesPage(), nstack.Current);
						await CloseAllPagesInStack();
						(Master as MainMenuPage).SetLicensesMenuVisibility(false);
					}
				}
				else
				{
					using var nstack = Detail.Navigation.NavigationStack.GetEnumerator();
					if (!nstack.MoveNext() || !(nstack.Current is DevicesPage))
					{
						Detail.Navigation.InsertPageBefore(new DevicesPage(), nstack.Current);
						await CloseAllPagesInStack();
						(Master as MainMenuPage).SetLicensesMenuVisibility(true);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		async Task<bool> CloseAllPagesInStack()
		{
			try
			{
				// The count is read once before popping. With 3 pages the loop pops twice and
				// leaves only the root.
				var numPages = Detail.Navigation.NavigationStack.Count;
					for (int currPage = 1; currPage < numPages; currPage++)
						await Detail.Navigation.PopAsync();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The service starts only when both an access token and a storage path exist, it is not
		/// already running and it is not paused. A null paused flag counts as not paused. A missing
		/// token leads to login first, and LoginSuccess then handles storage. With a token present,
		/// the missing path is what opens the storage configuration.
		/// </summary>
		public void CheckServiceAndStart()
		{
			if (DataRequestService.HasAccessToken && !string.IsNullOrEmpty(LocalDatabaseAccess.GlobalSettings.MediaStoragePath))
			{
				var bgService = DependencyService.Get<IBackgroundService>();
				if (!bgService.IsBackgroundServiceRunnning())
				{
					if (!LocalDatabaseAccess.GlobalSettings.ServiceIsPaused.GetValueOrDefault())
						bgService.StartBackgroundService(LocalDatabaseAccess.GlobalSettings.PollingPeriod, false);
				}
			}
			else
			{
				if (!DataRequestService.HasAccessToken)
				{
					DoLogin(new MessagingCenterAlert { Title = "Authorization", Message = "Have no access token. Requesting user authorization." });
				}
				else
				{
					DoMediaStorageConfig();
				}
			}
		}

		private async void ParentsApp_PagePushed(object sender, NavigationEventArgs e)
		{
			Logger.Verbose("UI: Pushed '{0}' {1}; {2} pages in stack", e.Page.Title, e.Page.GetType().Name, Detail.Navigation.NavigationStack.Count);

			SetSideBarVisibilaty();
		}
		private async void ParentsApp_PagePopped(object sender, NavigationEventArgs e)
		{
			Logger.Verbose("UI: Popped '{0}' {1}; {2} pages in stack", e.Page.Title, e.Page.GetType().Name, Detail.Navigation.NavigationStack.Count);
			// Pages removed from the detail stack are disposed here, once they are no longer
			// shown.
			if(e.Page is IDisposable disposablePage) 
				disposablePage.Dispose(); // It's need for Android only !!!!
			SetSideBarVisibilaty();
		}

		/// <summary>
		/// The swipe gesture that opens the sidebar works only on the root page. For example, a
		/// stack of 2 pages disables it.
		/// </summary>
		private void SetSideBarVisibilaty()
		{
			if (Detail.Navigation.NavigationStack.Count > 1)
				IsGestureEnabled = false;
			else
				IsGestureEnabled = true;
		}

		/// <summary>
		/// A child device gets the same title-only sidebar and a detail page that only shows a text
		/// label.
		/// </summary>
		void InitializeChildsMasterDetail()
		{
			Logger.Debug("Initialize Child's configuration");
			// Set up the "sidebar"
			Master = new ContentPage
			{
				Title = AppResources._BrandAppName
			};

			// Set up the detail view
			Detail = NavigationPageHelper.Create(new ContentPage { Title = "Child's device", Content = new Label { Text = "Not implemented", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center } });
		}

		void ExchangeService_NeedLogin(object sender, MessagingCenterAlert alert)
		{
			// The data service can raise this event off the main thread. DoLogin pushes a modal
			// page, so the call is moved onto the main thread.
			Device.BeginInvokeOnMainThread(()=> {DoLogin(alert); });
		}

		/// <summary>
		/// The login page is pushed without animation before any cleanup. For a "Logout" title, the
		/// background service is stopped and the logout cleanup runs while the login page is
		/// already on screen.
		/// </summary>
		async void DoLogin(MessagingCenterAlert sender)
		{
			Logger.Debug("RootPage: start login. {0}. {1}.", sender.Title, sender.Message);
			SimpleLoginPage slPage = new SimpleLoginPage(null);
			slPage.LoginSuccess += LoginSuccess;
			await Navigation.PushModalAsync(slPage, false);

			if (sender.Title.CompareTo("Logout") == 0)
			{
				Logger.Debug("RootPage: start logout task.");
				var bgService = DependencyService.Get<IBackgroundService>();
				if (bgService.IsBackgroundServiceRunnning())
				{
					bgService.StopBackgroundService();
				}

				// LoginSuccess awaits this task when it is set, so storage setup and service start
				// run after the cleanup. It is set before the first await, so a login that ends
				// first still waits for it.
				logoutTask = LogoutAsync();
				await logoutTask;
			}
		}

		/// <summary>
		/// The three steps run in sequence: revoke the token, clear user data, then clear media
		/// storage. ConfigureAwait(false) lets the continuations run off the UI thread, which is
		/// fine because nothing here touches the UI.
		/// </summary>
		async Task LogoutAsync()
		{
			await DataRequestService.ServerAPI.RevokeAccessToken().ConfigureAwait(false); // wait to prevent possible change visibility of the master-menu item
			await LocalDatabaseAccess.Instance.ClearAllUserData().ConfigureAwait(false);
			await LocalDatabaseAccess.Instance.ClearMediaStorageAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// The handler detaches itself from the login page and waits for any pending logout
		/// cleanup. It then either asks for storage configuration or starts the service, unless the
		/// service is already running or paused.
		/// </summary>
		private async void LoginSuccess(object sender, EventArgs e)
		{
			Logger.Debug("RootPage: login successful");
			if (sender is SimpleLoginPage page)
			{
				page.LoginSuccess -= LoginSuccess;
			}
			// Wait before logout complete
			if (logoutTask != null)
			{
				await logoutTask;
				// The field is cleared so a later login without a logout does not wait on the
				// finished task.
				logoutTask = null;
			}
			if (string.IsNullOrEmpty(LocalDatabaseAccess.GlobalSettings.MediaStoragePath))
				DoMediaStorageConfig();
			else
			{
				// Only afer login - start service if licence accepted
				var bgService = DependencyService.Get<IBackgroundService>();
				if (!bgService.IsBackgroundServiceRunnning())
				{
					if (!LocalDatabaseAccess.GlobalSettings.ServiceIsPaused.GetValueOrDefault())
						bgService.StartBackgroundService(LocalDatabaseAccess.GlobalSettings.PollingPeriod, true);
				}
			}
		}

		/// <summary>
		/// The presence value is only logged. SetStartUpPage reads the stored licence state itself,
		/// on the main thread because it changes navigation.
		/// </summary>
		private void LicensePresenceChanged(object sender, bool presence)
		{
			Logger.Debug("RootPage: LicensePresenceChanged({0})", presence);
			Device.BeginInvokeOnMainThread(async () => 
			{
				await SetStartUpPage();
			});
		}

		public async Task AskToAproveStorageReconfiguration()
		{	// Ask when storage unavailable
			Logger.Information("RootPage. {0}", AppResources._StringSDCardNotFound_RELOAD_OR_CONTINUE);
			// DisplayAlert returns true for the accept button (Continue) and false for the cancel
			// button (Reload).
			var answer = await DisplayAlert(AppResources._StringSDCardNotFound, AppResources._StringSDCardNotFound_RELOAD_OR_CONTINUE, AppResources._StringContinue, AppResources._StringReload);
			if (answer)
			{ // Continue
				Logger.Information("RootPage. {0}", AppResources._StringContinue);
				// Continue keeps the current path and clears the pause flag, so
				// CheckServiceAndStart can start the service.
				LocalDatabaseAccess.GlobalSettings.ServiceIsPaused = false;
				LocalDatabaseAccess.Instance.SaveGlobalSettings();
			}
			else // Reload
			{
				Logger.Information("RootPage. {0}", AppResources._StringReload);
				// Reload clears the stored path and resets the loaded attachments, so storage is
				// configured again from scratch.
				LocalDatabaseAccess.GlobalSettings.MediaStoragePath = string.Empty;
				LocalDatabaseAccess.Instance.SaveGlobalSettings();

				await LocalDatabaseAccess.Instance.ResetLoadedAttachmentsAsync();
			}
		}

		private void ExchangeService_NeedStorageConfig(object sender, MessagingCenterAlert e)
		{
			Logger.Debug("RootPage: {0}. {1}.", e.Title, e.Message);
			// On the main thread the user is asked first, and the service check runs only after
			// the answer has been applied.
			Device.BeginInvokeOnMainThread(async () => {
				await AskToAproveStorageReconfiguration();
				CheckServiceAndStart();
			});
		}

		/// <summary>
		/// Pushes the storage settings page without animation. ConfigurationDone reacts when that
		/// page reports it is finished.
		/// </summary>
		async void DoMediaStorageConfig()
		{
			Logger.Debug("RootPage: show configuration page.");
			InstallSettingsPage isPage = new InstallSettingsPage(null);
			isPage.ConfigurationDone += ConfigurationDone;
			await Navigation.PushModalAsync(isPage, false);
		}

		/// <summary>
		/// The handler detaches itself from the settings page. It acts only if a storage path was
		/// actually chosen: it shows the storage-available notification, starts the service if it
		/// is not running and clears a stored pause, saving that change.
		/// </summary>
		async void ConfigurationDone(object sender, EventArgs e)
		{
			Logger.Debug("RootPage: Configuration done");
			if (sender is InstallSettingsPage page)
			{
				page.ConfigurationDone -= ConfigurationDone;
			}
			// Only afer storage configuration - start service
			if (!string.IsNullOrEmpty(LocalDatabaseAccess.GlobalSettings.MediaStoragePath))
			{
				await NotificationsManager.CreateStorageAvailabilatyNotification(true);

				var bgService = DependencyService.Get<IBackgroundService>();
				if (!bgService.IsBackgroundServiceRunnning())
				{
					bgService.StartBackgroundService(LocalDatabaseAccess.GlobalSettings.PollingPeriod, true);
				}
				if (LocalDatabaseAccess.GlobalSettings.ServiceIsPaused.GetValueOrDefault())
				{
					LocalDatabaseAccess.GlobalSettings.ServiceIsPaused = false;
					LocalDatabaseAccess.Instance.SaveGlobalSettings();
				}
			}
		}

		/// <summary>
		/// Only a user request with a failed check shows an error alert. Automatic checks fail
		/// silently apart from the log.
		/// </summary>
		async void DoVersionCheck(MessagingCenterAlert sender)
		{
			bool isUserRequest = (sender.Title == AppResources._constUserRequest);
			bool displayResult = await CheckAppUpdateAsync(isUserRequest);
			if (isUserRequest && !displayResult)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					Logger.Information("UI: RootPage. {0}", AppResources._StringUnableToCheckVersion);
					await DisplayAlert(AppResources.StringError, AppResources._StringUnableToCheckVersion, AppResources.StringOK);
					_requesting_update = false;
				});
			}
		}

		/// <summary>
		/// Guards against overlapping checks. While it is true, CheckAppUpdateAsync returns true at
		/// once without an alert. Every exit path clears it, and where an alert is shown it is
		/// cleared only after the alert is dismissed.
		/// </summary>
		bool _requesting_update;
		async Task<bool> CheckAppUpdateAsync(bool isUserRequest = false)
		{
			Logger.Information(isUserRequest ? $"User has requested check for update" : $"Checking for update");
			try
			{
				if (_requesting_update)
					return true;
				_requesting_update = true;
				var response = await DataRequestService.ServerAPI.ReceiveCurrentVersionInfoAsync();
				if (response.ret_code != RequestStatus.Success)
				{
					_requesting_update = false;
					return false;
				}
				// Only automatic checks record their time, so a user check does not postpone the
				// daily one.
				if (!isUserRequest)
					DataRequestService.Instance.UpdateLastVersionCheck();

				var appVer = DataConverter.DeserializeAppVersionResponse(response.json_content);
				if (appVer == null || string.IsNullOrEmpty(appVer.version) || string.IsNullOrEmpty(appVer.download_link))
				{
					_requesting_update = false;
					return false;
				}
				var curVer = DependencyService.Get<IApplicationInfo>().GetAppVersion();
				Logger.Information("Current version: " + curVer + ", Most actual version: " + appVer.version);

				// Versions are compared field by field as numbers. For example, 1.2.3 is lower
				// than 1.10.0 because 2 is less than 10. If either string fails to parse, the code
				// treats it as no update.
				if (Version.TryParse(curVer, out var installed) && Version.TryParse(appVer.version, out var latest) && installed < latest)
				{
					Device.BeginInvokeOnMainThread(async () => {
                        Logger.Information("UI: RootPage. {0}", AppResources._StringUpdateAvailable);
                        var answer = await DisplayAlert(AppResources._StringUpdateAvailable, string.Format(AppResources._StringUpdateInstructions, appVer.version), AppResources._StringUpdate, AppResources._StringAskMeLater);
						if (answer)
						{ // User agrees to update
							Logger.Information("\t{0}", AppResources._StringDownload);
							// Opens the download link with the platform's default handler.
							Device.OpenUri(new System.Uri(appVer.download_link));
						}
						else
						{ // Ask me later
							Logger.Information("\t{0}", AppResources._StringAskMeLater);
						}
						_requesting_update = false;
					});
				}
				else
				{
					if (isUserRequest)
					{
						Device.BeginInvokeOnMainThread(async () => {
                            Logger.Information("UI: RootPage. {0}", AppResources._StringNoNeedToUpdate);
                            await DisplayAlert(AppResources._StringNoNeedToUpdate, string.Format(AppResources._StringActualVersion, curVer), AppResources.StringOK);
							_requesting_update = false;
						});
					}
					else
						_requesting_update = false;
				}
				// True means the check itself succeeded, even if a dialog is still open.
				return true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
				// The flag is cleared on exceptions too, otherwise every later check would return
				// early.
				_requesting_update = false;
				return false;
			}
		}

		private void Current_ModalPushed(object sender, ModalPushedEventArgs e)
		{
			Logger.Verbose("UI: Modal pushed '{0}' {1}; {2} pages in stack", e.Modal.Title, e.Modal.GetType().Name, Navigation.ModalStack.Count);
		}

		private void CurrentApp_ModalPopped(object sender, ModalPoppedEventArgs e)
		{
			Logger.Verbose("UI: Modal popped '{0}' {1}; {2} pages in stack", e.Modal.Title, e.Modal.GetType().Name, Navigation.ModalStack.Count);
			// Disposes modal pages, such as login or settings, after they are popped.
			if (e.Modal is IDisposable disposablePage)
				disposablePage.Dispose(); // It's need for Android only !!!!
			// Once the last modal closes, the sidebar is closed as well.
			if (Navigation.ModalStack.Count == 0)
				IsPresented = false;
		}
	}
}

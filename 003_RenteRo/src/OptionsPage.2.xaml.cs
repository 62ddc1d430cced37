using System;
using Serilog;
using Serilog.Context;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionsPage : ContentPage, IDisposable
    {
        public SettingsViewModel Model { get; set; }
        protected ILogger log = Serilog.Log.Logger.ForContext<OptionsPage>();
        public OptionsPage()
        {
            using (LogContext.PushProperty("MethodName", nameof(OptionsPage)))
            {
                log.Debug("Method Invoked");
                InitializeComponent();
                allocatedSpaceJustChanged = 0;
                Model = new SettingsViewModel();
                BindingContext = Model;
                Model.ReadConfigData();

            }
        }

        protected async override void OnAppearing()
        {
            // The handler is detached while the slider is set from the saved size, so that setting
            // it does not run AllowedSpace_Changed and rewrite the stored quota; the finally block
            // reattaches it even when a storage lookup throws.
            sliderMaxSize.ValueChanged -= AllowedSpace_Changed;
            try
            {
                using (LogContext.PushProperty("MethodName", nameof(OnAppearing)))
                {
                    log.Debug("Method Invoked");
                    // The slider position comes from the saved maximum size, and the counter is
                    // reset after the position is set.
                    sliderMaxSize.Value = SettingsViewModel.getAllowedMediaSize(Model.SelectedMaxSize);
                    allocatedSpaceJustChanged = 0;
                    lblIntrnal.Text = await Model.Settings.GetStorageLocation(false);
                    lblExternal.Text = await Model.Settings.GetStorageLocation(true);
                    lblIntrnalSpace.Text = $"Free Space: {ObnoNo.General.GetMegaByte2Word(Model.SelectedMaxSize, Model.FreeSpaceInt)}";
                    lblExternalSpace.Text = $"Free Space: {ObnoNo.General.GetMegaByte2Word(Model.SelectedMaxSize, Model.FreeSpaceExt)}";

                    // The marks and labels are adjusted only once a primary storage path is set.
                    // When it equals the internal path, the external entry is shown disabled and
                    // tagged "Refresh"; otherwise the internal entry is shown disabled.
                    if (!String.IsNullOrEmpty(Model.Settings.PathPrimaryStorage))
                    {
                        if (Model.Settings.PathPrimaryStorage == Model.Settings.PathInternalStorage)
                        {
                            lblExternalSpace.Text = "Not applicable yet";
                            lblExternalMark.Text = "\xE905";
                            lblExternalMark.Style = GetStyle(this, GsAppImage);
                            lblExternal.Style = GetStyle(this, GsDisable);
                            lblExternal.Text = "Select External Storage";
                            lblExternal.ClassId = "Refresh";
                            //The ClassId 'Refresh' will reset the External Storage option when Label is tapped
                        }
                        else
                        {
                            lblIntrnalMark.Text = "\xE905";
                            lblIntrnalMark.Style = GetStyle(this, GsAppImage);
                            lblIntrnal.Style = GetStyle(this, GsDisable);
                        };
                    };
                }

            }
            catch (Exception x)
            {
                AppService.ReportExceptionCaught(nameof(OnAppearing), x);
            }
            finally
            {
                sliderMaxSize.ValueChanged += AllowedSpace_Changed;
            };
        }

        private void AllowedSpace_Changed(object sender, ValueChangedEventArgs e)
        {
            using (LogContext.PushProperty("MethodName", nameof(AllowedSpace_Changed)))
            {
                log.Debug("Method Invoked {@Context}", new { NewValue = e.NewValue, OldValue = e.OldValue });
                try
                {
                    allocatedSpaceJustChanged = 0;
                    // Nothing is written until the quota key already exists, so moving the slider
                    // before any quota was saved changes neither the preference nor the labels.
                    if (Preferences.ContainsKey(SettingsViewModel.KeyHWMaxDadaQuota))
                    {
                        var _oldValue = Preferences.Get(SettingsViewModel.KeyHWMaxDadaQuota, 1024);
                        // The slider runs 0 to 100, so its value is a percentage of the quota
                        // stored before this change, falling back to 1024 when the stored value
                        // cannot be read. Example: a stored 2048 with the slider at 25 gives
                        // Math.Round(0.25 * 2048) = 512.
                        var _newValue = (long)Math.Round(sliderMaxSize.Value / 100.0 * _oldValue);
                        // The result replaces the stored quota, so the next move is scaled from
                        // this new figure rather than from the first one; a slider at 0 stores 0,
                        // and every later move then also yields 0.
                        Preferences.Set(SettingsViewModel.KeyHWMaxDadaQuota, _newValue);
                        allocatedSpaceJustChanged = _newValue;

                        // Each free-space label shows the smaller of the new quota and the free
                        // space of that storage, with the quota cast to int.
                        lblExternalSpace.Text = ObnoNo.General.GetMegaByte2Word((int)_newValue, (int)_newValue < Model.FreeSpaceExt ? (int)_newValue : Model.FreeSpaceExt);
                        lblIntrnalSpace.Text = ObnoNo.General.GetMegaByte2Word((int)_newValue, (int)_newValue < Model.FreeSpaceInt ? (int)_newValue : Model.FreeSpaceInt);
                        log.Debug("Preferences value '{@value}' is about to change to '{@newValue}' %",
                            new { Key = SettingsViewModel.KeyHWMaxDadaQuota, OldValue = _oldValue, OcurrentValue = _oldValue, NewValue = _newValue });
                    };

                }
                catch (Exception x)
                {
                    AppService.ReportExceptionCaught(nameof(AllowedSpace_Changed), x);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            BackAction();
            // Returning true stops the default back handling, so the page is closed only through
            // BackAction's PopModalAsync.
            return true;
        }


        private void SalvaModifiche()
        {
            using (LogContext.PushProperty("MethodName", nameof(SalvaModifiche)))
            {
                log.Debug("Method Invoked");

            }
        }

        private void BackAction()
        {
            using (LogContext.PushProperty("MethodName", nameof(BackAction)))
            {
                log.Debug("Method Invoked");

            }

            Navigation.PopModalAsync();
        }

        private async void CreateLocalFolder(object sender, EventArgs e)
        {
            // A label tagged "Refresh" only asks for the external location again and then clears
            // the tag, so the next tap goes to SetStorageLocation.
            if (((Label)sender).ClassId == "Refresh")
            {
                lblExternalSpace.Text = "Please select a folder and proceed ...";
                _ = await Model.Settings.GetStorageLocation(true);
                ((Label)sender).ClassId = null;
            }
            else
            {
                // The argument is true only for a label whose ClassId is "FromIntrnal". A positive
                // result is reported to the user as denied access, and nothing else is refreshed.
                var _res = await Model.Settings.SetStorageLocation(((Label)sender).ClassId == "FromIntrnal");
                if (_res > 0)
                {
                    await AppService.DisplayAlert("Access Denied", "This operation cannot be completed since at the selected location exists a folder managed by OneDrive app!");
                }
                else
                {
                    // After a successful change, sync is notified and both storage entries are
                    // reread; passing null for sender is fine because neither handler reads it.
                    MessagingCenter.Send(this, AppService.MsgSyncTaskChanged,true);
                    LblInternal_Tapped(null, null);
                    LblExternal_Tapped(null, null);
                }
            };
        }

        private async void LblInternal_Tapped(object sender, EventArgs e)
        {
            try
            {
                using (LogContext.PushProperty("MethodName", nameof(LblInternal_Tapped)))
                {
                    log.Debug("Method Invoked");
                    lblIntrnalSpace.Text = $"Free Space: {ObnoNo.General.GetMegaByte2Word(Model.SelectedMaxSize, Model.FreeSpaceInt)}";
                    lblIntrnal.Text = await Model.Settings.GetStorageLocation();
                }
            }
            catch (Exception x)
            {
                AppService.ReportExceptionCaught(nameof(LblInternal_Tapped), x, true);
            }
        }

        private async void LblExternal_Tapped(object sender, EventArgs e)
        {
            try
            {
                using (LogContext.PushProperty("MethodName", nameof(LblExternal_Tapped)))
                {
                    log.Debug("Method Invoked");
                    lblExternalSpace.Text = $"Free Space: {ObnoNo.General.GetMegaByte2Word(Model.SelectedMaxSize, Model.FreeSpaceExt)}";
                    lblExternal.Text = await Model.Settings.GetStorageLocation(true);
                }

            }
            catch (Exception x)
            {
                AppService.ReportExceptionCaught(nameof(LblExternal_Tapped), x, true);
            }
        }

        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            using (LogContext.PushProperty("MethodName", nameof(ContentPage_Disappearing)))
            {
                log.Debug("Method Invoked");
                if (Model != null)
                {
                    // The view model stops handling its own PropertyChanged when the page goes
                    // away.
                    Model.PropertyChanged -= Model.OnPropertyChanged;
                }
            }
        }
    }
}

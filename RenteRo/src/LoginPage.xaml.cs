/*
 * Logs in by sending the entered email and password to the server, shows progress and errors
 * through the logo control, and then routes onward on success. With no installation state it acts
 * as a plain modal login that closes itself. With one, it stores the credentials in that state and
 * moves setup on to the settings page for a parent device or to the device name page otherwise.
 * One cancellation source is shared between the back button and the running request, and the busy
 * flag allows one attempt at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;

using RenteRo.Resx;

using DataLayer.Services;

namespace RenteRo
{
    public partial class SimpleLoginPage : ContentPage
    {
        private readonly InstallationState instState;
        /// <summary>
        /// Created once per page and passed to every request started here; the back button cancels
        /// it.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();


        /// <summary>
        /// True while a login runs; blocks re-entry from both the button and the keyboard Completed
        /// path, and tells the back button whether there is anything to cancel.
        /// </summary>
        bool isBuisy;


        /// <summary>
        /// Raised only after a successful login has finished its navigation and the base info
        /// update.
        /// </summary>
        public event EventHandler LoginSuccess;


        public SimpleLoginPage(InstallationState inst_state)
        {
            this.instState = inst_state;


            InitializeComponent();
        }


        protected override bool OnBackButtonPressed()
        {
            // With no installation state, returning true swallows the back button, so the page is
            // left only via the close button or a successful login.
            if (instState == null)
            {
                return true;
            }
            else
            {
                // cancel login attempt
                if (isBuisy)
                {
                    cts.Cancel();
                }


                return base.OnBackButtonPressed();
            }
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            // The pop is animated only when running inside the installation flow.
            await Navigation.PopModalAsync(instState != null);
        }

        private async void DoLogin_Clicked(object sender, EventArgs e)
        {
            if (isBuisy)
            {
                return;
            }
            else
            {
                isBuisy = true;
                btnLogin.IsEnabled = false;

                try
                {
                    logo.StartIndicator();


                    // Awaited together with the request, so the indicator stays visible for at
                    // least one second even when the server answers at once.
                    Task delay_task = Task.Delay(1000);


                    Task<RequestStatus> loginTask = DataRequestService.ServerAPI.ReceiveAccessToken(cts.Token, email.Text, password.Text);


                    await Task.WhenAll(loginTask, delay_task);


                    logo.StopIndicator();

                    if (RequestStatus.Success == loginTask.Result)
                    {
                        // Started without awaiting, so the base info update runs during the
                        // greeting animation and navigation; it is awaited just before
                        // LoginSuccess is raised.
                        var taskBase = DataRequestService.Instance.ManualBaseInfoUpdateTask(cts.Token, false);


                        await logo.SayHello();

                        if (instState == null)
                        {
                            await Navigation.PopModalAsync(false);
                        }
                        else
                        {
                            // Kept in the installation state for later setup steps; OnAppearing
                            // refills the email from here.
                            instState.email = email.Text;
                            instState.password = password.Text;


                            instState.isLoginDone=true;


                            if (instState.instType == InstallationType.ParentDevice)
                            {
                                var main = Application.Current.MainPage;

                                // If the main page is not a RootPage, the handler returns without
                                // awaiting the base update or raising LoginSuccess, though the
                                // finally block still resets the UI.
                                if (main is RootPage root)
                                {
                                    await root.Navigation.PopModalAsync(false);

                                    await root.Navigation.PushModalAsync(new InstallSettingsPage(instState), false);
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                await Navigation.PopModalAsync(false);

                                await Application.Current.MainPage.Navigation.PushModalAsync(new DeviceNamePage(instState));
                            }
                        }


                        await taskBase;


                        LoginSuccess?.Invoke(this, new EventArgs());
                    }
                    else if (RequestStatus.ServiceUnavailable == loginTask.Result)
                    {
                        await logo.ShowError(AppResources._StringServiceUnavailable);
                    }
                    else if (RequestStatus.ErrorNoInternetConnection == loginTask.Result)
                    {
                        await logo.ShowError(AppResources._StringNoInternetConnection);
                    }
                    else if (RequestStatus.InvalidData == loginTask.Result)
                    {
                        await logo.ShowError(AppResources._StringWrongLogin);
                    }
                    else
                    {
                        await logo.ShowError(AppResources._StringUnknownError);
                    }
                }
                catch (OperationCanceledException)
                {
                    // ignore
                }
                catch (Exception)
                {
                    await logo.ShowError(AppResources._StringUnknownError);
                }
                finally
                {
                    // Runs for every outcome, so the button, flag and animation are restored after
                    // success, error or cancellation.
                    isBuisy = false;


                    logo.StopIndicator();
                    logo.ResetAnimation();

                    btnLogin.IsEnabled = true;
                }
            }
        }

        private void ForgotPasswordLabel_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppResources._urlForgotPassword));
        }

        private async void Logo_DescriptionTaped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new RegistrationPage(instState));
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The button is enabled only when both fields are non-empty.
            btnLogin.IsEnabled = !string.IsNullOrEmpty(email.Text) && !string.IsNullOrEmpty(password.Text);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();


            // When the page reappears during unfinished setup after a login, only the email is
            // restored; the password is left empty.
            if (instState != null && !instState.IsConfigFinished)
            {
                if (instState.isLoginDone)
                {
                    email.Text = instState.email;
                }
            }
        }

        private void Input_Completed(object sender, EventArgs e)
        {
            if (btnLogin.IsEnabled)
            {
                // Reuses the button handler, so the busy check still prevents a second concurrent
                // request.
                DoLogin_Clicked(btnLogin, new EventArgs());
            }
        }
    }
}

/*
 * Registers a new account from an email entry and two password entries. On each email text change
 * the password is checked and the register button is enabled only for a non-empty email, a valid
 * password and matching entries. Registering serializes the credentials, calls sign-up while the
 * logo shows an indicator, then requests an access token with the same credentials. On success the
 * page closes or moves on to installation settings, passing along the shared installation state.
 * Every failure is shown through the logo's error display. If that state marks a registration as
 * already done, the page shows the stored values locked.
 */
using DataLayer;
using DataLayer.Services;
using RenteRo.Resx;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationPage : ContentPage
	{
        /// <summary>
        /// May be null, meaning there is no installation flow. When set, the same instance is
        /// filled in after a successful registration and handed to the next page.
        /// </summary>
        private InstallationState instState;

		public RegistrationPage (InstallationState inst_state)
		{
            instState = inst_state;
            InitializeComponent ();
            // Subscribed after InitializeComponent because the email entry only exists once the
            // XAML has been loaded.
            email.TextChanged += Entry_TextChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Comparing with true treats a null state as false, so the else branch covers both a
            // null state and a fresh registration.
            if (instState?.isNewRegistration == true)
            {
                email.Text = instState.email;
                email.IsEnabled = false;

                password1.Text = password2.Text = instState.password;
                password1.IsEnabled = password2.IsEnabled = false;

                // Setting email.Text above raises TextChanged, but that handler returns early in
                // this state, so the button stays disabled.
                btnRegister.IsEnabled = false;
            }
            else
            {
                email.IsEnabled = true;
            }
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        private async void DoRegister_Clicked(object sender, EventArgs e)
        {
            // Blocks a second submission while the requests are awaited; the finally block turns
            // it back on.
            this.btnRegister.IsEnabled = false;

            try
            {
                CancellationTokenSource termtoken = new CancellationTokenSource();
                string json_request = DataConverter.SerializeRegistrationData(this.email.Text, this.password1.Text);

                logo.StartIndicator();
                Task<RequestResponse> signupTask = DataRequestService.ServerAPI.SignUpAsync(termtoken.Token, json_request);
                // Waiting on a one-second delay as well keeps the indicator up for at least that
                // long. A 200 ms reply still waits about 1 s, while a 3 s reply waits 3 s. The
                // task has completed after this, so reading Result does not block, and a faulted
                // sign-up throws into the catch.
                await Task.WhenAll(signupTask, Task.Delay(1000));
                logo.StopIndicator();

                RequestStatus get_token_result;

                if (signupTask.Result.ret_code == RequestStatus.Success)
                {
                    get_token_result = await DataRequestService.ServerAPI.ReceiveAccessToken(termtoken.Token, this.email.Text, this.password1.Text);

                    if (get_token_result == RequestStatus.Success && instState == null)
                    {
                        // Without an installation state this page was opened from a plain login:
                        // it goes back there, where the new account logs in.
                        await logo.SayHello();
                        await Navigation.PopModalAsync();
                    }
                    else if (get_token_result == RequestStatus.Success)
                    {
                        // The state is updated before the push, so the next page and a later
                        // OnAppearing see the registration as done and locked.
                        instState.email = this.email.Text;
                        instState.password = this.password1.Text;
                        instState.isLoginDone = true;
                        instState.isNewRegistration = true;

                        await logo.SayHello();
                        await Navigation.PushModalAsync(new InstallSettingsPage(instState));
                    }
                    else if (get_token_result == RequestStatus.ServiceUnavailable)
                    {
                        await this.logo.ShowError(AppResources._StringServiceUnavailable);
                    }
                    else if (get_token_result == RequestStatus.ErrorNoInternetConnection)
                    {
                        await this.logo.ShowError(AppResources._StringNoInternetConnection);
                    }
                    else
                    {
                        await this.logo.ShowError(AppResources._StringUnknownError);
                    }

                    // Returning inside try still runs finally, so the button is re-enabled on
                    // every path, including success.
                    return;
                }
                else
                {
                    RequestResponse ret = signupTask.Result;
                    // A default response leaves both field lists null when the body is empty, so
                    // the checks fall through to the status code.
                    DataLayer.Models.Json.JsonSignUpResponse response = new DataLayer.Models.Json.JsonSignUpResponse();

                    if (!string.IsNullOrEmpty(ret.json_content))
                    {
                        response = DataConverter.DeserializeRegistrationResponse(ret.json_content);
                    }

                    // Only the first message is shown, and an email message takes precedence over
                    // a password message.
                    if ((response.email != null) && (response.email.Length>0))
                    {
                        await logo.ShowError(response.email[0]);
                    }
                    else if ((response.password != null) && (response.password.Length > 0))
                    {
                        await logo.ShowError(response.password[0]);
                    }
                    else if (ret.ret_code == RequestStatus.ServiceUnavailable)
                    {
                        await this.logo.ShowError(AppResources._StringServiceUnavailable);
                    }
                    else if (ret.ret_code == RequestStatus.ErrorNoInternetConnection)
                    {
                        await this.logo.ShowError(AppResources._StringNoInternetConnection);
                    }
                    else
                    {
                        await this.logo.ShowError(AppResources._StringUnknownError);
                    }

                    return;
                }
            }
            catch (Exception)
            {
                await this.logo.ShowError(AppResources._StringUnknownError);
            }
            finally
            {
                // On a thrown exception the stop call after the await is skipped, so the indicator
                // is stopped here as well; the exception itself is shown as an unknown error.
                this.logo.StopIndicator(); //necessary sometime
                this.logo.ResetAnimation();
                this.btnRegister.IsEnabled = true;
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Values restored from a finished registration are neither validated nor allowed to
            // re-enable the button.
            if (instState?.isNewRegistration == true)
                return;

            string strError;
            bool isPasswordValid = ValidatePassword(password1.Text, out strError);
            passwordError.Text = strError;
            // An empty password yields the "needed" message, but it stays hidden until something
            // is typed.
            passwordError.IsVisible = !isPasswordValid && !string.IsNullOrEmpty(password1.Text);

            // For example, "abcdefgh" in both entries with an email enables the button, while
            // "abcdefgh" and "abcdefgi" do not.
            btnRegister.IsEnabled = !string.IsNullOrEmpty(email.Text) && isPasswordValid && password1.Text == password2.Text;
        }

        /// <summary>
        /// Checks run in order (empty, shorter than 8 characters, contains a space character), and
        /// the first failing rule supplies the message.
        /// </summary>
        private bool ValidatePassword(string password, out string strError)
        {
            if (string.IsNullOrEmpty(password))
            {
                strError = AppResources._PasswordNeed;
                return false;
            }

            if (password.Length < 8)
            {
                strError = AppResources._PasswordTooShort;
                return false;
            }

            if (password.Contains(" "))
            {
                strError = AppResources._PasswordWithWhitespace;
                return false;
            }

            strError = String.Empty;
            return true;
        }

        /// <summary>
        /// Finishing an entry registers only when the button is enabled, so the same validation
        /// gates this path as the click does.
        /// </summary>
        private void input_Completed(object sender, EventArgs e)
        {
            if (this.btnRegister.IsEnabled == true)
            {
                // The async void handler is started without being awaited, so this method returns
                // at the handler's first await.
                DoRegister_Clicked(this.btnRegister, new EventArgs());
            }
        }
    }
}

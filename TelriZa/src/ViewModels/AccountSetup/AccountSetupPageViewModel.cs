/*
 * Drives the sign-in, account-creation, email-code verification and password-reset screens from
 * one bindable view model. Commands wired in the constructor run async handlers. Each handler
 * shows a progress overlay and calls the authentication or user services. On success it hands off
 * to Startup or pushes the next page; on failure it sets the error text and colors the views bind
 * to. Account creation validates the email, then the password, then the account, and only then
 * pushes the email verification page, calling InitializeAsync with the email and password on that
 * page's view model. A 30-second countdown, started on construction and restarted after each
 * successful resend, gates ExecuteResendCode and drives the resend label and its color.
 */
using TelriZa.Authentication;
using TelriZa.Library.Common;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.AccountSetup;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Xamarin.Essentials;
using Xamarin.Forms;
using TelriZa.Views.Common;

namespace TelriZa.ViewModels.AccountSetup
{
    public class AccountSetupPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Exact number of characters Pin must have before SetCanExecuteNext enables the next step;
        /// a 3- or 5-character pin leaves it disabled.
        /// </summary>
        const int PIN_LENGTH = 4;
        private bool _isPasswordShow;

        // Commands
        public ICommand SwipeCommand { get; set; }
        public ICommand SignInCommand { get; set; }
        public ICommand SignInPageCommand { get; set; }
        public ICommand AccountCreateCommand { get; set; }
        public ICommand VerifyOTPCommand { get; set; }
        public ICommand ExecuteInfoCommand { get; set; }
        public ICommand OpenMailAppCommand { get; set; }
        public ICommand ResendCodeCommand { get; set; }
        public ICommand VerifyCodeCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand ForgotPasswordCommand { get; set; }
        public ICommand ExitRegistrationCommand { get; set; }

        /// <summary>
        /// The setter also raises a change for ShowHideIcon, because that getter is derived from
        /// this flag and raises no notification of its own.
        /// </summary>
        public bool IsPasswordShow
        {
            get { return _isPasswordShow; }
            set
            {
                _isPasswordShow = value;
                OnPropertyChanged("IsPasswordShow");
                OnPropertyChanged("ShowHideIcon");
            }
        }

        public string ShowHideIcon
        {
            get
            {
                return IsPasswordShow ? "viewoff.png" : "viewon.png";
            }
        }

        public ICommand LoginCommand { get; }
        public ICommand ShowHideTapCommand { get; }

        private string sendNewCode;
        public string SendNewCode
        {
            get => sendNewCode;

            set => SetProperty(ref sendNewCode, value);
        }

        private int resendTimer;
        public int ResendTimer
        {
            get => resendTimer;

            set => SetProperty(ref resendTimer, value);
        }

        public bool togglePlaceHolder;
        public bool TogglePlaceHolder
        {
            get => togglePlaceHolder;

            set => SetProperty(ref togglePlaceHolder, value);
        }

        private Color textColor;
        public Color TextColor
        {
            get => textColor;

            set => SetProperty(ref textColor, value);
        }

        private Color txtStateColor;
        public Color TxtStateColor
        {
            get => txtStateColor;

            set => SetProperty(ref txtStateColor, value);
        }

        private Color bgStateColor;
        public Color BgStateColor
        {
            get => bgStateColor;

            set => SetProperty(ref bgStateColor, value);
        }

        private bool hasPasswordError;
        public bool HasPasswordError
        {
            get => hasPasswordError;

            set => SetProperty(ref hasPasswordError, value);
        }

        private string emailToken;
        public string EmailToken
        {
            get => emailToken;

            set => SetProperty(ref emailToken, value);
        }

        private string email;
        public string Email
        {
            get => email;

            set => SetProperty(ref email, value);
        }

        private string emailErrorMessage;
        public string EmailErrorMessage
        {
            get => emailErrorMessage;

            set => SetProperty(ref emailErrorMessage, value);
        }

        private Color emailTextColor;
        public Color EmailTextColor
        {
            get => emailTextColor;

            set => SetProperty(ref emailTextColor, value);
        }

        private string password;
        public string Password
        {
            get => password;

            set => SetProperty(ref password, value);
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get => errorMessage;

            set => SetProperty(ref errorMessage, value);
        }

        private Color emailErrorColor;
        public Color EmailErrorColor
        {
            get => emailErrorColor;

            set => SetProperty(ref emailErrorColor, value);
        }

        private string pin;
        /// <summary>
        /// Every change, such as each typed digit, re-evaluates CanExecuteNext and the button
        /// background through SetCanExecuteNext.
        /// </summary>
        public string Pin
        {
            get => pin;

            set
            {
                SetProperty(ref pin, value);
                SetCanExecuteNext();
            }
        }

        /// <summary>
        /// Written by two different rules: UpdateCanExecuteNext (no error messages), run from the
        /// constructor, and SetCanExecuteNext (pin length), run on each Pin change; whichever ran
        /// last decides the value.
        /// </summary>
        private bool canExecuteNext;
        public bool CanExecuteNext
        {
            get => canExecuteNext;

            set => SetProperty(ref canExecuteNext, value);
        }

        private string forgotPasswordUrl;
        public string ForgotPasswordUrl
        {
            get => forgotPasswordUrl;

            set => SetProperty(ref forgotPasswordUrl, value);
        }

        /// <summary>
        /// Authority prefix chosen by SetApiUrlSettings and placed at the front of
        /// ForgotPasswordUrl.
        /// </summary>
        private string b2cAction;
        public string B2cAction
        {
            get => b2cAction;

            set => SetProperty(ref b2cAction, value);
        }

        public void NavigateToSignInPage()
        {
            Startup.Instance.NavigateToSignInPage();
        }

        /// <summary>
        /// Commands are wired first. The countdown then starts at once, so resend is refused for
        /// the first 30 seconds after the view model is created. SendNewCode is set after
        /// ResetCodeTimer, and the timer's first tick one second later replaces it with the
        /// countdown text.
        /// </summary>
        public AccountSetupPageViewModel(APISettings apiSettings)
        {
            SignInPageCommand = new Command(NavigateToSignInPage);
            SignInCommand = new Command(ExecuteSignIn);
            AccountCreateCommand = new Command(ExecuteAccountCreate);
            ExecuteInfoCommand = new Command(ExecuteViewInfo);
            VerifyCodeCommand = new Command(ExecuteVerifyCode);
            OpenMailAppCommand = new Command(ExecuteOpenMailApp);
            ForgotPasswordCommand = new Command(ExecuteForgotPassword);
            ResendCodeCommand = new Command(ExecuteResendCode);
            ShowHideTapCommand = new Command(ExecuteShowHideTapCommand);
            ExitRegistrationCommand = new Command(ExecuteExitRegistration);

            this.apiSettings = apiSettings;
            UpdateCanExecuteNext();
            ResetCodeTimer();
            SendNewCode = "SEND NEW CODE";
        }
        public void ExecuteShowHideTapCommand(object e)
        {

            IsPasswordShow = !IsPasswordShow;

        }

        /// <summary>
        /// Filled by the Unity container through property injection after construction, so it
        /// cannot be used inside the constructor.
        /// </summary>
        [Unity.Dependency] public IAuthenticaitonService AuthenticaitonService { get; set; }
        public APISettings apiSettings { get; set; }
        /// <summary>
        /// Writes the trimmed email back into Email before authenticating. On success the response
        /// data goes to Startup.LoadUserSettings. On failure one generic message is set on
        /// EmailErrorMessage without saying whether the email or the password was wrong.
        /// </summary>
        public async void ExecuteSignIn()
        {
            DisplayService.ShowProgress();

            this.Email = this.email?.Trim();

            var response = await AuthenticaitonService.Authenticate(this.Email, this.Password);

            if (response.IsSuccess)
            {
                await Startup.Instance.LoadUserSettings(response.Data);
            }
            else
            {
                EmailErrorMessage = $"Hmmm, the email address or password is incorrect. Please try a different email address or password";
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteExitRegistration()
        {

            // A true result is taken as the user choosing to exit, and false as continuing
            // registration.
            bool userChoice = await DisplayService.DisplayAlert("Circa", "Are you sure you want to exit account registration? you can sign back in with this email and password anytime and pick up where you left off", "Exit Registration", "Continue");
            if (userChoice)
            {
                // Wipes every secure-storage entry before quitting through the platform service,
                // so nothing kept there survives the exit.
                SecureStorage.RemoveAll();
                DependencyService.Get<IPlatformService>().Quit();
            }


        }
        /// <summary>
        /// Clears LocalStore before pushing CreateAccountPage, which is shown without a navigation
        /// bar.
        /// </summary>
        public async void ExecuteAccountCreate()
        {
            LocalStore.ClearStore();
            var createAccountPage = Startup.Instance.Container.Resolve<CreateAccountPage>();
            NavigationPage.SetHasNavigationBar(createAccountPage, false);
            await this.Navigation.PushAsync(createAccountPage);
        }

        /// <summary>
        /// Passes the "forgot" mode to the password setup page's view model before the push, so the
        /// page is configured before it appears.
        /// </summary>
        private async void ExecuteForgotPassword()
        {
            DisplayService.ShowProgress("");

            var passwordSetupPage = Startup.Instance.Container.Resolve<PasswordSetupPage>();
            NavigationPage.SetHasNavigationBar(passwordSetupPage, false);
            if ((passwordSetupPage.BindingContext as ViewModelBase) is var viewModel && viewModel != null)
                viewModel.Initialize("forgot");
            await Navigation.PushAsync(passwordSetupPage);

            DisplayService.HideProgress();

        }

        /// <summary>
        /// Builds ForgotPasswordUrl as authority + domain + scope. The change-password authority is
        /// the default, and only the exact string "resetPassword" selects the password-reset
        /// authority. For example, "forgot" or null both keep change-password.
        /// </summary>
        public void SetApiUrlSettings(string data)
        {
            var apiDomain = "https://" + this.apiSettings.ReturnUri;
            var scope = "&scope=openid&response_type=id_token";
            B2cAction = B2CConstants.WebAuthoritChangePassword;
            if (data == "resetPassword")
            {
                B2cAction = B2CConstants.WebAuthorityPasswordReset;

            }

            ForgotPasswordUrl = $"{B2cAction}{apiDomain}{scope}";

        }

        /// <summary>
        /// Taps are silently ignored while the countdown is above 0. A resend repeats
        /// ValidateUserAccount with the stored Email and Password, so these must already be set by
        /// InitializeAsync or ExecuteCreateAccount. Only a successful resend restarts the 30-second
        /// countdown.
        /// </summary>
        public async void ExecuteResendCode()
        {
            if (ResendTimer == 0)
            {
                DisplayService.ShowProgress();

                var response = await UserService.ValidateUserAccount(Email, Password);

                if (response.IsSuccess)
                {
                    ResetCodeTimer();
                }
                else
                {
                    await DisplayService.ShowError(response.Message);
                }

                DisplayService.HideProgress();
            }
        }

        /// <summary>
        /// Checks run in order: email, then password, then account, and each failure stops the
        /// chain. A bad email sets EmailErrorMessage and rose colors, a bad password sets
        /// ErrorMessage, and a rejected account sets EmailErrorMessage. On success the register
        /// process starts, the verification page is pushed, and only then is the register token
        /// stored.
        /// </summary>
        public async void ExecuteCreateAccount(string email, string password)
        {
            DisplayService.ShowProgress();
            LocalStore.ClearStore();
            this.Email = email.Trim();
            var emailValidation = await UserService.ValidateEmailAsync(this.Email);

            if (emailValidation.IsSuccess)
            {
                EmailErrorMessage = null;
                this.Password = password;

                var passwordValidation = await UserService.ValidatePasswordAsync(this.Password);

                if (passwordValidation.IsSuccess)
                {
                    //create account and send code to email for verification
                    var response = await UserService.ValidateUserAccount(Email, Password);

                    //call method  validateUserAccount in service
                    if (response.IsSuccess)
                    {
                        await LocalStore.StartRegisterProcess(this.Email);

                        await ExecuteEmailSend(this.Email, this.Password);
                        await LocalStore.SetRegisterToken();
                    }
                    else
                    {
                        EmailErrorMessage = response.Message;
                    }

                }

                else
                {
                    ErrorMessage = passwordValidation.Message;
                }
            }
            else
            {
                // Falls back to fixed text when the service returns no message.
                EmailErrorMessage = emailValidation.Message ?? $"Please enter a valid email address";
                TogglePlaceHolder = false;
                EmailTextColor = (Color)Xamarin.Forms.Application.Current.Resources["DustyRose"];
                EmailErrorColor = (Color)Xamarin.Forms.Application.Current.Resources["DustyRose"];
            }

            DisplayService.HideProgress();
        }

        public void UpdateCanExecuteNext()
        {
            // CanExecuteNext ends up true only when both error messages are null or empty. At
            // construction both are unset, so it starts as true.
            this.BgStateColor = this.txtStateColor = (Color)Xamarin.Forms.Application.Current.Resources["SmokeBrd"];
            CanExecuteNext = string.IsNullOrEmpty(ErrorMessage) && string.IsNullOrEmpty(EmailErrorMessage);
        }

        /// <summary>
        /// Ticks once per second. Example: from 30 the first tick gives 29 and "SEND NEW CODE IN
        /// 00:29". On the 30th tick ResendTimer reaches 0, the label resets, and
        /// Convert.ToBoolean(0) returns false, which stops the timer.
        /// </summary>
        public void ResetCodeTimer()
        {
            ResendTimer = 30;
            Device.StartTimer(TimeSpan.FromSeconds(1), () => {

                ResendTimer--;

                if (ResendTimer == 0)
                {
                    TxtStateColor = (Color)Xamarin.Forms.Application.Current.Resources["Periwinkle"];
                    SendNewCode = "SEND NEW CODE";
                }
                else
                {
                    // The D2 format pads to two digits, so 5 seconds shows as 00:05.
                    SendNewCode = $"SEND NEW CODE IN 00:{ResendTimer:D2}";
                    TxtStateColor = (Color)Xamarin.Forms.Application.Current.Resources["SmokeBrd"];
                }
                return Convert.ToBoolean(ResendTimer);
            });
        }


        /// <summary>
        /// Exactly PIN_LENGTH characters enables the next step with a Midnight background; null,
        /// empty or any other length disables it with SmokeBrd.
        /// </summary>
        private void SetCanExecuteNext()
        {
            if (!string.IsNullOrEmpty(Pin) && Pin.Length == PIN_LENGTH)
            {
                CanExecuteNext = true;
                BgStateColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            }
            else
            {
                CanExecuteNext = false;
                BgStateColor = (Color)Xamarin.Forms.Application.Current.Resources["SmokeBrd"];
            }
        }

        /// <summary>
        /// Awaits the target view model's InitializeAsync before the push, so the page holds the
        /// email and password when it appears. Initialization is skipped if its binding context is
        /// not a ViewModelBase.
        /// </summary>
        public async Task ExecuteEmailSend(string email, string password)
        {
            var emailPage = Startup.Instance.Container.Resolve<EmailVerificationPage>();
            NavigationPage.SetHasNavigationBar(emailPage, false);
            if ((emailPage.BindingContext as ViewModelBase) is var viewModel && viewModel != null)
                await viewModel.InitializeAsync(email, password);
            await Navigation.PushAsync(emailPage);
        }

        private async void ExecuteViewInfo(object e)
        {
            await Mediator.Instance.ShowSnackBarPage(e);
        }

        /// <summary>
        /// Trims the backing field directly before verifying Email and Pin. On success the user
        /// context comes from the response and the profile is set to a new empty User. On failure
        /// the message is both stored in ErrorMessage and shown as an error.
        /// </summary>
        private async void ExecuteVerifyCode(object e)
        {
            DisplayService.ShowProgress();
            this.email = this.email.Trim();
            var response = await UserService.VerifyCodeAsync(Email, Pin);

            if (response.IsSuccess)
            {
                Startup.Instance.SetUserContext(response.Data);
                Startup.Instance.SetUserProfile(new Models.User());
            }
            else
            {
                ErrorMessage = response.Message;
                await DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Records the email-clicked flag in LocalStore before launching the platform's mail apps.
        /// </summary>
        private async void ExecuteOpenMailApp(object e)
        {
            DisplayService.ShowProgress();
            await LocalStore.SetRegisterEmailClicked();
            DependencyService.Get<ILaunchService>().OpenMailApps();
            DisplayService.HideProgress();
        }

        /// <summary>
        /// Reads the email at index 0 and the password at index 1 when any parameters are given,
        /// and always reports success.
        /// </summary>
        public override Task<bool> InitializeAsync(params object[] parameter)
        {
            if (parameter.Length > 0)
            {
                this.Email = (string)parameter[0];
                this.Password = (string)parameter[1];
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// The first parameter is the mode string; a non-string value becomes null and so selects
        /// change-password in SetApiUrlSettings.
        /// </summary>
        public override void Initialize(params object[] parameters)
        {
            var data = parameters[0] as string;
            SetApiUrlSettings(data);
        }

    }

}

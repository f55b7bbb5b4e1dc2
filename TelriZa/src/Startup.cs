/*
 * Builds the app's single Startup object, which sets up services and decides which screen opens
 * first. The Instance getter creates it once and runs Initialize. Initialize fixes the culture to
 * en-US, logs device details, scales font-size resources to the screen width, and registers
 * services and API settings in a Unity container. Run must be called after that, because it
 * resolves services from Container. A registered or signed-in user goes through LoadUserSettings
 * and OnSingInCompleted (update check, profile fetch, home page); otherwise RegisterNextPage reads
 * stored registration flags to choose a setup page. Each navigation method replaces
 * Application.Current.MainPage and records the new navigation root in the shared Mediator
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using TelriZa.Authentication;
using TelriZa.Common;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using TelriZa.Library.Services;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views;
using TelriZa.Views.AccountSetup;
using TelriZa.Views.Common;
using Microsoft.AppCenter;
using NLog;
using Unity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelriZa
{
    public class Startup
    {
        /// <summary>
        /// Backing field for Instance; null until Instance is first read.
        /// </summary>
        private static Startup instance;
        /// <summary>
        /// Only Initialize creates the container, and only the Instance getter calls Initialize, so
        /// a Startup made with the public constructor has a null Container.
        /// </summary>
        public UnityContainer Container { get; set; }
        /// <summary>
        /// Filled by RegisterViews with the page types that should be shown modally.
        /// </summary>
        public List<Type> ModalPages { get; set; }
        /// <summary>
        /// Assigned in Run, so the navigation and registration methods that use it need Run to have
        /// been called first.
        /// </summary>
        public ILocalStorageService LocalStore { get; set; }
        public IAuthenticaitonService AuthenticaitonService { get; set; }
        private ILogger logger = LogManager.GetLogger("Startup");
        /// <summary>
        /// Ratio of screen width in dp to Constants.RES_BENCHMAR_WIDTH. It stays 1 on idioms other
        /// than phone and tablet, and UpdateResources multiplies the H1–H8 font sizes by it.
        /// </summary>
        public double DeviceWidthScaleFactor { get; set; }
        public double DeviceDpWidth { get; set; }
        /// <summary>
        /// Set only on phones; on tablets and other idioms it stays 1, and DeviceDpHeight stays 0.
        /// </summary>
        public double DeviceHeightScaleFactor { get; set; }
        public double DeviceDpHeight { get; set; }
        /// <summary>
        /// Raised only through RaiseOnResumed.
        /// </summary>
        public event EventHandler OnResumed;

        public Startup()
        {
        }

        /// <summary>
        /// Initialize runs before the first instance is returned, so Container is populated for
        /// every caller that goes through this getter.
        /// </summary>
        public static Startup Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Startup();
                    instance.Initialize();
                }
                return instance;
            }
        }

        /// <summary>
        /// Chooses the first screen. A stored RegisterCompleted value of "true", or an existing
        /// user context, leads to LoadUserSettings; otherwise the registration state decides. The
        /// webReq argument is not read. Both the storage read and LoadUserSettings are waited on
        /// synchronously.
        /// </summary>
        public void Run(bool webReq = false)
        {
            LocalStore = Container.Resolve<ILocalStorageService>();
            var authService = Container.Resolve<IAuthenticaitonService>();

            var userContext = authService.GetUserContext();
            // Either condition is enough. With RegisterCompleted "true" but no user context,
            // LoadUserSettings receives null and sends the user to sign-in.
            if (LocalStore.GetStoreItem("RegisterCompleted").Result == "true" || userContext != null)
            {
                LoadUserSettings(userContext).Wait();
            }
            else
            {
                RegisterNextPage();
            }
        }

        /// <summary>
        /// Declared async void, so Run does not wait for it, and failures reach only the catch
        /// below. If no registration is in progress, account setup opens. If one is in progress and
        /// a completion value is stored, registration ends and sign-in opens. Otherwise the stored
        /// profile and contract state choose between sign-in, lease details, lease linking, or the
        /// contact-information form.
        /// </summary>
        private async void RegisterNextPage()
        {
            try
            {
                var registerToken = await LocalStore.GetStoreItem("RegisterCompleted");
                var isProcessing = await LocalStore.IsRegistrationProcessing();
                if (isProcessing == "true")
                {
                    var token = LocalStore.GetStoreItem("RegisterTokenRecieved");
                    var emailClick = await LocalStore.IsRegisterEmailClicked();
                    // Run only gets here when the stored value is not "true", so any other
                    // non-null value, such as "false", still ends registration and goes to
                    // sign-in.
                    if (registerToken == null)
                    {  
                        var userDetail = await LocalStore.GetStoreUserData();
                        if (userDetail != null)
                        {
                            // Publishes the stored profile so the pages opened next can read it
                            // from Mediator.
                            Mediator.Instance.User = userDetail;
                            var isContactConfirmed =
                               await LocalStore.IsContractConfirmed();
                            // A confirmed contract means no setup steps remain, so registration is
                            // closed and the user signs in.
                            if (isContactConfirmed)
                            {
                                await LocalStore
                                    .EndRegistrationProcess();
                                NavigateToSignInPage();
                            }
                            else
                            {
                                // A lease that is already linked skips the linking step and opens
                                // its details directly.
                                var leaseDetail = await
                                    LocalStore
                                    .GetLinkedLease();
                                if (leaseDetail != null)
                                {
                                    ExecuteLinkLeaseDetails(leaseDetail);
                                }
                                else
                                {
                                    ExecuteLinkLeasePage();
                                }
                            }
                        }
                        else
                        {
                            // No stored profile yet: the contact-information form starts with only
                            // the stored email filled in.
                            var email = await LocalStore.GetStoreItem("UserEmail");
                            SetUserProfile(new User()
                            {
                                EmailId = email,
                            });
                        }
                    }
                    else
                    {
                        await LocalStore
                                    .EndRegistrationProcess();
                        NavigateToSignInPage();
                    }
                }
                else
                {
                    AccountSetupPage();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the current page stays as it was.
                logger.Error("Registration fails due to " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the blank WhitePage while deciding. A missing context, or one whose token has
        /// expired, goes to sign-in; otherwise OnSingInCompleted is posted to the main thread.
        /// Nothing is awaited here, so the returned task finishes once that work is queued, not
        /// once sign-in handling ends.
        /// </summary>
        public async Task LoadUserSettings(UserContext userContext)
        {
            Application.Current.MainPage = Instance.Container.Resolve<WhitePage>();
            // Compares against local time with >=, so a token that expires exactly now counts as
            // expired.
            if (userContext == null || DateTime.Now >= userContext.TokenExpiresOn)
            {
                NavigateToSignInPage();
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => { await OnSingInCompleted(userContext); });
            }
        }

        /// <summary>
        /// The view model receives the lease details only when the page's BindingContext derives
        /// from ViewModelBase. This method sets Mediator.RootNaivgationPage, whereas the setup and
        /// sign-in pages set Mediator.NavigationPage.
        /// </summary>
        public void ExecuteLinkLeaseDetails(LeaseDetails details)
        {
            var leaseDetailsPage = Instance.Container.Resolve<LeaseDetailsPage>();
            var vm = leaseDetailsPage.BindingContext as ViewModelBase;
            if (vm != null)
            {
                vm.Initialize(details);
            }

            NavigationPage.SetHasNavigationBar(leaseDetailsPage, false);
            var mainNav = new NavigationPage(leaseDetailsPage);
            Mediator.Instance.RootNavigation = leaseDetailsPage.Navigation;
            Mediator.Instance.RootNaivgationPage = mainNav;
            Application.Current.MainPage = mainNav;
        }
        /// <summary>
        /// Same root-page pattern as ExecuteLinkLeaseDetails, but with no data passed to a view
        /// model.
        /// </summary>
        public void ExecuteLinkLeasePage()
        {
            var linkLeasePage = Instance.Container.Resolve<LinkLeasePage>();
            NavigationPage.SetHasNavigationBar(linkLeasePage, false);
            var mainNav = new NavigationPage(linkLeasePage);
            Mediator.Instance.RootNavigation = linkLeasePage.Navigation;
            Mediator.Instance.RootNaivgationPage = mainNav;
            Application.Current.MainPage = mainNav;
        }

        /// <summary>
        /// The empty ContinueWith is what gets awaited, and it completes whether ResetPassword
        /// succeeds or faults, so callers never see its exception.
        /// </summary>
        public async Task ResetPassword()
        {
            await Container.Resolve<IAuthenticaitonService>()
                .ResetPassword().ContinueWith(task => { });
        }
        /// <summary>
        /// Resolves the setup page, hides its bar, and records its Navigation and a NavigationPage
        /// in Mediator before making it the app root.
        /// </summary>
        public void AccountSetupPage()
        {
            var accountSetupPage = Instance.Container.Resolve<AccountSetupPage>();
            NavigationPage.SetHasNavigationBar(accountSetupPage, false);
            var mainNav = new NavigationPage(accountSetupPage);
            Mediator.Instance.RootNavigation = accountSetupPage.Navigation;
            Mediator.Instance.NavigationPage = mainNav;
            Application.Current.MainPage = new NavigationPage(accountSetupPage);

        }

        /// <summary>
        /// Same pattern as AccountSetupPage, using the create-account page.
        /// </summary>
        public void CreateAccount()
        {
            var accountPage = Instance.Container.Resolve<CreateAccountPage>();
            NavigationPage.SetHasNavigationBar(accountPage, false);
            var mainNav = new NavigationPage(accountPage);
            Mediator.Instance.RootNavigation = accountPage.Navigation;
            Mediator.Instance.NavigationPage = mainNav;
            Application.Current.MainPage = new NavigationPage(accountPage);
        }
        /// <summary>
        /// Stores the token as the user context, then opens an empty contact-information form.
        /// </summary>
        public void VerifyAccontToken(string registerToken)
        {
            SetUserContext(registerToken);
            SetUserProfile(new User());
        }
        /// <summary>
        /// Runs on the main thread because it swaps MainPage. vm is used without a null check, so
        /// ContactInformationPage's BindingContext must be a ViewModelBase. RootNavigation here
        /// comes from the NavigationPage itself, not from the inner page.
        /// </summary>
        public void SetUserProfile(User user)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var userInfoPage = Instance.Container.Resolve<ContactInformationPage>();
                var vm = userInfoPage.BindingContext as ViewModelBase;
                vm.Initialize(user);
                NavigationPage.SetHasNavigationBar(userInfoPage, false);
                var mainNav = new NavigationPage(userInfoPage);
                Mediator.Instance.RootNavigation = mainNav.Navigation;
                Mediator.Instance.NavigationPage = mainNav;
                Application.Current.MainPage = mainNav;
            });
        }

        /// <summary>
        /// Steps, in order: tag telemetry with the user's email, check for an app update, stop if
        /// the update flow left LoginPage showing, get a profile (local first, then server), and
        /// finally open the home page or the profile form. A missing or logged-off context goes
        /// straight to sign-in.
        /// </summary>
        private async Task OnSingInCompleted(UserContext userContext)
        {
            if (userContext != null && userContext.IsLoggedOn)
            {
                logger.Debug(
                    "Azure AD User Context:{0}", userContext.ToString());
                AppCenter.SetUserId(userContext.EmailAddress);
                await HandleAppUpdate();
                // HandleAppUpdate sets LoginPage as MainPage after any update prompt the user does
                // not continue past, so returning here keeps that page.
                if (Application.Current.MainPage is LoginPage)
                {
                    return;
                }
                var localUserData = await LocalStore.GetStoreUserData();
                // The server is asked only when nothing is stored locally, with the progress
                // indicator shown around the call.
                if (localUserData == null)
                {
                    var displayService = Container.Resolve<IDisplayService>();
                    var service = Container.Resolve<IUIUserService>();
                    displayService.ShowProgress();

                    var result = await service.GetUserAsync();
                    if (result.IsSuccess && result.Data != null)
                    {
                        localUserData = result.Data;
                    }
                    else
                    {
                        // After the error, localUserData stays null, so the contact form below
                        // opens instead of the home page.
                        await displayService.ShowError("User Profile not found");
                    }

                    displayService.HideProgress();
                }

                if (localUserData == null)
                {
                    // Missing profile: the user fills in contact details, starting with the
                    // sign-in email and an empty secondary phone.
                    SetUserProfile(new User()
                    {
                        EmailId = userContext.EmailAddress,
                        SecondaryPhoneNumber = "",
                    });
                }
                else
                {
                    // LoadHomePage reads the profile from storage again and sets Mediator.User
                    // from that copy; if storage returns null, it signs out through Reload.
                    Mediator.Instance.User = localUserData;
                    await LoadHomePage();
                }
            }
            else
            {
                NavigateToSignInPage();
            }
        }

        /// <summary>
        /// Starts removing the stored user data without awaiting it, then posts the page swap to
        /// the main thread.
        /// </summary>
        public void NavigateToSignInPage()
        {
            LocalStore.RemoveStoreUserData();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var page = Instance.Container.Resolve<SignInPage>();
                NavigationPage.SetHasNavigationBar(page, false);
                var mainNav = new NavigationPage(page);
                Mediator.Instance.RootNavigation = page.Navigation;
                Mediator.Instance.NavigationPage = mainNav;
                Application.Current.MainPage = new NavigationPage(page);
            });
        }

        /// <summary>
        /// Like NavigateToSignInPage, but it first calls Initialize on the sign-in view model,
        /// which must be a ViewModelBase. Nothing is awaited, so the task completes as soon as the
        /// work is queued.
        /// </summary>
        public async Task ReSignIn()
        {
            LocalStore.RemoveStoreUserData();
            Device.BeginInvokeOnMainThread(async () =>
            {

                var navPage = Instance.Container.Resolve<SignInPage>();
                var vm = navPage.BindingContext as ViewModelBase;
                vm.Initialize();
                NavigationPage.SetHasNavigationBar(navPage, false);
                var mainNav = new NavigationPage(navPage);
                Mediator.Instance.RootNavigation = navPage.Navigation;
                Mediator.Instance.NavigationPage = mainNav;
                Application.Current.MainPage = new NavigationPage(navPage);
            });

        }
        /// <summary>
        /// Signs out on the main thread, then calls NavigateToSignInPage, which posts the page swap
        /// once more.
        /// </summary>
        public void Reload()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var authService = Container.Resolve<IAuthenticaitonService>();
                await authService.SignOut();
                NavigateToSignInPage();
            });
        }

        /// <summary>
        /// loadHomePage is passed through to MainPage.InitializeHomePage. The "Midnight" resource
        /// must hold a Color, or the cast throws before any navigation happens.
        /// </summary>
        public async Task LoadHomePage(bool loadHomePage = false)
        {
            var user = await
                LocalStore.GetStoreUserData();
            if (user != null)
            {
                Mediator.Instance.User = user;
                var homePage = Instance.Container.Resolve<MainPage>();
                await homePage.InitializeHomePage(loadHomePage);
                var mainNav = new NavigationPage(homePage);

                var navBack = (Color)Application.Current.Resources["Midnight"];
                DependencyService.Get<IStatusBarService>()
                    .SetStatusBarDarkColor(navBack);

                NavigationPage.SetHasNavigationBar(homePage, false);
                Mediator.Instance.RootNaivgationPage = mainNav;
                Mediator.Instance.RootNavigation = homePage.Navigation;
                Application.Current.MainPage = mainNav;
            }
            else
            {
                // No stored profile: sign out and go back to sign-in.
                Reload();
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        public void RaiseOnResumed()
        {
            OnResumed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Writes one multi-line Info entry. It uses IStatusBarService from DependencyService, so
        /// the platform must have registered that service before Instance is first read.
        /// </summary>
        void LogDeviceInfo()
        {
            var deviceInfo = new StringBuilder();
            deviceInfo.AppendLine("\nDevice Information-----------------------------------------------------");
            deviceInfo.AppendLine($"Name:{DeviceInfo.Name}");
            deviceInfo.AppendLine($"Manufacturer:{DeviceInfo.Manufacturer}");
            deviceInfo.AppendLine($"Model:{DeviceInfo.Model}");
            deviceInfo.AppendLine($"Idiom:{DeviceInfo.Idiom.ToString()}");
            deviceInfo.AppendLine($"DeviceType:{DeviceInfo.DeviceType.ToString()}");
            deviceInfo.AppendLine($"Platform:{DeviceInfo.Platform.ToString()}");
            // Version can be null, so it is formatted through ?. instead of being dereferenced.
            deviceInfo.AppendLine($"Version:{DeviceInfo.Version?.ToString()}");
            deviceInfo.AppendLine($"VersionString:{DeviceInfo.VersionString}");

            var displayInfo = DeviceDisplay.MainDisplayInfo;
            deviceInfo.AppendLine($"Density:{displayInfo.Density.ToString()}");
            deviceInfo.AppendLine($"Width:{displayInfo.Width.ToString()}");
            deviceInfo.AppendLine($"Height:{displayInfo.Height.ToString()}");

            var resolution = DependencyService
                .Get<IStatusBarService>().GetResolution();
            deviceInfo.AppendLine($"Screen Resolution:{resolution.ToString()}");

            logger.Info(deviceInfo.ToString());

        }

        /// <summary>
        /// Density turns pixels into dp; for example, a phone 1080 px wide at density 3 is 360 dp
        /// wide. That dp width divided by the benchmark is the width factor. Every factor starts at
        /// 1, so idioms other than phone and tablet leave fonts unscaled.
        /// </summary>
        void InitializeDeviceScaleFactor()
        {
            DeviceWidthScaleFactor = 1;
            DeviceHeightScaleFactor = 1;


            var displayInfo = DeviceDisplay.MainDisplayInfo;

            if (Device.Idiom == TargetIdiom.Phone)
            {
                DeviceDpWidth = displayInfo.Width / displayInfo.Density;
                DeviceWidthScaleFactor = DeviceDpWidth / Constants.RES_BENCHMAR_WIDTH;

                DeviceDpHeight = displayInfo.Height / displayInfo.Density;
                DeviceHeightScaleFactor = DeviceDpHeight / Constants.RES_BENCHMAR_HEIGHT;
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                DeviceDpWidth = displayInfo.Width / displayInfo.Density;
                DeviceWidthScaleFactor = DeviceDpWidth / Constants.RES_BENCHMAR_WIDTH;
                // Halving means a tablet 720 dp wide gets the same factor, 360 /
                // RES_BENCHMAR_WIDTH, as the 360 dp phone above.
                DeviceWidthScaleFactor = DeviceWidthScaleFactor / 2;
            }
        }

        /// <summary>
        /// Overwrites each of the ten font-size entries with its value times the width factor; each
        /// entry must exist and hold a double, or the cast throws. With a factor of 1.5, an H1 of
        /// 24 becomes 36. Because values are scaled in place, a second call would scale them again.
        /// </summary>
        void UpdateResources()
        {

            double dictionaryValue1 = (double)Application.Current.Resources["H1"];
            double dictionaryValue2 = (double)Application.Current.Resources["H2"];
            double dictionaryValue2_1 = (double)Application.Current.Resources["H2_1"];
            double dictionaryValue2_2 = (double)Application.Current.Resources["H2_2"];
            double dictionaryValue3 = (double)Application.Current.Resources["H3"];
            double dictionaryValue4 = (double)Application.Current.Resources["H4"];
            double dictionaryValue5 = (double)Application.Current.Resources["H5"];
            double dictionaryValue6 = (double)Application.Current.Resources["H6"];
            double dictionaryValue7 = (double)Application.Current.Resources["H7"];
            double dictionaryValue8 = (double)Application.Current.Resources["H8"];

            dictionaryValue1 = dictionaryValue1 * DeviceWidthScaleFactor;
            dictionaryValue2 = dictionaryValue2 * DeviceWidthScaleFactor;
            dictionaryValue2_1 = dictionaryValue2_1 * DeviceWidthScaleFactor;
            dictionaryValue2_2 = dictionaryValue2_2 * DeviceWidthScaleFactor;
            dictionaryValue3 = dictionaryValue3 * DeviceWidthScaleFactor;
            dictionaryValue4 = dictionaryValue4 * DeviceWidthScaleFactor;
            dictionaryValue5 = dictionaryValue5 * DeviceWidthScaleFactor;
            dictionaryValue6 = dictionaryValue6 * DeviceWidthScaleFactor;
            dictionaryValue7 = dictionaryValue7 * DeviceWidthScaleFactor;
            dictionaryValue8 = dictionaryValue8 * DeviceWidthScaleFactor;


            Application.Current.Resources["H1"] = dictionaryValue1;
            Application.Current.Resources["H2"] = dictionaryValue2;
            Application.Current.Resources["H2_1"] = dictionaryValue2_1;
            Application.Current.Resources["H2_2"] = dictionaryValue2_2;
            Application.Current.Resources["H3"] = dictionaryValue3;
            Application.Current.Resources["H4"] = dictionaryValue4;
            Application.Current.Resources["H5"] = dictionaryValue5;
            Application.Current.Resources["H6"] = dictionaryValue6;
            Application.Current.Resources["H7"] = dictionaryValue7;
            Application.Current.Resources["H8"] = dictionaryValue8;


            // These three measurements are set as fixed values, not scaled.
            Application.Current.Resources["ButtonHeight"] = ViewMeasurements.BUTTON_HEIGHT;
            Application.Current.Resources["ButtonCornerRadius"] = ViewMeasurements.BUTTON_COR_RADIUS;
            Application.Current.Resources["SeparatorHeight"] = ViewMeasurements.SEPERATOR_HEIGHT;
        }

        /// <summary>
        /// Needs Application.Current with its resources already loaded, because UpdateResources and
        /// the device-info steps run before any service is registered.
        /// </summary>
        private void Initialize()
        {
            // Sets the default culture for threads that have not set their own, which affects
            // formatting such as ToShortDateString in HandleAppUpdate.
            CultureInfo culture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Container = new UnityContainer();

            LogDeviceInfo();
            InitializeDeviceScaleFactor();
            UpdateResources();

            // Singleton registrations give the same object on every Resolve; the RegisterType
            // calls below create a new object each time.
            Container.RegisterSingleton<IAuthenticaitonService, AuthenticationService>();
            Container.RegisterSingleton<ILocalStorageService, LocalStorageService>();
            Container.RegisterSingleton<Mediator>();

            // The TELRIZA_API_URL environment variable overrides the built-in base address. A
            // malformed value makes the Uri constructor throw, which stops Initialize.
            var apiUrl = new Uri(Environment.GetEnvironmentVariable("TELRIZA_API_URL") ?? "https://coreapi.rentco.example");
            // PortNo stays null when the URL uses its scheme's default port, for example 443 for
            // https. GetToken is passed in so API calls can get the current id token.
            var config = new APISettings()
            {
                Scheme = apiUrl.Scheme,
                Host = apiUrl.Host,
                PortNo = apiUrl.IsDefaultPort ? null : apiUrl.Port.ToString(),
                ReturnUri = "app.rentco.example",
                GetToken = GetToken,
            };
            // Registering the instance means every resolve of APISettings returns this same
            // object.
            Container.RegisterInstance(config);

            RegisterServices();
            RegisterViews();
        }

        /// <summary>
        /// The API-level services are created fresh on each resolve, while the display service and
        /// the UI payment gateway service are shared singletons.
        /// </summary>
        void RegisterServices()
        {
            Container.RegisterSingleton<IDisplayService, DisplayService>();
            //API Services
            Container.RegisterType<IUserService, UserService>();
            Container.RegisterType<IContractService, ContractService>();
            Container.RegisterType<IBankAccountService, BankAccountService>();
            Container.RegisterType<IPaymentGatewayService, PaymentGatewayService>();

            //UI
            Container.RegisterSingleton<IUIPaymentGatewayService, UIPaymentGatewayService>();
            Container.RegisterType<IUIUserService, UIUserService>();
            Container.RegisterType<IUIContractService, UIContractService>();
            Container.RegisterType<IUIBankService, UIBankService>();
        }

        /// <summary>
        /// Lists the pages that should be presented modally.
        /// </summary>
        void RegisterViews()
        {
            ModalPages = new List<Type> {
                typeof(LinkLeasePage),
                typeof(PaymentPlanPage),
                typeof(PanicFlowPage),
            };
        }

        private void OnInteractiveSignIn(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Per the code comment: 0 means no action; 2 is a soft prompt where "Continue" returns
        /// true and leaves WhitePage showing; 3 forces a store visit; other positive codes show the
        /// server's message. Every path after a prompt that is not continued ends on LoginPage. A
        /// failed or null response shows an error whose message may be null, and the method returns
        /// false.
        /// </summary>
        async Task<bool> HandleAppUpdate()
        {
            var result = false;
            var service = Container.Resolve<IUserService>();
            var displayService = Container.Resolve<IDisplayService>();
            var request = new GetAppUpdateDetailsRequest()
            {
                AppType = Device.RuntimePlatform,
                AppVersion = AppInfo.VersionString
            };
            var info = await service.GetAppUpdateDetailsAsync(request);
            if (info != null && info.IsSuccess)
            {
                /*
                 * code :  0:success,
                            2:please upgrade before {date} - dismiss and update,
                            3:you must upgrade - hard update,
                            > 3:error
                 */
                if (info.Code > 0)
                {
                    var msg = "";
                    var upgradeText = Device.RuntimePlatform == Device.Android ? "Go to Google Play" : "Go to Apple Store";
                    Application.Current.MainPage = Container.Resolve<WhitePage>();
                    if (info.Code == 2)
                    {
                        var today = DateTime.Today;
                        // A missing deadline, or one already passed, gets the undated prompt. On
                        // the deadline day itself, today is not greater than it, so the dated
                        // message is still shown.
                        if (info.Date == null || today > (DateTime)info.Date)
                        {
                            if (await displayService.DisplayAlert("Circa",
                                "We made some improvements! Please update your app to ensure the best experience", "Continue", upgradeText))
                            {
                                return true;
                            }
                            await SendToAppStores();
                        }
                        else
                        {
                            msg = string.Format("We made some improvements! Update your app before {0} for the best experience", info.Date.Value.ToShortDateString());
                            if (await displayService.DisplayAlert("Circa", msg, "Continue", upgradeText))
                            {
                                return true;
                            }
                            await SendToAppStores();
                        }
                    }
                    else if (info.Code == 3)
                    {
                        // The single-button alert finishes only when dismissed, and the store
                        // visit follows no matter what.
                        await displayService.DisplayAlert("Circa",
                                    "We made some big changes! You must update your app before signing in", upgradeText);
                        await SendToAppStores();
                    }
                    else
                    {
                        await displayService.ShowAlert(info.Message);
                    }
                    // Setting LoginPage here is what makes OnSingInCompleted stop after the check.
                    Application.Current.MainPage = Container.Resolve<LoginPage>();
                }
            }
            else
            {
                await displayService.ShowError(info?.Message);
            }
            return result;
        }

        /// <summary>
        /// Only on Android does it open the store listing in an external browser and then quit the
        /// app; on other platforms it does nothing.
        /// </summary>
        async Task SendToAppStores()
        {
            var link = string.Empty;
            var countyCode = RegionInfo.CurrentRegion.Name.ToLower();
            if (Device.RuntimePlatform == Device.Android)
            {
                link = "https://play.google.com/store/apps/details?id=com.telriza.renter";
            }
            if (Device.RuntimePlatform == Device.Android)
            {
                await Browser.OpenAsync(link, BrowserLaunchMode.External);
                DependencyService.Get<IPlatformService>().Quit();
            }
            
        }

        /// <summary>
        /// Resolves the singleton authentication service, keeps it in AuthenticaitonService, and
        /// stores the token as the user context.
        /// </summary>
        public void SetUserContext(string token)
        {
            AuthenticaitonService = Container.Resolve<IAuthenticaitonService>();
            AuthenticaitonService.SetUserContext(token);
        }

        /// <summary>
        /// Used by APISettings to supply the id token. If the token has expired, the sign-in page
        /// is scheduled but the expired token is still returned. The user context must not be null
        /// here, because its fields are read without a check.
        /// </summary>
        async Task<string> GetToken()
        {
            AuthenticaitonService = Container.Resolve<IAuthenticaitonService>();
            var userContext = AuthenticaitonService.GetUserContext();
            if (DateTime.Now >= userContext.TokenExpiresOn)
            {
                logger.Info("Id Token is expired");
                NavigateToSignInPage();
                logger.Debug("Azure AD User Context:{0}", userContext.ToString());
            }
            return userContext.IdToken;
        }

       
    }
}

/*
 * Builds the settings screen's menu and routes each tapped entry to a handler that resolves a page
 * from the Unity container and pushes it onto the navigation stack. The constructor fills an array
 * of MenuData entries, each pairing a localized label and icon with an action, and assigning Items
 * triggers OnItemsChanged, which sizes the menu container to fit the rows. ItemTapped reads the
 * tapped entry and runs its action. Several handlers first await the target view model's
 * InitializeAsync and navigate only when it returns true. Sign-out clears local state before
 * handing control to the sign-in page, and showing or leaving the page switches the status bar
 * color.
 */
using TelriZa.Authentication;
using System;
using System.Linq;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.Services;
using TelriZa.Library.Common;
using TelriZa.Views.Common;
using System.Collections.ObjectModel;
using TelriZa.Common;
using TelriZa.Views.AccountSetup;
using TelriZa.Views.Settings;
using TelriZa.Views.Converters;
using TelriZa.ViewModels;
using TelriZa.Resources;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public APISettings apiSettings;
        private readonly IAuthenticaitonService authenticaitonService;

        /// <summary>
        /// Bindable, two-way and null by default; every assignment runs OnItemsChanged, which
        /// resizes the menu container.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(
                "Items",
                typeof(MenuData[]),
                typeof(SettingsPage),
                default(MenuData[]),
                BindingMode.TwoWay,
                propertyChanged: OnItemsChanged);

        /// <summary>
        /// Unity fills these injected properties after the constructor returns, so they are still
        /// null inside it; the constructor does not use them.
        /// </summary>
        [Unity.Dependency]
        public IUIContractService UIContractService { get; set; }
        [Unity.Dependency]
        public IDisplayService DisplayService { get; set; }
        [Unity.Dependency]
        public LocalStorageService LocalStore { get; set; }

        [Unity.InjectionConstructor]
        public SettingsPage(ProfilePage profilePage, PasswordResetPage passwordResetPage, IAuthenticaitonService authenticaitonService, APISettings apiSettings)
        {
            // InitializeComponent has to run first: assigning Items below fires OnItemsChanged,
            // which reads the XAML-created MenuDataContainer.
            InitializeComponent();
            this.authenticaitonService = authenticaitonService;
            ProfilePage = profilePage;
            PasswordResetPage = passwordResetPage;
            this.apiSettings = apiSettings;

            // Only the change-password entry sets IsLastRow, and only the first two entries carry
            // a Page; every entry has a MenuAction.
            ObservableCollection<MenuData> allMenus =
                new ObservableCollection<MenuData>
                {
                    new MenuData { Name = StringResources.PROFILE, IconSource = "profile.png", Page = ProfilePage, MenuAction = ShowProfile },
                    new MenuData { Name = StringResources.CHANGE_PASSWORD, IconSource = "change_password.png", Page = PasswordResetPage , IsLastRow = true, MenuAction = ResetPassword },
                    new MenuData { Name = StringResources.PAYMENT_METHODS, IconSource = "payment_methods.png", MenuAction = ShowPaymentMethods },
                    new MenuData { Name = StringResources.LEASES, IconSource = "lease_details.png", MenuAction = ShowLeaseDetails },
                    new MenuData { Name = StringResources.NOTIFICATIONS, IconSource = "settings_notifications.png", MenuAction = ShowNotifications },
                    new MenuData { Name = StringResources.CONTACT_TELRIZA, IconSource = "contact.png", MenuAction = ShowContactTelriZa },
                    new MenuData { Name = StringResources.CONTACT_MANAGER, IconSource = "contact.png", MenuAction = ShowContactPropertyManager },
                    new MenuData { Name = StringResources.HELP, IconSource = "faqs.png", MenuAction = ShowFAQ },
                    new MenuData { Name = StringResources.LEGAL, IconSource = "legal.png", MenuAction = ShowTermsAndConditions },
                    new MenuData { Name = StringResources.LICENSE_AGMT, IconSource = "legal.png", MenuAction = ShowLicense },
                    new MenuData { Name = StringResources.PRIVACY_STATEMENT, IconSource = "legal.png", MenuAction = ShowPrivacyPolicy }
                };

            // Assigning the array goes through the bindable property, so the container height is
            // set here as well.
            Items = allMenus.ToArray();
        }

        public MenuData[] Items
        {
            get { return (MenuData[])GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public ProfilePage ProfilePage { get; set; }

        public PasswordResetPage PasswordResetPage { get; set; }

        /// <summary>
        /// Resizes the menu container to one tile height per entry; for example, the 11 entries
        /// built in the constructor give 11 × SETTINGS_TILE_HEIGHT. A null, non-array or empty
        /// value leaves the height unchanged.
        /// </summary>
        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = (SettingsPage)bindable;

            if (newValue != null && newValue is MenuData[])
            {
                MenuData[] menus = (MenuData[])newValue;

                if (menus != null && menus.Length > 0)
                {
                    page.MenuDataContainer.HeightRequest = menus.Length * ViewMeasurements.SETTINGS_TILE_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Expects the tap gesture's parameter to be the tapped MenuData; entries without a
        /// MenuAction are ignored.
        /// </summary>
        void ItemTapped(object sender, EventArgs e)
        {
            MenuData data = (MenuData)((TappedEventArgs)e).Parameter;
            if (data.MenuAction != null)
            {
                data.MenuAction();
            }
        }

        /// <summary>
        /// Removes the stored user context, records RegisterCompleted as "true", clears the
        /// Mediator's user, and navigates to sign-in only after the authentication service's
        /// sign-out has completed.
        /// </summary>
        private async void SignOut(object sender, EventArgs e)
        {
            LocalStore.RemoveStoreItem("userContext");
            await LocalStore.SetStoreItem("RegisterCompleted", "true");
            Mediator.Instance.User = null;
            await authenticaitonService.SignOut();
            Startup.Instance.NavigateToSignInPage();
        }

        private async void DeleteAccount(object sender, EventArgs e)
        {
            // Hands the delete request to the Mediator as a snack bar keyed "deleteAccount"; no
            // page is pushed from here.
            await Mediator.Instance.ShowSnackBarPage("deleteAccount");
        }

        /// <summary>
        /// Opens the password setup page in reset mode, with a progress indicator shown from the
        /// start until the push completes.
        /// </summary>
        private async void ResetPassword()
        {
            DisplayService.ShowProgress("");

            PasswordSetupPage page = Startup.Instance.Container.Resolve<PasswordSetupPage>();
            NavigationPage.SetHasNavigationBar(page, false);

            // Initialize runs only when the binding context is a ViewModelBase; otherwise the page
            // is pushed without the "resetPassword" setup.
            ViewModelBase pageModel = page.BindingContext as ViewModelBase;
            if(pageModel != null)
            {
                pageModel.Initialize("resetPassword");
            }
            await Navigation.PushAsync(page);

            DisplayService.HideProgress();
        }

        private void EditProfile()
        {
            authenticaitonService.EditProfile().ContinueWith((task) =>
            {
                UserContext userContext = task.Result;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (userContext != null)
                    {
                        var isLoggedOn = userContext.IsLoggedOn;
                    }
                });
            });
        }

        /// <summary>
        /// The page is stored on the Mediator before InitializeAsync runs, so it stays set there
        /// even when navigation is declined.
        /// </summary>
        private async void ShowLeaseDetails()
        {
            var leaseHistoryPage = Startup.Instance.Container.Resolve<LeaseHistoryPage>();
            TelriZa.Views.Common.Mediator.Instance.LeaseHistoryPage = leaseHistoryPage;
            // InitializeAsync decides whether the page is shown; a false result keeps the user on
            // this page.
            bool canGoToPage = await (leaseHistoryPage.BindingContext as ViewModelBase).InitializeAsync();

            if (canGoToPage)
            {
                NavigationPage.SetHasNavigationBar(leaseHistoryPage, false);
                await Navigation.PushAsync(leaseHistoryPage);
            }
        }

        /// <summary>
        /// Wraps the view model initialization and push in a progress indicator, hidden whether or
        /// not navigation happens.
        /// </summary>
        private async void ShowPaymentMethods()
        {
            DisplayService.ShowProgress(null);

            PaymentMethodsPage paymentMethodsPage = Startup.Instance.Container.Resolve<PaymentMethodsPage>();

            bool canGoToPage = await(paymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();

            if (canGoToPage)
            {
                NavigationPage.SetHasNavigationBar(paymentMethodsPage, false);
                await Navigation.PushAsync(paymentMethodsPage);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// The contact, legal, license, privacy and help handlers push their page straight away,
        /// with no view model initialization or progress indicator.
        /// </summary>
        private async void ShowContactPropertyManager()
        {
            PropertyManagerContactPage propertyManagerPage = Startup.Instance.Container.Resolve<PropertyManagerContactPage>();
            NavigationPage.SetHasNavigationBar(propertyManagerPage, false);
            await Navigation.PushAsync(propertyManagerPage);
        }

        private async void ShowContactTelriZa()
        {
            TelriZaContactPage telriZaContactPage = Startup.Instance.Container.Resolve<TelriZaContactPage>();
            NavigationPage.SetHasNavigationBar(telriZaContactPage, false);
            await Navigation.PushAsync(telriZaContactPage);
        }

        private async void ShowTermsAndConditions()
        {
            TermsAndConditionsPage termsAndConditionsPage = Startup.Instance.Container.Resolve<TermsAndConditionsPage>();
            NavigationPage.SetHasNavigationBar(termsAndConditionsPage, false);
            await Navigation.PushAsync(termsAndConditionsPage);
        }

        private async void ShowLicense()
        {
            LicenseAgreementPage licenseAgreementPage = Startup.Instance.Container.Resolve<LicenseAgreementPage>();
            NavigationPage.SetHasNavigationBar(licenseAgreementPage, false);
            await Navigation.PushAsync(licenseAgreementPage);
        }

        private async void ShowPrivacyPolicy()
        {
            PrivacyPolicyPage privacyPolicyPage = Startup.Instance.Container.Resolve<PrivacyPolicyPage>();
            NavigationPage.SetHasNavigationBar(privacyPolicyPage, false);
            await Navigation.PushAsync(privacyPolicyPage);
        }

        private async void ShowFAQ()
        {
            FAQPage fAQPage = Startup.Instance.Container.Resolve<FAQPage>();
            NavigationPage.SetHasNavigationBar(fAQPage, false);
            await Navigation.PushAsync(fAQPage);
        }

        /// <summary>
        /// Same guarded flow as payment methods: show progress, await InitializeAsync, push only on
        /// true, then hide progress.
        /// </summary>
        private async void ShowNotifications()
        {
            DisplayService.ShowProgress(null);

            NotificationSettingsPage notificationSettingsPage = Startup.Instance.Container.Resolve<NotificationSettingsPage>();
            bool canGoToPage = await (notificationSettingsPage.BindingContext as ViewModelBase).InitializeAsync();

            if (canGoToPage)
            {
                NavigationPage.SetHasNavigationBar(notificationSettingsPage, false);
                await Navigation.PushAsync(notificationSettingsPage);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Resolves a ProfilePage from the container on each tap instead of reading the ProfilePage
        /// property set by the constructor.
        /// </summary>
        private async void ShowProfile()
        {
            TelriZa.Views.Settings.ProfilePage profilePage = Startup.Instance.Container.Resolve<TelriZa.Views.Settings.ProfilePage>();

            bool canGoToPage = await (profilePage.BindingContext as ViewModelBase).InitializeAsync();

            if (canGoToPage)
            {
                NavigationPage.SetHasNavigationBar(profilePage, false);
                await Navigation.PushAsync(profilePage);
            }
        }

        /// <summary>
        /// While this page is visible the status bar takes the "Midnight" color; the
        /// ResourceDictionary indexer throws if that key is not in the application resources.
        /// </summary>
        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.Color color = (Xamarin.Forms.Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            base.OnAppearing();
        }

        /// <summary>
        /// Restores the "Linen" status bar color when leaving, so pages pushed from the menu start
        /// with that color until they set their own.
        /// </summary>
        protected override void OnDisappearing()
        {
            Xamarin.Forms.Color color = (Xamarin.Forms.Color)Application.Current.Resources["Linen"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            NavigationPage.SetHasNavigationBar(this, false);
            base.OnDisappearing();
        }
    }
}

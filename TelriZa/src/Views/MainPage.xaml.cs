/*
 * Builds and drives a four-tab shell (home, setup payment, lease history, settings), with each tab
 * wrapped in a NavigationPage. The constructor resolves the three fixed tab pages and the settings
 * page from the Unity container and hooks the tab-change handler. InitializeHomePage must then be
 * awaited: it picks the home tab's root page from the resident dashboard, adds all four tabs and
 * selects home. Until then the NavigationPage fields are null, and both the handler and UpdateIcon
 * use them. Each tab switch publishes the active NavigationPage to the shared Mediator, updates
 * the tab icons and status bar color, and refreshes some tabs.
 */
using TelriZa.Services;
using TelriZa.ViewModels;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;
namespace TelriZa.Views
{
    [DesignTimeVisible(false)]
    public partial class MainPage : EPTabbedPage
    {
        /// <summary>
        /// Set only on the branches that fall back to a plain HomePage, so it can stay null when a
        /// dashboard or no-leases page is chosen.
        /// </summary>
        private HomePage homePage;
        private NotificationsPage notificationsPage;
        private PaymentHistoryPage paymentHistoryPage;
        private LeaseHistoryPage leaseHistoryPage;
        private SettingsPage settingsPage;

        /// <summary>
        /// Root of the home tab, chosen at runtime; the back-button handler compares CurrentPage
        /// against this instance to decide between exiting and returning home.
        /// </summary>
        NavigationPage navHomePage;
        NavigationPage navPageNotif;
        NavigationPage navPageLeaseHist;
        NavigationPage navPageSettings;

        private Color darkPageBackground;

        private Color lightPageBackground;
        private Task<bool> notifInitTask;
        private Task<bool> historyInitTask;

        /// <summary>
        /// Unity builds the page through this constructor and fills the [Dependency] properties
        /// afterwards, so those services cannot be used inside it.
        /// </summary>
        [InjectionConstructor]
        public MainPage()
        {
            InitializeComponent();
            // On Android the tabs sit at the bottom and swipe paging is off, so a tab changes only
            // through a tap or a CurrentPage assignment.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom).SetIsSmoothScrollEnabled(false).SetIsSwipePagingEnabled(false);

            darkPageBackground = (Color)Application.Current.Resources["Rhino"];
            lightPageBackground = (Color)Application.Current.Resources["Midnight"];

            // Both tab colors are the same, so the selected tab is marked only by the icon swap in
            // UpdateIcon.
            SelectedTabColor = lightPageBackground;
            UnselectedTabColor = lightPageBackground;

            // These pages are resolved once and reused for the life of the shell; only the home
            // tab's page depends on dashboard data.
            notificationsPage = Startup.Instance.Container.Resolve<NotificationsPage>();
            leaseHistoryPage = Startup.Instance.Container.Resolve<LeaseHistoryPage>();
            paymentHistoryPage = Startup.Instance.Container.Resolve<PaymentHistoryPage>();
            settingsPage = Startup.Instance.Container.Resolve<SettingsPage>();
            this.CurrentPageChanged += OnCurrentPageChanged;
        }

        [Dependency]
        public IUIContractService UIContractService { get; set; }

        [Dependency]
        public IUIUserService UIUserService { get; set; }

        [Dependency]
        public DisplayService DisplayService { get; set; }

        [Dependency]
        public LocalStorageService LocalStore { get; set; }

        public async Task InitializeHomePage(bool preloadHomePage)
        {
            var apiResponse = await UIUserService.GetDashboardForResidentAsync(Views.Common.Mediator.Instance.User.Id);
            // Goes on if the call either reports success or still returns data.
            if (apiResponse.IsSuccess || apiResponse.Data != null)
            {
                var dashboard = apiResponse.Data;
                // A lease list counts only when it is non-null and non-empty. For example,
                // CurrentLeases of length 0 and FailedLeases null make both halves false, so the
                // past-leases branch is tried next.
                if (((dashboard?.CurrentLeases?.Length != 0) && (dashboard?.CurrentLeases != null)) || ((dashboard?.FailedLeases?.Length != 0) && (dashboard?.FailedLeases != null)))
                {
                    var dashboardPage = Startup.Instance.Container.Resolve<DashboardPage>();
                    // The dashboard view model is initialized with the fetched data before the
                    // page is wrapped and shown.
                    await ((dashboardPage.BindingContext as ViewModelBase)).InitializeAsync(apiResponse.Data);
                    navHomePage = new NavigationPage(dashboardPage);
                }
                else if ((dashboard?.PastLeases != null) && (dashboard?.PastLeases.Length != 0))
                {
                    var nolease = Startup.Instance.Container.Resolve<NoLeasesPage>();
                    navHomePage = new NavigationPage(nolease);
                }
                else
                {
                    homePage = Startup.Instance.Container.Resolve<HomePage>();
                    // A lease linked earlier without a plan: Set Up Payment goes on with it.
                    if ((dashboard?.PendingLeases != null) && (dashboard.PendingLeases.Length != 0))
                    {
                        // Only the first pending lease is fetched, and its Data is passed on
                        // without a success check.
                        var lease = await UIContractService.GetUserContractAsync(dashboard.PendingLeases[0].LeaseId, Views.Common.Mediator.Instance.User.Id);
                        (homePage.BindingContext as HomePageViewModel).LoadLeaseDetails(lease.Data);
                    }
                    navHomePage = new NavigationPage(homePage);
                }
            }
            else
            {
                // On failure the error is shown, but a plain HomePage is still used so the tabs
                // below can be built.
                await DisplayService.ShowError(apiResponse.Message);
                homePage = Startup.Instance.Container.Resolve<HomePage>();
                navHomePage = new NavigationPage(homePage);
            }

            // Every icon starts in its unselected form; UpdateIcon swaps in the selected one on
            // each tab change.
            navHomePage.IconImageSource = "unselect_home.png";
            // All four NavigationPage fields are assigned before any child is added, because
            // adding children can change the current page and fire the handler, which touches
            // every field.
            navPageNotif = new NavigationPage(notificationsPage);
            navPageNotif.IconImageSource = "unselect_setup_payment.png";
            navPageLeaseHist = new NavigationPage(leaseHistoryPage);
            navPageLeaseHist.IconImageSource = "unselect_history.png";
            navPageSettings = new NavigationPage(settingsPage);

            // Lets other code reach the settings tab's container and navigation stack through the
            // Mediator.
            Views.Common.Mediator.Instance.SettingsPageNavigationPage = navPageSettings;
            Views.Common.Mediator.Instance.SettingsPageNavigation = settingsPage.Navigation;
            navPageSettings.IconImageSource = "unselect_setting.png";

            // This add order fixes the indices 0 to 3 that UpdateIcon's switch relies on.
            Children.Add(navHomePage);
            Children.Add(navPageNotif);
            Children.Add(navPageLeaseHist);
            Children.Add(navPageSettings);


            CurrentPage = navHomePage;
            Views.Common.Mediator.Instance.NavigationPage = navHomePage;
            

            // Uses the same status bar call as the home-tab case in OnCurrentPageChanged.
            Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(lightPageBackground);
        }
        /// <summary>
        /// Always returns true, so the platform's default back handling never runs. On a non-home
        /// tab, back jumps to the home tab instead of popping that tab's stack.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.CurrentPage == navHomePage)
            {
                // The exit prompt must be awaited, but this override is synchronous, so the prompt
                // is queued on the main thread and the method returns at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await DisplayService.DisplayAlert("Tenantly", "Are you sure you want to exit?", "Yes", "No"))
                    {
                        // A "Yes" quits only on Android; on other platforms the answer has no
                        // effect.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            Xamarin.Forms.DependencyService.Get<IPlatformService>().Quit();
                        }
                    }
                });
            }
            else
            {
                CurrentPage = navHomePage;
            }
            return true;
        }
        /// <summary>
        /// Handles every tab switch, including the one set in InitializeHomePage. Icons and the
        /// Mediator's active NavigationPage are updated first, then tab-specific work runs.
        /// </summary>
        private async void OnCurrentPageChanged(object sender, EventArgs e)
        {
            UpdateIcon();

            Views.Common.Mediator.Instance.NavigationPage = this.CurrentPage as NavigationPage;
            
            // Sets a default color that each branch below then replaces.
            Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(lightPageBackground);
            if (CurrentPage == navPageLeaseHist)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(darkPageBackground);
                // Lease history is re-initialized with true on every visit, not just the first.
                await ((leaseHistoryPage.BindingContext as ViewModelBase).InitializeAsync(true));
            }
            else if (CurrentPage == navPageNotif)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(darkPageBackground);

                // The progress indicator brackets the notifications refresh and is hidden only
                // after it completes.
                DisplayService.ShowProgress();
                await ((notificationsPage.BindingContext as ViewModelBase).InitializeAsync());
                DisplayService.HideProgress();
            }
            else if (CurrentPage == navPageSettings)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(darkPageBackground);
                // Returns the settings tab to its root page each time it is selected.
                await navPageSettings.Navigation.PopToRootAsync();
            }
            else
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(lightPageBackground);
            }
            
        }

        /// <summary>
        /// Resets all four icons, then marks the selected one by its index in Children. For
        /// example, the lease-history tab is at index 2, so it gets select_history.png. A page not
        /// in Children gives index -1, which hits the default case and leaves every icon
        /// unselected.
        /// </summary>
        private void UpdateIcon()
        {
            navHomePage.IconImageSource = "unselect_home.png";
            navPageNotif.IconImageSource = "unselect_setup_payment.png";
            navPageLeaseHist.IconImageSource = "unselect_history.png";
            navPageSettings.IconImageSource = "unselect_setting.png";
            switch (this.Children.IndexOf(CurrentPage))
            {
                case 0:
                    navHomePage.IconImageSource = "select_home.png";
                    break;
                case 1:
                    navPageNotif.IconImageSource = "select_setup_payment.png";
                    break;
                case 2:
                    navPageLeaseHist.IconImageSource = "select_history.png";
                    break;
                case 3:
                    navPageSettings.IconImageSource = "select_setting.png";
                    break;
                default:
                    break;
            }
        }
    }
}

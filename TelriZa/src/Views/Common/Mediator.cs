/*
 * Keeps one shared navigation hub that opens pages and holds references to navigation stacks, key
 * pages, the current user and UI services. The instance is created by the Unity container, which
 * also fills the properties marked as dependencies. Callers must assign the navigation and page
 * properties before the methods that use them run. Each Show method resolves a fresh page from the
 * container, in some cases waits for its view model to initialize, hides the navigation bar and
 * pushes the page.
 */
using System;
using System.Threading.Tasks;
using TelriZa.Services;
using TelriZa.ViewModels;
using Unity;
using Xamarin.Forms;
using DependencyAttribute = Unity.DependencyAttribute;

namespace TelriZa.Views.Common
{
    public class Mediator
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first access.
        /// </summary>
        static Mediator instance;
        public static Mediator Instance
        {
            get
            {
                if (instance == null)
                {
                    // Resolving through the container, rather than calling new, lets Unity inject
                    // BankService, ContractService and DisplayService.
                    instance = Startup.Instance.Container.Resolve<Mediator>();
                }
                return instance;
            }
        }

        public Mediator()
        {

        }

        public NavigationPage RootNaivgationPage { get; set; }

        public INavigation RootNavigation { get; set; }

        public NavigationPage SettingsPageNavigationPage { get; set; }

        public INavigation SettingsPageNavigation { get; set; }


        public Xamarin.Forms.NavigationPage NavigationPage { get; set; }

        public LinkLeasePage LinkLeasePage { get; set; }

        public AddPaymentMethodPage AddPaymentMethodPage { get; set; }
        public DashboardPage DashboardPage { get; set; }
        public LeaseHistoryPage PaymentHistoryPage { get; set; }
        public LeaseHistoryPage LeaseHistoryPage { get; set; }
        public PaymentMethodsPage PaymentMethodsPage { get; set; }
        public TelriZa.Models.User User { get; set; }
        public bool IsNewUser { get; set; }
        [Dependency]
        public IUIBankService BankService { get; set; }
        [Dependency]
        public IUIContractService ContractService { get; set; }
        [Dependency]
        public IDisplayService DisplayService { get; set; }

        /// <summary>
        /// Pushes onto RootNavigation; the navigation argument is not read.
        /// </summary>
        public async Task ShowLinkLeasePage(INavigation navigation)
        {
            LinkLeasePage page = Startup.Instance.Container.Resolve<LinkLeasePage>();
            NavigationPage.SetHasNavigationBar(page, false);
            await RootNavigation.PushAsync(page);
        }
        public async Task ShowLeaseHistoryPage(INavigation navigation)
        {
            LeaseHistoryPage page = Startup.Instance.Container.Resolve<LeaseHistoryPage>();
            // The page is pushed only when its view model reports a successful initialization;
            // when it reports false, nothing is shown.
            if (await (page.BindingContext as ViewModelBase).InitializeAsync())
            {
                NavigationPage.SetHasNavigationBar(page, false);
                await navigation.PushAsync(page);
            }
        }
        public async Task ShowPaymentPlanPage(INavigation navigation, PaymentPlanPageMode paymentPlanPageMode, long id, TelriZa.Models.PaymentDetails paymentDetails = null, TelriZa.Models.LeaseInformation leaseInformation = null)
        {
            PaymentPlanPage page = Startup.Instance.Container.Resolve<PaymentPlanPage>();
            // The mode, id and optional details are passed to the view model's initialization; the
            // page is pushed onto RootNavigation only when that call returns true.
            if (await (page.BindingContext as ViewModelBase).InitializeAsync(paymentPlanPageMode, id, paymentDetails, leaseInformation))
            {
                NavigationPage.SetHasNavigationBar(page, false);
                await RootNavigation.PushAsync(page);
            }
        }
        public async Task ShowPropertyManagerContactPage()
        {
            PropertyManagerContactPage page = Startup.Instance.Container.Resolve<PropertyManagerContactPage>();
            NavigationPage.SetHasNavigationBar(page, false);
            await RootNavigation.PushAsync(page);
        }

        public async Task ShowSnackBarPage(object e)
        {
            SnackBar snackBar = Startup.Instance.Container.Resolve<SnackBar>();
            // The argument's ToString text becomes the snack bar message.
            snackBar.InitializeSnack(e.ToString());
            NavigationPage.SetHasNavigationBar(snackBar, true);
            // Shown as a modal with no animation, above the root stack.
            await RootNavigation.PushModalAsync(snackBar,false);
        }

        public async Task UpdatePaymentMethod()
        {
            // Reloads the dashboard and then the payment methods list, one after the other, so
            // both show the changed payment method.
            await (DashboardPage.BindingContext as ViewModelBase).InitializeAsync();
            await (PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
        }

        public Page GetCurrentMainPage()
        {
            // Unwraps the root MainPage, then the NavigationPage it currently shows, and returns
            // that stack's root page, not the page on top of the stack.
            return (((Instance.RootNaivgationPage.RootPage as MainPage).CurrentPage as NavigationPage).RootPage);
        }
    }
}

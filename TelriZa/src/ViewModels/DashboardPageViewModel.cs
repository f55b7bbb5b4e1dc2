/*
 * Drives the resident dashboard for one selected lease. InitializeAsync loads the lease list,
 * either fetched for the signed-in user or taken from a dashboard DTO, and selects the first
 * lease. Selecting a lease builds the payment-plan summary, resets the upcoming-payments list to
 * its collapsed size and loads failed payments. Three commands cycle the list between 2 items, up
 * to 6 items and all items, and set a matching row height and footer mode. The other commands
 * resolve a page from the Unity container, initialize its view model with data from the current
 * lease and push it. A page is pushed only when that initialization reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using TelriZa.Views.Settings;
using NLog;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class DashboardPageViewModel : ViewModelBase
    {
        #region Fiels
        /// <summary>
        /// The full lease list from the dashboard. CurrentContract is one of its entries.
        /// </summary>
        private LeaseCollectionDetails contracts;
        private LeaseInformation currentContract;
        private PaymentPlan paymentPlan;
        private IEnumerable<UpcomingPayment> upcomingPayments;
        private IEnumerable<FailedPayment> failedPayments;
        private FooterMode footerMode;
        /// <summary>
        /// A derived value: the number of displayed upcoming payments plus one, times
        /// ViewMeasurements.INFO_ROW_HEIGHT.
        /// </summary>
        private double upcomingPaymentsHeight;
        private HomePageViewModel homePageViewModel;
        private bool hasDashboardDetails;
        #endregion

        #region Constructor
        public DashboardPageViewModel()
        {
            FooterMode = FooterMode.SeeMore;

            SeeMoreCommand = new Command(ExecuteSeeMoreCommand);
            SeeAllCommand = new Command(ExecuteSeeAllCommand);
            HideCommand = new Command(ExecuteHideCommand);
            ItemTappedCommand = new Command(ExecuteItemTappedCommand);
            AdjustPlanCommand = new Command(ExecuteAdjustPlanCommand);
            RescheduleCommand = new Command(ExecuteRescheduleCommand);
            DisplayInvoice = new Command(ExecuteDisplayInvoice);
            PanicCommand = new Command(ExecutePanicCommand);
            FailedPaymentCommand = new Command(ExecuteFailedPaymentCommand);
            ContactMgrCommand = new Command(ExecuteContactMgrCommand);
            SetupPaymentCommand = new Command(ExecuteSetupPaymentCommand);
            CalendarPreviewCommand = new Command(ExecuteCalendarPreviewCommand);
            LinkLeaseIcon = "complete.png";
            SetupPaymentIcon = "right_chevron.png";
        }
        #endregion

        #region Public properties
        public LeaseCollectionDetails Contracts
        {
            get { return contracts; }
            set
            {
                SetProperty(ref contracts, value);
            }
        }
        
        public LeaseInformation CurrentContract
        {
            get{ return currentContract; }
            set
            {
                SetProperty(ref currentContract, value); 
                // Summary data is rebuilt only for a non-null lease. Assigning null clears the
                // selection but leaves PaymentPlan and the lists as they were.
                if(currentContract != null)
                    OnCurrentContractChagned();
            }
        }

        public PaymentPlan PaymentPlan
        {
            get { return paymentPlan; }
            set { SetProperty(ref paymentPlan, value); }
        }

        public IEnumerable<UpcomingPayment> UpcomingPayments
        {
            get { return upcomingPayments; }
            set
            {
                SetProperty(ref upcomingPayments, value); 
            }
        }

        public IEnumerable<FailedPayment> FailedPayments
        {
            get { return failedPayments; }
            set
            {
                SetProperty(ref failedPayments, value);
            }
        }

        public FooterMode FooterMode
        {
            get { return footerMode; }
            set
            {
                SetProperty(ref footerMode, value);
            }
        }

        public double UpcomingPaymentsHeight
        {
            get { return upcomingPaymentsHeight; }
            set
            {
                SetProperty(ref upcomingPaymentsHeight, value);
            }
        }

        public HomePageViewModel HomePageViewModel
        {
            get { return homePageViewModel; }
            set
            {
                SetProperty(ref homePageViewModel, value);
            }
        }

        public bool HasDashboardDetails
        {
            get { return hasDashboardDetails; }
            set { SetProperty(ref hasDashboardDetails, value); }
        }
        public string LinkLeaseIcon { get; set; }
        public string SetupPaymentIcon { get; set; }
        public ICommand SetupPaymentCommand { get; set; }
        public ICommand SeeMoreCommand { get; set; }
        public ICommand SeeAllCommand { get; set; }
        public ICommand HideCommand { get; set; }
        public ICommand ItemTappedCommand { get; set; }
        public ICommand AdjustPlanCommand { get; set; }
        public ICommand RescheduleCommand { get; set; }
        public ICommand DisplayInvoice { get; set; }
        public ICommand PanicCommand { get; set; }
        public ICommand FailedPaymentCommand { get; set; }
        public ICommand ContactMgrCommand { get; set; }
        public ICommand CalendarPreviewCommand { get; set; }
        #endregion

        #region Overrides
        public async override Task<bool> InitializeAsync(params object[] parameters)
        {
            var result = true;
            var contracts = new LeaseCollectionDetails();
            // With no parameters the dashboard is fetched for the user held by Mediator. Otherwise
            // the first parameter must be a ResidentDashboardDTO.
            if (parameters.Count() == 0)
            {
                var response = await UserService.GetDashboardForResidentAsync(Mediator.Instance.User.Id);
                contracts = response != null ? response.Data.GetLeaseDetails() : null;
            }
            else
            {
                contracts = (parameters[0] as ResidentDashboardDTO).GetLeaseDetails();
            }

            if (contracts != null)
            {
                Contracts = contracts;
                // Always starts on the first lease. Assigning CurrentContract triggers
                // OnCurrentContractChagned.
                CurrentContract = Contracts[0];
            }
            else
            {
                // A false return tells the caller that no lease data was obtained. Contracts and
                // CurrentContract keep their previous values.
                result = false;
            }

            return result;
        }
        #endregion

        #region Private methods
        private void OnCurrentContractChagned()
        {
            // Only leases in Current or Failed status get a payment plan and payment lists. For
            // any other status the previous PaymentPlan and lists are left untouched.
            HasDashboardDetails = CurrentContract.LeaseStatus == LeaseStatus.Current || CurrentContract.LeaseStatus == LeaseStatus.Failed;
            if (HasDashboardDetails)
            {
                PaymentPlan = new PaymentPlan();
                PaymentPlan.Title = CurrentContract.Plan;

                // The payment method is chosen in a fixed order: a nonzero BankAccountId wins even
                // if CardId is also set. CardId is checked next. CheckFree Pay is used when both
                // are zero.
                if (currentContract.BankAccountId != 0) // is Ach
                {
                    PaymentPlan.PaymentMethodIcon = "sqbank_account.png";
                    PaymentPlan.PaymentMethod = currentContract.BankAccountName;
                    PaymentPlan.IsCheckFreePay = false;
                }
                else if (currentContract.CardId != 0) // is Card
                {
                    PaymentPlan.PaymentMethodIcon = "sqcard.png";
                    PaymentPlan.PaymentMethod = currentContract.CardName;
                    PaymentPlan.IsCheckFreePay = false;
                }
                else // is CheckFree Pay
                {
                    PaymentPlan.PaymentMethodIcon = "sqcheckfree_pay.png";
                    PaymentPlan.PaymentMethod = StringResources.CHECK_FREE_PAY;
                    PaymentPlan.IsCheckFreePay = true;
                }


                // Collapses the upcoming list to its first two items each time the selected lease
                // changes.
                ExecuteHideCommand(null);
                FailedPayments = currentContract.FailedPayments;
            }

            var leaseDetails = new LeaseDetails() { Id = CurrentContract.LeaseId };
        }

        private void UpdateDate1()
        {

        }

        private void ExecuteSeeMoreCommand(object e)
        {
            // With six or fewer payments there is no intermediate step, so the list expands
            // straight to all items. Example: 5 payments show all 5, with a height of 6 rows and
            // footer mode Hide.
            if (currentContract.UpcomingPayments.Length <= 6)
            {
                ExecuteSeeAllCommand(e);
                return;
            }
            // Each list command sets FooterMode to the next step in the cycle: SeeMore leads to
            // SeeAll, SeeAll to Hide, and Hide back to SeeMore.
            FooterMode = FooterMode.SeeAll;
            UpcomingPayments = currentContract.UpcomingPayments.Take(6);

            var count = UpcomingPayments.Count() + 1;
            // Example: 10 payments: Take(6) gives 6, so the height is 7 × INFO_ROW_HEIGHT.
            UpcomingPaymentsHeight = count * ViewMeasurements.INFO_ROW_HEIGHT;
        }

        private void ExecuteSeeAllCommand(object e)
        {
            FooterMode = FooterMode.Hide;
            UpcomingPayments = currentContract.UpcomingPayments;

            var count = UpcomingPayments.Count() + 1;
            UpcomingPaymentsHeight = count * ViewMeasurements.INFO_ROW_HEIGHT;
        }

        private void ExecuteHideCommand(object e)
        {
            FooterMode = FooterMode.SeeMore;
            // Example: with 1 payment, Take(2) yields 1 item and the height is 2 rows. With 0
            // payments the height is 1 row.
            UpcomingPayments = currentContract.UpcomingPayments.Take(2);

            var count = UpcomingPayments.Count() + 1;
            UpcomingPaymentsHeight = count * ViewMeasurements.INFO_ROW_HEIGHT;
        }

        private async void ExecuteItemTappedCommand(object e)
        {
            var upPayment = (UpcomingPayment)e;

            var paymentDetailsPage = Startup.Instance.Container.Resolve<PaymentDetailsPage>();
            // For a late payment the tapped item's own PaymentId is overwritten with its
            // ArrearsPaymentId. The change stays on that item, and the details page is initialized
            // with the arrears id.
            if (upPayment.IsLatePayment)
                upPayment.PaymentId = upPayment.ArrearsPaymentId;

            // The details page is pushed only if its view model reports successful initialization.
            // Either way, no progress indicator is shown here.
            var initialzed = await (paymentDetailsPage.BindingContext as ViewModelBase).InitializeAsync(upPayment.PaymentId, upPayment.IsLatePayment);
            if (initialzed)
            {
                NavigationPage.SetHasNavigationBar(paymentDetailsPage, false);

                await Mediator.Instance.RootNavigation.PushAsync(paymentDetailsPage);
            }
        }

        private async void ExecuteAdjustPlanCommand(object e)
        {
            DisplayService.ShowProgress();
            await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.AdjustPlan, currentContract.LeaseId, null, currentContract);
            DisplayService.HideProgress();
        }

        private async void ExecuteRescheduleCommand(object e)
        {
            DisplayService.ShowProgress();

            var payment = await GetPaymentDetails();

            if (payment != null)
            {
                // Rescheduling passes the fetched payment with a lease id of 0 and no contract.
                // Adjusting and setting up a plan pass the lease id and contract instead.
                await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.Reschedule, 0, payment, null);
            }

            DisplayService.HideProgress();
        }

         private async void ExecuteDisplayInvoice(object obj)
        {
            DisplayService.ShowProgress();

            // The page loads the invoice as it is built: its view model gets the lease first.
            var viewModel = Startup.Instance.Container.Resolve<Pdf.PdfViewPageViewModel>();
            viewModel.LeaseInformation = currentContract;
            // The ParameterOverride named "viewModel" makes the page get the instance prepared
            // above, not a new one from the container.
            var page = Startup.Instance.Container.Resolve<PdfViewPage>(new Unity.Resolution.ParameterOverride("viewModel", viewModel));
            NavigationPage.SetHasNavigationBar(page, false);
            await Navigation.PushAsync(page);

            DisplayService.HideProgress();
        }


        private async void ExecutePanicCommand(object e)
        {
            DisplayService.ShowProgress();
            var panicFlowPage = Startup.Instance.Container.Resolve<PanicFlowPage>();
            // The panic flow needs at least one upcoming payment and always starts from the first
            // one. With none, no page opens and the progress indicator is simply hidden.
            if (currentContract.UpcomingPayments != null && currentContract.UpcomingPayments.Length != 0)
            {
                var item = currentContract.UpcomingPayments[0];

                var initialzed = await (panicFlowPage.BindingContext as ViewModelBase).InitializeAsync(currentContract, item.PaymentId, item.IsLatePayment);
                if (initialzed)
                {
                    NavigationPage.SetHasNavigationBar(panicFlowPage, false);

                    await Mediator.Instance.RootNavigation.PushAsync(panicFlowPage);
                }
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteFailedPaymentCommand(object e)
        {
            DisplayService.ShowProgress();
            var failedPayment = (FailedPayment)e;
            var latePmtPage = Startup.Instance.Container.Resolve<LatePaymentPage>();
            // Failed payments always open the late-payment page with the late flag set to true.
            var initialzed = await (latePmtPage.BindingContext as ViewModelBase).InitializeAsync(failedPayment.PaymentId, true);
            if (initialzed)
            {
                NavigationPage.SetHasNavigationBar(latePmtPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(latePmtPage);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteContactMgrCommand(object e)
        {
            await Mediator.Instance.ShowPropertyManagerContactPage();
        }

        private async void ExecuteSetupPaymentCommand(object e)
        {
            DisplayService.ShowProgress();

            await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.New, currentContract.LeaseId, null, currentContract);

            DisplayService.HideProgress();
        }

        private async void ExecuteCalendarPreviewCommand(object e)
        {
            // The preview request takes its contract and payment ids from the current lease and
            // the resident id from Mediator. Plan adjustment is set to false.
            var getCalendarPreview = new CalenderPreviewDetails()
            {
                getCalendarPreview = new GetCalendarPreviewRequest
                {
                    ContractId = currentContract.LeaseId,
                    CustomerPaymentId = currentContract.PaymentId,
                    ResidentId = Mediator.Instance.User.Id,
                    AdjustmyPaymentPlan = false
                }
            };
            // This view is created directly, not resolved from the container, and receives this
            // view model's UserService.
            var page = new CalendarPreviewView(getCalendarPreview, UserService);
            NavigationPage.SetHasNavigationBar(page, false);
            await Mediator.Instance.RootNavigation.PushAsync(page);
        }

        private async Task<PaymentDetails> GetPaymentDetails()
        {
            PaymentDetails paymentDetails = null;

            // Fetches details for the current lease's PaymentId with false as the third argument.
            var response = await ContractService.GetPaymentDetailsAsync(Mediator.Instance.User.Id, currentContract.PaymentId, false);

            if (response.IsSuccess && response.Data != null)
            {
                paymentDetails = response.Data;
            }
            else
            {
                // On failure, or on success with no data, the message is shown and null is
                // returned. ExecuteRescheduleCommand checks for that null before navigating.
                await DisplayService.ShowError(response.Message);
            }

            return paymentDetails;
        }
        #endregion
    }
}

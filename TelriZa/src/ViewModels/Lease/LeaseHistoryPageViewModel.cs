/*
 * Loads a user's lease history into incomplete, current and previous lists for the page, and
 * routes taps to the lease details, link-lease or payment history pages. Initialize accepts an
 * already fetched LeaseHistory plus an optional payment-history flag, while InitializeAsync
 * fetches the history from ContractService for the Mediator user. EnablePaymentHistory is the
 * shared switch. When it is false, the current list gets a trailing link-lease entry with Id -1,
 * incomplete leases are shown, and taps open lease details. When it is true, taps open payment
 * history instead. ExecuteLease treats any entry with Id of 0 or less as the link-lease action.
 */
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Views;
using TelriZa.Views.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;
using TelriZa.Resources;

namespace TelriZa.ViewModels.Lease
{
    public class LeaseHistoryPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Lists start out empty so bindings see non-null collections before any initializer runs.
        /// </summary>
        public LeaseHistoryPageViewModel()
        {
            this.IncompleteLeases = new List<LeaseDetails>();
            this.CurrentLeases = new List<LeaseDetails>();
            this.PreviousLeases = new List<LeaseDetails>();
            this.IncompleteLeaseCommand = new Command(ExecuteIncompleteLease);
            this.CurrentLeaseCommand = new Command(ExecuteLease);
            this.PreviousLeaseCommand = new Command(ExecutePreviousLease);
            this.BackCommand = new Command(ExecuteBackCommand);
        }

        public ICommand IncompleteLeaseCommand { get; set; }
        public ICommand CurrentLeaseCommand { get; set; }
        public ICommand PreviousLeaseCommand { get; set; }
        public ICommand BackCommand { get; set; }

        private bool enablePaymentHistory;
        public bool EnablePaymentHistory
        {
            get => enablePaymentHistory;

            set => SetProperty(ref enablePaymentHistory, value);
        }


        private bool hasPayments;
        public bool HasPayments
        {
            get => hasPayments;

            set => SetProperty(ref hasPayments, value);
        }

        private List<LeaseDetails> incompleteLeases;
        public List<LeaseDetails> IncompleteLeases
        {
            get => incompleteLeases;

            set => SetProperty(ref incompleteLeases, value);
        }

        private List<LeaseDetails> currentLeases;
        public List<LeaseDetails> CurrentLeases
        {
            get => currentLeases;

            set => SetProperty(ref currentLeases, value);
        }

        private List<LeaseDetails> previousLeases;
        public List<LeaseDetails> PreviousLeases
        {
            get => previousLeases;

            set => SetProperty(ref previousLeases, value);
        }

        private bool hasLeases;
        public bool HasLeases
        {
            get => hasLeases;

            set => SetProperty(ref hasLeases, value);
        }
        /// <summary>
        /// Set only by the synchronous Initialize; InitializeAsync works with a local of the same
        /// name instead.
        /// </summary>
        private LeaseHistory leaseHistory;

        /// <summary>
        /// parameter[0] is the LeaseHistory and parameter[1] the optional payment-history flag. The
        /// link-lease entry is added to leaseHistory.Current itself, and that same list becomes
        /// CurrentLeases, so the caller's object also gains the entry. HasLeases is left unchanged
        /// on this path.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {
            if (parameter != null && parameter.Length > 0)
            {
                this.leaseHistory = parameter[0] as LeaseHistory;

                if (parameter.Length > 1)
                {
                    EnablePaymentHistory = (bool)parameter[1];
                }

                var currentLeases = leaseHistory.Current;

                if (!EnablePaymentHistory)
                {
                    // Display add a lease if not payment history page
                    currentLeases.Add(new LeaseDetails { DisplayName = StringResources.LINK_LEASE, Id = -1 });
                    this.IncompleteLeases = leaseHistory.Incomplete;
                }

                this.CurrentLeases = leaseHistory.Current;
                this.PreviousLeases = leaseHistory.Previous;
            }
        }

        /// <summary>
        /// parameters[0] is the payment-history flag. Null data becomes an empty LeaseHistory and a
        /// null Current becomes an empty list, so the link-lease entry can still be appended. When
        /// the service fails, an error is shown and false is returned so the caller can skip
        /// navigation.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool response = true;

            if (parameters.Length > 0)
            {
                this.EnablePaymentHistory = (bool)parameters[0];
            }

            var result = await ContractService.GetLeaseHistoryAsync(Mediator.Instance.User.Id);

            if (result.IsSuccess)
            {
                var leaseHistory = result.Data ?? new LeaseHistory();
                var currentLeases = leaseHistory.Current ?? new List<LeaseDetails>();

                if (!EnablePaymentHistory)
                {
                    // Display add a lease if not payment history page
                    currentLeases.Add(new LeaseDetails { DisplayName = StringResources.LINK_LEASE, Id = -1 });
                    this.IncompleteLeases = leaseHistory.Incomplete;
                }

                this.CurrentLeases = currentLeases;
                this.PreviousLeases = leaseHistory.Previous;
                // The link-lease entry counts here, so outside payment-history mode HasLeases is
                // true even when the user has no real leases.
                this.HasLeases = this.CurrentLeases.Count > 0 || this.PreviousLeases.Count > 0;
            }
            else
            {
                await DisplayService.ShowError(result.Message);
                response = false;
            }

            return response;
        }

        private async void ExecuteBackCommand(object e)
        {
            await this.Navigation.PopAsync();
        }

        private async void ExecuteIncompleteLease(object e)
        {
            var leaseDetail = (LeaseDetails)e;
            await ViewLeaseDetails(leaseDetail);
        }

        /// <summary>
        /// The stored "defaultLease" JSON is read first, and a missing value gives an empty
        /// DefaultLease. A real lease (Id &gt; 0) opens its details. The link-lease entry with both
        /// a code and a pin stored looks the lease up and pushes details on this page's Navigation.
        /// Anything else opens LinkLeasePage on the root navigation.
        /// </summary>
        private async void ExecuteLease(object e)
        {
            var defaultLeaseJson = await LocalStore.GetStoreItem("defaultLease");
            var defaultLease = defaultLeaseJson != null ? JsonConvert.DeserializeObject<DefaultLease>(defaultLeaseJson) : new DefaultLease();
            var leaseDetails = (LeaseDetails)e;

            if (leaseDetails.Id > 0)
            {
                await ViewLeaseDetails(leaseDetails);
            }
            else if (!string.IsNullOrEmpty(defaultLease.LeaseCode) && !string.IsNullOrEmpty(defaultLease.Pin))
            {
                DisplayService.ShowProgress();

                // Code and pin are upper-cased before the lookup, so stored values in lower case
                // still match.
                var result = await ContractService.GetLeaseDetailsByUniqueandPinCode(Mediator.Instance.User.Id, defaultLease.LeaseCode.ToUpper(), defaultLease.Pin.ToUpper());

                if (result.IsSuccess)
                {
                    var leaseDetailsPage = Startup.Instance.Container.Resolve<LeaseDetailsPage>();
                    if ((leaseDetailsPage.BindingContext as ViewModelBase) is var viewModel && viewModel != null)
                        viewModel.Initialize(result.Data);
                    NavigationPage.SetHasNavigationBar(leaseDetailsPage, false);
                    await this.Navigation.PushAsync(leaseDetailsPage);
                }
                else
                {
                    await DisplayService.ShowError(result.Message);
                }

                DisplayService.HideProgress();
            }
            else
            {
                var leaseCodePage = Startup.Instance.Container.Resolve<LinkLeasePage>();
                NavigationPage.SetHasNavigationBar(leaseCodePage, false);
                await Mediator.Instance.RootNavigation.PushAsync(leaseCodePage);
            }
        }

        private async void ExecutePreviousLease(object e)
        {
            // This command receives ItemTappedEventArgs and unwraps Item, while the incomplete and
            // current commands receive the LeaseDetails directly.
            var leaseDetails = (LeaseDetails)((ItemTappedEventArgs)e).Item;
            await ViewLeaseDetails(leaseDetails);
        }

        /// <summary>
        /// Outside payment-history mode, fetches the full contract by lease Id and user Id. A
        /// failed call or null data shows an error. The tapped item's LeaseState is copied onto the
        /// fetched lease before the details page opens on the root navigation. Progress is hidden
        /// after either branch.
        /// </summary>
        private async Task ViewLeaseDetails(LeaseDetails leaseDetails)
        {
            DisplayService.ShowProgress();

            if (!EnablePaymentHistory)
            {
                // go to lease details page
                var leaseDetailsResult = await ContractService.GetUserContractAsync(leaseDetails.Id, Mediator.Instance.User.Id);

                if (leaseDetailsResult.IsSuccess && leaseDetailsResult.Data != null)
                {
                    var leaseDetailsPage = Startup.Instance.Container.Resolve<LeaseDetailsPage>();
                    LeaseDetails lease = leaseDetailsResult.Data;
                    lease.LeaseState = leaseDetails.LeaseState;
                    if ((leaseDetailsPage.BindingContext as ViewModelBase) is var viewModel && viewModel != null)
                        viewModel.Initialize(lease);
                    NavigationPage.SetHasNavigationBar(leaseDetailsPage, false);
                    await Mediator.Instance.RootNavigation.PushAsync(leaseDetailsPage);
                }
                else
                {
                    await DisplayService.ShowError(leaseDetailsResult.Message);
                }
            }
            else
            {
                // payment history, go to payment history page
                await ViewPaymentHistory(leaseDetails);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Pushes only when the target view model's InitializeAsync returns true; false leaves the
        /// user on this page. The caller hides the progress overlay.
        /// </summary>
        private async Task ViewPaymentHistory(LeaseDetails leaseDetails)
        {
            var paymentHistoryPage = Startup.Instance.Container.Resolve<PaymentHistoryPage>();
            if ((paymentHistoryPage.BindingContext as ViewModelBase) is var viewModel
                    && await viewModel.InitializeAsync(leaseDetails))
            {
                NavigationPage.SetHasNavigationBar(paymentHistoryPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(paymentHistoryPage);
            }
        }
    }
}

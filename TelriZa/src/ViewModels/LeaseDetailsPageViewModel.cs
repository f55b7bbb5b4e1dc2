/*
 * Shows one lease that was looked up for linking and lets the user confirm linking it to their
 * account, finish setup through the payment plan page, go back, or contact the manager. Initialize
 * must receive the LeaseDetails before the commands run, since confirming and setup both read its
 * Id. After a successful link, the next screen depends on which page is the current main page. So
 * the same view model serves the first-lease flow, the settings flow and the linking of an extra
 * lease.
 */
using System.Windows.Input;
using Xamarin.Forms;

using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Common;
using Unity;
using TelriZa.Views;
using System.Threading.Tasks;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views.Common;

namespace TelriZa.ViewModels
{
    public class LeaseDetailsPageViewModel : ViewModelBase
    {
        private LeaseDetails leaseDetails;
        private string pageTitle;

        public LeaseDetailsPageViewModel()
        {
            CompleteSetupCommand = new Command(ExecuteCompleteSetup);
            ConfirmCommand = new Command(ExecuteConfirmCommand);
            BackCommand = new Command(ExecuteBackCommand);
            ContactMgrCommand = new Command(ExecuteContactMgrCommand);
        }

        public LeaseDetails LeaseDetails
        {
            get { return leaseDetails; }
            set
            {
                SetProperty(ref leaseDetails, value);
            }
        }

        public string PageTitle
        {
            get { return pageTitle; }
            set { SetProperty(ref pageTitle, value); }
        }

        public ICommand CompleteSetupCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public ICommand BackCommand { get; set; }

        public ICommand ContactMgrCommand { get; set; }

        /// <summary>
        /// Ignores a null or empty argument list, and a first item that is not LeaseDetails,
        /// leaving the previous lease and title unchanged. A lease still in the NotSetup state gets
        /// the generic details title; any other state gets a header built from the lease.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {
            if (parameter != null && parameter.Length > 0)
            {
                LeaseDetails leaseDetails = parameter[0] as LeaseDetails;
                if (leaseDetails != null)
                {
                    this.LeaseDetails = leaseDetails;

                    if (this.LeaseDetails.LeaseState == LeaseState.NotSetup)
                    {
                        this.PageTitle = StringResources.LEASE_DETAILS; 
                    }
                    else
                    {
                        this.PageTitle = Utility.GetLeaseHeader(this.LeaseDetails);
                    }
                }
            }
        }

        private async void ExecuteCompleteSetup(object e)
        {
            await ShowPaymentPlan();
        }

        private async void ExecuteConfirmCommand(object e)
        {
            DisplayService.ShowProgress();
            // Links the current user to this lease; on failure the service message is shown and
            // navigation stays where it is.
            var response = await ContractService.LinkContractAsync(Mediator.Instance.User.Id, this.LeaseDetails.Id);
            if (response.IsSuccess)
            {
                Page currentPage = Mediator.Instance.GetCurrentMainPage();
                if (currentPage is NoLeasesPage)
                {
                    await ShowPaymentPlan();
                    // Both entries are read before either is removed, because removing one shifts
                    // the positions of the pages after it.
                    var leaseDetailsPage = Mediator.Instance.RootNavigation.NavigationStack[2];
                    var linkLeasePage = Mediator.Instance.RootNavigation.NavigationStack[1];
                    // Remove this lease details page and the link lease page.
                    Mediator.Instance.RootNavigation.RemovePage(leaseDetailsPage);
                    Mediator.Instance.RootNavigation.RemovePage(linkLeasePage);
                }
                else if(currentPage is SettingsPage)
                {
                    // The stored "defaultLease" entry is cleared before the plan page opens.
                    LocalStore.RemoveStoreItem("defaultLease");
                    await ShowPaymentPlan();
                }
                else
                {
                    // Other listeners learn of the new lease through the "LeaseLinked" message,
                    // which carries the lease, before the stack returns to its root.
                    MessagingCenter.Send(this, "LeaseLinked", this.LeaseDetails);
                    await Mediator.Instance.RootNavigation.PopToRootAsync();
                }
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteBackCommand(object e)
        {
            await Navigation.PopAsync();
        }

        private async Task ShowPaymentPlan()
        {
            // The field and the LeaseDetails property hold the same object, so this uses the Id
            // set by Initialize.
            await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.New, this.leaseDetails.Id);
            return;
        }

        private async void ExecuteContactMgrCommand(object e)
        {
            await Mediator.Instance.ShowPropertyManagerContactPage();
        }
    }
}

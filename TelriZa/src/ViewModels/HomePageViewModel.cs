/*
 * Holds the home page's greeting name and lease-linking state. The name comes from a User passed
 * to Initialize or from Mediator's current user. The lease arrives through LoadLeaseDetails or
 * through the "LeaseLinked" message sent by LeaseDetailsPageViewModel, which the constructor
 * subscribes to. Once a lease is set, the link-lease command does nothing and the payment-setup
 * command opens the new-plan page for that lease.
 */
using System;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class HomePageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Holds only the user's first name for display, not the User object.
        /// </summary>
        private string user;
        private LeaseDetails leaseDetails;
        private string linkLeaseIcon;
        private string setupPaymentIcon;
        #endregion

        #region Constructor
        public HomePageViewModel()
        {
            // The subscription is made once per instance in the constructor. Every "LeaseLinked"
            // message from LeaseDetailsPageViewModel replaces LeaseDetails.
            MessagingCenter.Subscribe<LeaseDetailsPageViewModel, LeaseDetails>(this, "LeaseLinked",
                OnLeaseLinked);
            LinkLeaseCommand = new Command(ExecuteLinkLeaseCommand);
            SetupPaymentCommand = new Command(ExecuteSetupPaymentCommand);
            // SetupPaymentIcon has no initial value and is set only once a lease exists.
            LinkLeaseIcon = "right_chevron.png";
        }
        #endregion

        #region Public properties
        public string User
        {
            get{ return user; }
            set{ SetProperty(ref user, value); }
        }

        public LeaseDetails LeaseDetails
        {
            get { return leaseDetails; }
            set
            {
                SetProperty(ref leaseDetails, value);
                UpdateIcon();
            }
        }

        public string LinkLeaseIcon
        {
            get { return linkLeaseIcon; }
            set { SetProperty(ref linkLeaseIcon, value); }
        }

        public string SetupPaymentIcon
        {
            get { return setupPaymentIcon; }
            set { SetProperty(ref setupPaymentIcon, value); }
        }

        public ICommand LinkLeaseCommand { get; set; }
        public ICommand SetupPaymentCommand { get; set; }
        #endregion

        #region Overrides
        public override void Initialize(params object[] parameter)
        {
            if(parameter != null && parameter.Length > 0)
            {
                // Any parameter that is not a User is ignored, and so is a null or empty parameter
                // array.
                if (parameter[0] is User user)
                {
                    User = user.FirstName;
                }
            }
        }
        #endregion

        #region Public methods
        public void LoadUser()
        {
            // Keeps the current name when Mediator has no user.
            if (Mediator.Instance.User != null)
            {
                User = Mediator.Instance.User.FirstName;
            }
        }

        public void LoadLeaseDetails(LeaseDetails leaseDetails)
        {
            LeaseDetails = leaseDetails;
        }
        #endregion

        #region Private methods
        private async void ExecuteLinkLeaseCommand(object e)
        {
            // Linking is offered only while no lease is set.
            if (LeaseDetails == null)
            {
                var linkLeasePage = Startup.Instance.Container.Resolve<LinkLeasePage>();
                NavigationPage.SetHasNavigationBar(linkLeasePage, false);
                await Mediator.Instance.RootNavigation.PushAsync(linkLeasePage);
            }
        }

        private async void ExecuteSetupPaymentCommand(object e)
        {
            if (LeaseDetails != null)
            {
                DisplayService.ShowProgress();

                // Starts a new plan for the linked lease's Id, with no payment and no contract.
                await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.New, LeaseDetails.Id, null, null);

                DisplayService.HideProgress();
            }
        }

        private void OnLeaseLinked(LeaseDetailsPageViewModel sender, LeaseDetails e)
        {
            LeaseDetails = e;
        }

        private void UpdateIcon()
        {
            // Icons change only when a lease is present. Setting LeaseDetails back to null leaves
            // them as "complete.png" and "right_chevron.png".
            if (LeaseDetails != null)
            {
                LinkLeaseIcon = "complete.png";
                SetupPaymentIcon = "right_chevron.png";
            }
        }
        #endregion
    }
}

/*
 * Shows the payment details for a lease that needs attention and offers follow-ups: adjust this
 * month's plan, change the payment method, pay late, view payment details, or go back.
 * InitializeAsync must run first, because it sets the LeaseInformation and paymentId that the
 * commands read. Each follow-up resolves its page from the Unity container, initializes it while
 * progress is shown, and pushes it onto the root navigation only if initialization succeeded.
 */
using System;

using Xamarin.Forms;

using TelriZa.Common;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using System.Threading.Tasks;
using Unity;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace TelriZa.ViewModels
{
    public class PanicFlowPageViewModel : ViewModelBase
    {
        private LeaseInformation leaseInformation;
        private PaymentDetails paymentDetails;
        /// <summary>
        /// This is chosen once in InitializeAsync and reused by the commands, except pay-late,
        /// which reads the lease's own PaymentId.
        /// </summary>
        private long paymentId;

        public PanicFlowPageViewModel()
        {
            AdjustPlanCommand = new Command(ExecuteAdjustPlanCommand);
            ChangePaymentCommand = new Command(ExecuteChangePaymentCommand);
            PayLateCommand = new Command(ExecutePayLateCommand);
            CancelCommand = new Command(ExecuteCancelCommand);
            PaymentDetailsCommand = new Command(ExecutePaymentDetailsCommand);
        }

        public LeaseInformation LeaseInformation
        {
            get { return leaseInformation; }
            set { SetProperty(ref leaseInformation, value); }
        }
        
        public PaymentDetails PaymentDetails
        {
            get { return paymentDetails; }
            set
            {
                SetProperty(ref paymentDetails, value);
            }
        }

        public ICommand AdjustPlanCommand { get; set; }

        public ICommand ChangePaymentCommand { get; set; }

        public ICommand PayLateCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand PaymentDetailsCommand { get; set; }

        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool result = false;

            // With fewer than two parameters nothing is fetched and false is returned.
            if (parameters.Length > 1)
            {
                this.LeaseInformation = (LeaseInformation)parameters[0];
                // A positive arrears id wins. For example, ArrearsPaymentId 0 and parameters[1] of
                // 42 give 42. The second parameter must be a boxed long, because unboxing a boxed
                // int to long throws.
                this.paymentId = (this.LeaseInformation.ArrearsPaymentId > 0 ? this.LeaseInformation.ArrearsPaymentId : (long)parameters[1]);

                // The optional third parameter asks for full details; when it is absent, it is
                // false.
                bool showFullPaymentDetails = parameters.Length > 2 && (bool)parameters[2];

                var response = await ContractService.GetPaymentDetailsAsync(Mediator.Instance.User.Id, this.paymentId, showFullPaymentDetails);

                if (response.IsSuccess && response.Data != null)
                {
                    this.PaymentDetails = response.Data;
                    result = true;
                }
                else
                {
                    await DisplayService.ShowError(response.Message);
                }
            }
            return result;
        }

        private async void ExecuteAdjustPlanCommand(object e)
        {
            DisplayService.ShowProgress();
            await LocalStore.GetStoreUserData();
            // This fetches the details again in the short form and opens the plan page in
            // this-month adjustment mode; on failure, progress is hidden and nothing is opened.
            var response = await ContractService.GetPaymentDetailsAsync(Mediator.Instance.User.Id, paymentId, false);

            if (response.IsSuccess && response.Data != null)
            {
                var paymentDetails = response.Data;
                await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.AdjustThisMonthPlan, 0, paymentDetails);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteChangePaymentCommand(object e)
        {
            DisplayService.ShowProgress();

            var paymentSelectionPage = Startup.Instance.Container.Resolve<PaymentMethodSelectionPage>();

            paymentSelectionPage.IsSaveEnabled = true;
            paymentSelectionPage.PaymentId = this.paymentId;

            // A positive bank account id is preferred over the card id. For example, BankAccountId
            // 0 and CardId 7 give 7.
            long bankInfoId = this.LeaseInformation.BankAccountId > 0 ? this.LeaseInformation.BankAccountId : this.LeaseInformation.CardId;

            var isInitialized = await paymentSelectionPage.InitializeAsync(this.LeaseInformation.PaymentMethodType, bankInfoId);

            // Progress is hidden before the push, and also when initialization fails and nothing
            // is pushed.
            DisplayService.HideProgress();
            if (isInitialized)
            {
                NavigationPage.SetHasNavigationBar(paymentSelectionPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(paymentSelectionPage);
            }
        }

        private async void ExecutePayLateCommand(object e)
        {
            DisplayService.ShowProgress();

            var latePmtPage = Startup.Instance.Container.Resolve<LatePaymentPage>();
            // The lease's PaymentId is passed here rather than the paymentId picked in
            // InitializeAsync.
            if (await (latePmtPage.BindingContext as ViewModelBase).InitializeAsync(this.LeaseInformation.PaymentId))
            {
                NavigationPage.SetHasNavigationBar(latePmtPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(latePmtPage);
            }

            DisplayService.HideProgress();
        }

        private async void ExecutePaymentDetailsCommand(object e)
        {
            DisplayService.ShowProgress();

            var paymentDetailsPage = Startup.Instance.Container.Resolve<PaymentDetailsPage>();
            // Full details are requested exactly when the lease carries an arrears payment id.
            bool showFullDetails = this.LeaseInformation.ArrearsPaymentId > 0;
            if (await (paymentDetailsPage.BindingContext as ViewModelBase).InitializeAsync(this.paymentId, showFullDetails))
            {
                NavigationPage.SetHasNavigationBar(paymentDetailsPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(paymentDetailsPage);
            }

            DisplayService.HideProgress();

        }

        private async void ExecuteCancelCommand(object e)
        {
            // Closes this page by popping the root navigation stack.
            await Mediator.Instance.RootNavigation.PopAsync();
        }

    }
}

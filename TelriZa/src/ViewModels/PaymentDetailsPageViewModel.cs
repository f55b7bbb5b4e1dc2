/*
 * Loads one payment's details for the current user and turns them into display flags and a fee
 * label for the page. InitializeAsync must run first, since the adjust-plan command hands the
 * loaded details to the payment plan page in its adjust-this-month mode. The back and contact
 * commands only navigate.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Models;
using TelriZa.Views;
using TelriZa.Views.Common;
using TelriZa.Common;

namespace TelriZa.ViewModels
{
    public class PaymentDetailsPageViewModel : ViewModelBase
    {
        private PaymentDetails paymentDetails;
        private bool isOverPaidVisible;
        private bool isAdjustmentsVisibile;
        private bool showCardProcessingFee;

        private bool isPayFeeVisibile;
        private string feeLabel;

        public PaymentDetailsPageViewModel()
        {
            BackCommand = new Command(ExecuteBackCommand);
            AdjustPlanCommand = new Command(ExecuteAdjustPlanCommand);
            ContactMgrCommand = new Command(ExecuteContactMgrCommand);
        }

        public ICommand BackCommand { get; set; }

        public ICommand AdjustPlanCommand { get; set; }

        public ICommand ContactMgrCommand { get; set; }

        public PaymentDetails PaymentDetails
        {
            get { return paymentDetails; }
            set
            {
                SetProperty(ref paymentDetails, value);
            }
        }

        public bool IsOverPaidVisible
        {
            get { return isOverPaidVisible; }
            set
            {
                SetProperty(ref isOverPaidVisible, value);
            }
        }

        public bool IsAdjustmentsVisibile
        {
            get { return isAdjustmentsVisibile; }
            set
            {
                SetProperty(ref isAdjustmentsVisibile, value);
            }
        }

        public bool ShowCardProcessingFee
        {
            get { return showCardProcessingFee; }
            set { SetProperty(ref showCardProcessingFee, value); }
        }

        public bool IsPayFeeVisibile
        {
            get { return isPayFeeVisibile; }
            set { SetProperty(ref isPayFeeVisibile, value); }
        }

        public string FeeLabel
        {
            get { return feeLabel; }
            set { SetProperty(ref feeLabel, value); }
        }

        /// <summary>
        /// Returns true only when the service succeeds with data. With fewer than two parameters it
        /// returns false without calling the service or showing an error.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool result = false;

            if (parameters.Length > 1)
            {
                // These casts unbox, so the first item must be a boxed long and the second a boxed
                // bool; a boxed int id throws InvalidCastException.
                long paymentId = (long)parameters[0];
                bool showFullPaymentDetails = (bool)parameters[1];

                var response = await ContractService.GetPaymentDetailsAsync(Mediator.Instance.User.Id, paymentId, showFullPaymentDetails);

                if (response.IsSuccess && response.Data != null)
                {
                    this.PaymentDetails = response.Data;
                    // For example, a plan type of "Monthly" gives the label "Monthly Fee".
                    this.FeeLabel = this.PaymentDetails.PlanType + " Fee";

                    // The fee row shows for any non-zero fee, negative values included, while the
                    // adjustments and card processing fee rows need a value above zero. So a fee
                    // of -5 shows, but an adjustment of -5 does not.
                    this.IsPayFeeVisibile = !(PaymentDetails.Fee == 0);
                    this.IsAdjustmentsVisibile = PaymentDetails.Adjustments > 0;
                    this.ShowCardProcessingFee = PaymentDetails.CardProcessingFee > 0;
                    result = true;
                }
                else
                {
                    await DisplayService.ShowError(response.Message);
                }
            }
            return result;
        }

        private async void ExecuteBackCommand(object e)
        {
            await Navigation.PopAsync();
        }

        private async void ExecuteAdjustPlanCommand(object e)
        {
            DisplayService.ShowProgress();

            // Passes 0 as the lease id and supplies the payment details loaded by InitializeAsync.
            await Mediator.Instance.ShowPaymentPlanPage(Navigation, PaymentPlanPageMode.AdjustThisMonthPlan, 0, paymentDetails);

            DisplayService.HideProgress();
        }

        private async void ExecuteContactMgrCommand(object e)
        {
            await Mediator.Instance.ShowPropertyManagerContactPage();
        }
    }
}

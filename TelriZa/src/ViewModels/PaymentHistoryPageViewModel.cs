/*
 * Lists the payments recorded for one lease. InitializeAsync takes a LeaseDetails, fetches its
 * history from ContractService and sets PaymentHistories and HasPayments. Response code 622 is
 * treated as an empty history rather than an error. Tapping a row loads that payment into a
 * PaymentDetailsPage view model and pushes the page only if loading succeeded.
 */
using TelriZa.Services;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;

namespace TelriZa.ViewModels
{
    public class PaymentHistoryPageViewModel : ViewModelBase
    {
        private bool hasPayments;
        private bool isRootPage;
        private LeaseDetails leaseDetails;
        private List<PaymentHistory> paymentHistories;

        public PaymentHistoryPageViewModel()
        {
            BackCommand = new Command(ExecuteBack);
            ItemTappedCommand = new Command(ExecuteItemTapped);
        }

        public ICommand ItemTappedCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public bool HasPayments
        {
            get { return hasPayments; }
            set 
            { 
                SetProperty(ref hasPayments, value); 
            }
        }

        public bool IsRootPage
        {
            get { return isRootPage; }
            set { SetProperty(ref isRootPage, value); }
        }
        public LeaseDetails LeaseDetails
        {
            get { return leaseDetails; }
            set { SetProperty(ref leaseDetails, value);
                OnPropertyChanged(nameof(LeaseDetails));
            }
        }
        public List<PaymentHistory> PaymentHistories
        {
            get { return paymentHistories; }
            set { SetProperty(ref paymentHistories, value); }
        }
      

        /// <summary>
        /// Accepts a ready list at index 0. Null or empty arguments leave the current list
        /// unchanged.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {

            if (parameter != null && parameter.Length != 0)
                PaymentHistories = (List<PaymentHistory>)parameter[0];
        }

        /// <summary>
        /// Returns true when no arguments are given or the response is null, and in both cases
        /// nothing changes. Returns false only after showing an error for a failed response.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool result = true;
            if (parameters.Length != 0)
            {
                LeaseDetails =(LeaseDetails)parameters[0];
                // Uses the Id of the lease just assigned to LeaseDetails.
                APIResponse<PaymentHistories> response = await ContractService.GetPaymentHistoryAsync(leaseDetails.Id);
                if (response != null)
                {
                    // HasPayments is first set to false for every non-null response. Only the
                    // success branch below can set it to true, so after an error it stays false
                    // while PaymentHistories holds whatever Data came back.
                    PaymentHistories = new List<PaymentHistory>();
                    HasPayments = PaymentHistories.Count > 0;
                    PaymentHistories = response.Data;
                    // Code 622 yields an empty list and HasPayments false without an error
                    // message.
                    if(response.Code == 622)
                    {
                        PaymentHistories = new List<PaymentHistory>();
                        HasPayments = PaymentHistories.Count > 0;
                    }
                    else if (response.IsSuccess && response.Data != null)
                    {
                        // A successful response with an empty list sets HasPayments to false. One
                        // or more entries set it to true.
                        PaymentHistories = response.Data;
                        HasPayments = PaymentHistories.Count > 0;
                    }
                    
                    else
                    {
                        await DisplayService.ShowError(response.Message);
                        result = false;
                    }
                }
            }
            return result;
        }
        #region private methods
        private async void ExecuteBack(object e)
        {
            _ = await Navigation.PopAsync();
        }
       

        private async void ExecuteItemTapped(object e)
        {
            DisplayService.ShowProgress();
            // Expects the argument of an ItemTapped event whose item is a PaymentHistoryItem.
            PaymentHistoryItem paymentHistory = (PaymentHistoryItem)((ItemTappedEventArgs)e).Item;
            PaymentDetailsPage paymentDetailsPage = Startup.Instance.Container.Resolve<PaymentDetailsPage>();
            // Passes the payment id and the late-payment flag in that order.
            bool result = await (paymentDetailsPage.BindingContext as ViewModelBase).InitializeAsync(paymentHistory.PaymentId,paymentHistory.IsLatePayment);
            // Progress is hidden before the push, and the page is pushed only if initialization
            // reported true.
            DisplayService.HideProgress();
            if (result)
            {
                NavigationPage.SetHasNavigationBar(paymentDetailsPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(paymentDetailsPage);
            }
        }
        #endregion
    }
}

/*
 * Drives the screen for paying a failed late payment. InitializeAsync loads the payment's details
 * and its current bank account or card. The commands then let the user pick another date or
 * payment method, view payment details, cancel, or submit. The chosen method is held as a
 * BankInformation whose Id is a bank account id, a card id, or negative for CheckFreePay.
 * UpdatePaymentMethod keeps that object, the PaymentMethod text and PaymentMethodType in step.
 * InitializeAsync must run before the commands, since they read LatePaymentDetails and
 * BankInformation.
 */
using System.Linq;
using System.Windows.Input;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelriZa.Common;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;

namespace TelriZa.ViewModels
{
    public class LatePaymentPageViewModel : ViewModelBase
    {
        private LatePaymentDetails latePaymentDetails;
        private PaymentMethodType paymentMethodType;
        private BankInformation bankInformation;
        private string paymentMethod;
        private string message;
        private bool isFailedPayment;
        /// <summary>
        /// Set from the first InitializeAsync parameter and sent as PaymentId on submit.
        /// </summary>
        private long paymentId;

        public LatePaymentPageViewModel()
        {
            // Accounts and cards added from the add pages arrive through these messages and become
            // this screen's selection.
            MessagingCenter.Subscribe<AddBankAccountPageViewModel, BankInformation>(this, "BankAccountAdded", OnBankAccountAdded);
            MessagingCenter.Subscribe<AddDebitCreditCardPageViewModel, CardInformation>(this, "CardAdded", OnCardAdded);

            SubmitCommand = new Command(ExecuteSubmitCommand);
            CancelCommand = new Command(ExecuteCancelCommand);
            PaymentDetailsCommand = new Command(ExecutePaymentDetailsCommand);
            SelectDateCommand = new Command(ExecuteSelectDateCommand);
            SelectPaymentCommand = new Command(ExecuteSelectPaymentCommand);
        }

        public LatePaymentDetails LatePaymentDetails
        {
            get { return latePaymentDetails; }
            set
            {
                SetProperty(ref latePaymentDetails, value);
            }
        }

        public PaymentMethodType PaymentMethodType
        {
            get { return paymentMethodType; }
            set
            {
                SetProperty(ref paymentMethodType, value);
            }
        }

        public BankInformation BankInformation
        {
            get { return bankInformation; }
            set
            {
                SetProperty(ref bankInformation, value);
            }
        }

        public string PaymentMethod
        {
            get { return paymentMethod; }
            set
            {
                SetProperty(ref paymentMethod, value);
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                SetProperty(ref message, value);
            }
        }

        public bool IsFailedPayment
        {
            get { return isFailedPayment; }
            set
            {
                SetProperty(ref isFailedPayment, value);
            }
        }

        public ICommand SubmitCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand PaymentDetailsCommand { get; set; }

        public ICommand SelectDateCommand { get; set; }

        public ICommand SelectPaymentCommand { get; set; }


        /// <summary>
        /// parameters[0] must be a boxed long, since the unboxing cast fails for a boxed int. An
        /// optional bool in parameters[1] sets IsFailedPayment. Returns false, after showing the
        /// error, when the late-payment details cannot be loaded.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            bool result = true;


            paymentId = (long)parameters[0];
            if (parameters.Count() > 1)
            {
                IsFailedPayment = (bool)parameters[1];
            }

            var response = await ContractService.GetLatePaymentDetailsAsync(Mediator.Instance.User.Id, paymentId);

            if (response.IsSuccess && response.Data != null)
            {
                LatePaymentDetails = response.Data;

                // Placeholder with Id -1. If the payment uses neither a bank account nor a card,
                // or the lookup below fails, UpdatePaymentMethod turns it into CheckFreePay.
                var bankInfo = new BankInformation
                {
                    Id = -1
                };

                if (LatePaymentDetails.PaymentMethodType == PaymentMethodType.BankAccount)
                {
                    var bankInfoResponse = await BankService.GetBankAccountAsync(Mediator.Instance.User.Id, LatePaymentDetails.BankAccountId);
                    if (bankInfoResponse.IsSuccess && bankInfoResponse.Data != null)
                    {
                        bankInfo = bankInfoResponse.Data;
                    }
                }

                if (LatePaymentDetails.PaymentMethodType == PaymentMethodType.Card)
                {
                    var cardInfoResponse = await PaymentsGatewayService.GetCardDetailsAsync(LatePaymentDetails.CardId, Mediator.Instance.User.Id);
                    if (cardInfoResponse.IsSuccess && cardInfoResponse.Data != null)
                    {
                        // A card is wrapped as a BankInformation tagged "Card", so that
                        // UpdatePaymentMethod and submit treat its Id as a card id.
                        bankInfo = new BankInformation
                        {
                            Id = cardInfoResponse.Data.Id,
                            NickName = cardInfoResponse.Data.NickName,
                            PaymentType = "Card"
                        };
                    }
                }

                // Set from the details first, then possibly overwritten by UpdatePaymentMethod
                // from bankInfo. For example, a BankAccount payment whose account lookup failed
                // ends up as CheckFreePay.
                PaymentMethodType = LatePaymentDetails.PaymentMethodType;
                UpdatePaymentMethod(bankInfo);
            }
            else
            {
                await DisplayService.ShowError(response.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds the submit request from the current selection. BankInformation.Id goes to
        /// BankAccountId or CardId by type, and CheckFreePay sends neither. PaymentDate is
        /// LatePaymentDetails.DueDate, which the date picker may have changed.
        /// </summary>
        private async void ExecuteSubmitCommand(object e)
        {
            var latePaymentOption = new LatePaymentOption()
            {
                ResidentId = Mediator.Instance.User.Id,
                PaymentId = this.paymentId,
                Message = this.message,
                PaymentMethodType = this.PaymentMethodType,
                PaymentDate = this.LatePaymentDetails.DueDate
            };

            if (this.PaymentMethodType == PaymentMethodType.BankAccount)
            {
                latePaymentOption.BankAccountId = this.BankInformation.Id;
            }
            else if (this.PaymentMethodType == PaymentMethodType.Card)
            {
                latePaymentOption.CardId = this.BankInformation.Id;
            }

            DisplayService.ShowProgress();
            var response = await ContractService.SubmitLatePaymentAsync(latePaymentOption);

            // Requires both success and Data true. The lease store is then reset and the
            // dashboard's view model re-initialized before popping to the root page. The progress
            // indicator is hidden on both paths.
            if (response.IsSuccess && response.Data)
            {
                LocalStore.ResetLeaseStore();
                await ((Mediator.Instance.DashboardPage.BindingContext as ViewModelBase)).InitializeAsync();
                await Mediator.Instance.RootNavigation.PopToRootAsync();
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }
            DisplayService.HideProgress();
        }

        private async void ExecutePaymentDetailsCommand(object e)
        {
            DisplayService.ShowProgress();

            var paymentDetailsPage = Startup.Instance.Container.Resolve<PaymentDetailsPage>();
            // The details page is pushed only when its view model initializes successfully with
            // this payment id and true.
            if (await (paymentDetailsPage.BindingContext as ViewModelBase).InitializeAsync(this.LatePaymentDetails.PaymentId, true))
            {
                NavigationPage.SetHasNavigationBar(paymentDetailsPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(paymentDetailsPage);
            }
            DisplayService.HideProgress();
        }

        private async void ExecuteCancelCommand(object e)
        {
            await Mediator.Instance.RootNavigation.PopAsync();
        }

        private async void ExecuteSelectDateCommand(object e)
        {
            // A new calendar page is created each time, seeded with the current due date and the
            // allowed dates. Its DateSelected handler writes straight into
            // LatePaymentDetails.DueDate.
            var calendarDateSelectionPage = new CalendarDateSelectionPage();
            calendarDateSelectionPage.SelectedDate = this.LatePaymentDetails.DueDate;
            calendarDateSelectionPage.AvailableDates = this.LatePaymentDetails.AvailableDates;
            calendarDateSelectionPage.DateSelected += OnDateSelected;
            NavigationPage.SetHasNavigationBar(calendarDateSelectionPage, false);
            await Mediator.Instance.RootNavigation.PushAsync(calendarDateSelectionPage);
        }

        private async void ExecuteSelectPaymentCommand(object e)
        {
            DisplayService.ShowProgress();

            var selectionPage = Startup.Instance.Container.Resolve<PaymentMethodSelectionPage>();

            // The selection page gets the current type and selected Id. ItemSelected is wired and
            // the page pushed only when initialization succeeds.
            if (await selectionPage.InitializeAsync(this.PaymentMethodType, this.BankInformation.Id))
            {
                selectionPage.ItemSelected += OnPaymentSelected;
                NavigationPage.SetHasNavigationBar(selectionPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(selectionPage);
            }

            DisplayService.HideProgress();
        }

        private void OnPaymentSelected(object sender, BankInformation e)
        {
            UpdatePaymentMethod(e);
        }

        private void OnCardAdded(AddDebitCreditCardPageViewModel sender, CardInformation e)
        {
            this.UpdateCardMethod(e);
        }

        private void OnBankAccountAdded(AddBankAccountPageViewModel sender, BankInformation e)
        {
            UpdatePaymentMethod(e);
        }

        private void OnDateSelected(object sender, DateTime e)
        {
            this.LatePaymentDetails.DueDate = e;
        }

        private void UpdateCardMethod(CardInformation card)
        {
            this.BankInformation = new BankInformation
            {
                Id = card.Id,
                NickName = card.NickName,
                PaymentType = "Card"
            };
            this.PaymentMethod = card.NickName;
            this.PaymentMethodType = PaymentMethodType.Card;
        }

        /// <summary>
        /// Maps a selection to the three bound properties. A negative Id such as -1 gives
        /// CheckFreePay with its resource label. Id 7 with PaymentType "Card" gives Card, and Id 7
        /// with any other PaymentType gives BankAccount, both labelled by NickName.
        /// </summary>
        private void UpdatePaymentMethod(BankInformation e)
        {
            this.BankInformation = e;
            if (e.Id < 0)
            {
                this.PaymentMethodType = PaymentMethodType.CheckFreePay;
                this.PaymentMethod = StringResources.CHECK_FREE_PAY;
            }
            else
            {
                this.PaymentMethod = e.NickName;
                this.PaymentMethodType = e.PaymentType == "Card" ? PaymentMethodType.Card : PaymentMethodType.BankAccount;
            }
        }
    }
}

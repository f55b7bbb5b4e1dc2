/*
 * Tracks which payment method the user has chosen and shows it as an icon and a title.
 * UpdateExistingPaymentMethod can seed the current choice. The choice then changes in two ways: by
 * picking from a selection page opened through SelectPaymentMethodCommnd, or by messages that the
 * add pages publish when check-free pay, a card or a bank account is chosen or added. Each change
 * through the Update helpers sets PaymentMethodType, enables submit and calls
 * CanExecuteSaveAction, so that action has to be assigned before any selection or message arrives.
 */
using System;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.ViewModels;
using TelriZa.Services;
using TelriZa.ViewModels.Plans;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class PaymentMethodSelectionViewModel : ViewModelBase
    {
        private string icon;
        private string paymentMethodTitle;
        private bool canExecuteSubmit;

        /// <summary>
        /// A handler runs only when both the message name and the sender type match, so the three
        /// add-page view models must publish under exactly these names and types.
        /// </summary>
        public PaymentMethodSelectionViewModel()
        {
            //CFP Event
            MessagingCenter.Subscribe<AddPaymentMethodPageViewModel>(this, "CFPSelected", OnCFPSelected);
            //Card Event
            MessagingCenter.Subscribe<AddDebitCreditCardPageViewModel, CardInformation>(this, "CardAdded", OnCardAdded);
            //Bank Account Event
            MessagingCenter.Subscribe<AddBankAccountPageViewModel, BankInformation>(this, "BankAccountAdded", OnBankAccountAdded);

            // These defaults stay in place until an existing method is supplied or a new one is
            // picked.
            Icon = "sqpayment_method.png";
            PaymentMethodTitle = StringResources.ADD_PAYMENT_METHOD;

            SelectPaymentMethodCommnd = new Command(ExecuteSelectPaymentMethod);
        }

        public string Icon { get => icon; set => SetProperty(ref icon, value); }
        public string PaymentMethodTitle { get => paymentMethodTitle; set => SetProperty(ref paymentMethodTitle, value); }
        public bool CanExecuteSubmit { get => canExecuteSubmit; set => SetProperty(ref canExecuteSubmit, value); }
        /// <summary>
        /// Every Update helper invokes this action directly, so the owner sets it before any
        /// selection or message can arrive.
        /// </summary>
        public Action CanExecuteSaveAction { get; set; }
        public PaymentMethodType PaymentMethodType { get; set; }
        public BankInformation BankInformation { get; set; }
        public CardInformation CardInformation { get; set; }
        public ICommand SelectPaymentMethodCommnd { get; set; }

        /// <summary>
        /// These private fields only record what UpdateExistingPaymentMethod received; later
        /// selections overwrite only the public PaymentMethodType, BankInformation and
        /// CardInformation.
        /// </summary>
        private PaymentMethodType existingPaymentMethodType { get; set; }

        private BankInformation existingBankInformation { get; set; }

        private CardInformation existingCardInformation { get; set; }

        /// <summary>
        /// Seeds both the display and the current selection. For a BankAccount type, the bank
        /// details are used when present and the card details are a fallback. For CheckFreePay,
        /// neither object is stored. Any other type leaves the icon and title unchanged. The three
        /// public selection properties are assigned afterwards for every type, nulls included.
        /// </summary>
        public void UpdateExistingPaymentMethod(PaymentMethodType paymentMethodType, BankInformation bankInformation, CardInformation cardInformation = null)
        {
            existingPaymentMethodType = paymentMethodType;
            if (existingPaymentMethodType == PaymentMethodType.BankAccount)
            {
                if (bankInformation != null)
                {
                    existingBankInformation = bankInformation;
                    Icon = "sqbank_account.png";
                    PaymentMethodTitle = bankInformation?.NickName;
                }
                else if (cardInformation != null)
                {
                    existingCardInformation = cardInformation;
                    Icon = "sqcard.png";
                    PaymentMethodTitle = cardInformation?.NickName;
                }
            }
            else if (existingPaymentMethodType == PaymentMethodType.Card)
            {
                existingCardInformation = cardInformation;
                Icon = "sqcard.png";
                PaymentMethodTitle = cardInformation?.NickName;
            }
            else if (existingPaymentMethodType == PaymentMethodType.CheckFreePay)
            {
                Icon = "sqcheckfree_pay.png";
                PaymentMethodTitle = StringResources.CHECK_FREE_PAY;
            }

            PaymentMethodType = paymentMethodType;
            BankInformation = bankInformation;
            CardInformation = cardInformation;
        }

        /// <summary>
        /// Shows the selection list only when both the bank lookup and the card lookup succeed with
        /// data. A failed bank lookup opens the add-method page instead, and a failed card lookup
        /// shows its message. Progress is hidden after whichever path runs, including after a push
        /// has completed.
        /// </summary>
        private async void ExecuteSelectPaymentMethod(object e)
        {
            DisplayService.ShowProgress();
            var banksResult = await BankService.GetBankAccountsAsync(Mediator.Instance.User.Id);
            if (banksResult.IsSuccess && banksResult.Data != null)
            {
                var cardsResult = await PaymentsGatewayService.GetCardsAsync(Mediator.Instance.User.Id);
                if (cardsResult.IsSuccess && cardsResult.Data != null)
                {
                    var selectionPage = Startup.Instance.Container.Resolve<PaymentMethodSelectionPage>();

                    // The placeholder with Id -1 gives the page an id to work with;
                    // OnPaymentSelected treats any negative id as check-free pay.
                    if (BankInformation == null)
                    {
                        BankInformation = new BankInformation
                        {
                            Id = -1
                        };
                    }

                    // The selection page takes a single id, so a current card's id is copied into
                    // the stored BankInformation object. For example, a card with Id 42 makes
                    // InitializeAsync receive 42.
                    if (CardInformation != null && PaymentMethodType == PaymentMethodType.Card)
                    {
                        BankInformation.Id = CardInformation.Id;
                    }

                    var result = await selectionPage.InitializeAsync(PaymentMethodType, BankInformation.Id);

                    // Only a page whose initialization returned true gets the ItemSelected handler
                    // and is pushed.
                    if (result)
                    {
                        selectionPage.ItemSelected += OnPaymentSelected;
                        NavigationPage.SetHasNavigationBar(selectionPage, false);
                        await Navigation.PushAsync(selectionPage);
                    }
                }
                else
                {
                    await DisplayService.ShowError(cardsResult.Message);
                }
            }
            else
            {
                var addPaymentMethodPage = Startup.Instance.Container.Resolve<AddPaymentMethodPage>();
                NavigationPage.SetHasNavigationBar(addPaymentMethodPage, false);
                await Navigation.PushAsync(addPaymentMethodPage);
            }

            DisplayService.HideProgress();
        }

        /// <summary>
        /// Negative ids come from the placeholder and map to check-free pay; any other item is
        /// stored as a bank account through UpdateBankInformation.
        /// </summary>
        private void OnPaymentSelected(object sender, BankInformation e)
        {
            if (e.Id < 0)
            {
                UpdateCheckFreePay();
                return;
            }


            UpdateBankInformation(e);

        }

        #region Event Handler
        private void OnCFPSelected(AddPaymentMethodPageViewModel sender)
        {
            UpdateCheckFreePay();
        }

        private void OnCardAdded(AddDebitCreditCardPageViewModel sender, CardInformation e)
        {
            UpdateCardInformation(e);
        }

        private void OnBankAccountAdded(AddBankAccountPageViewModel sender, BankInformation e)
        {
            UpdateBankInformation(e);
        }
        #endregion

        #region Update
        /// <summary>
        /// Each Update helper sets the icon, title and type together, enables submit and then
        /// notifies the owner, so the display and PaymentMethodType agree after every change.
        /// </summary>
        private void UpdateCheckFreePay()
        {
            Icon = "sqcheckfree_pay.png";
            PaymentMethodTitle = StringResources.CHECK_FREE_PAY;
            PaymentMethodType = PaymentMethodType.CheckFreePay;
            CanExecuteSubmit = true;
            CanExecuteSaveAction();
        }

        /// <summary>
        /// Expects a non-null card, since its NickName is read directly.
        /// </summary>
        private void UpdateCardInformation(CardInformation cardInformation)
        {
            CardInformation = cardInformation;
            Icon = "sqcard.png";
            PaymentMethodTitle = cardInformation.NickName;
            PaymentMethodType = PaymentMethodType.Card;
            CanExecuteSubmit = true;
            CanExecuteSaveAction();
        }

        private void UpdateBankInformation(BankInformation bankInformation)
        {
            BankInformation = bankInformation;
            Icon = "sqbank_account.png";
            PaymentMethodTitle = bankInformation.NickName;
            PaymentMethodType = PaymentMethodType.BankAccount;
            CanExecuteSubmit = true;
            CanExecuteSaveAction();
        }
        #endregion
    }
}

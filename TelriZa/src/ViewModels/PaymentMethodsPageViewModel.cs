/*
 * Builds the list of saved payment methods and routes taps on it. InitializeAsync merges bank
 * accounts and gateway cards into one list of BankInformation items, marking cards with
 * PaymentType "Card", and appends an Add Method entry with Id -1. The commands send a tapped item
 * to card details, bank details or the select-method page, based on PaymentType and Id. The card
 * command fetches a public key and a client secret before it opens the credit card page. Pages are
 * pushed on Mediator's root navigation, while back pops this view model's own Navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class PaymentMethodsPageViewModel : ViewModelBase
    {
        private List<BankInformation> accounts;
        private bool isCashSelected;
        private List<CardInformation> cards;

        public PaymentMethodsPageViewModel()
        {
            CardSelectedCommand = new Command(ExecuteCardSelected);
            PaymentMethodSelectedCommand = new Command(PaymentMethodSelected);
            BackCommand = new Command(ExecuteBackCommand);
            SelectPaymentMethodCommand = new Command(ExecuteSelectPaymentMethods);
        }

        public ICommand CardSelectedDetailsCommand { get; set; }
        public ICommand CardSelectedCommand { get; set; }
        public ICommand PaymentMethodSelectedCommand { get; set; }
        public ICommand SelectPaymentMethodCommand { get; set; }
        public ICommand BackCommand { get; set; }

        public List<BankInformation> Accounts { get => accounts; set => SetProperty(ref accounts, value); }
        public bool IsCashSelected { get => isCashSelected; set => SetProperty(ref isCashSelected, value); }
        public List<CardInformation> Cards { get => cards; set => SetProperty(ref cards, value); }

        /// <summary>
        /// Returns false only when the bank lookup fails; a failed or empty card lookup just leaves
        /// cards out of the list. The two local store loads are awaited before any service call
        /// reads the user id from Mediator.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            var result = true;
            await LocalStore.GetStoreUserData();
            await LocalStore.GetUserContext();
            var banksResult = await BankService.GetBankAccountsAsync(Mediator.Instance.User.Id);
            if (banksResult.IsSuccess)
            {
                var methods = banksResult.Data.ToList();

                //Data for cards from PG 
                var pgCards = await PaymentsGatewayService.GetCardsAsync(Mediator.Instance.User.Id);
                if (pgCards.IsSuccess && pgCards.Data != null)
                {
                    var cardsDataFromPg = new List<CardInformation>();
                    cardsDataFromPg = pgCards.Data.ToList();
                    // Cards are converted to BankInformation so one list can hold both kinds; only
                    // Id and NickName are copied, and PaymentType is set to "Card".
                    cardsDataFromPg?.ForEach(x => methods.Add(new BankInformation() { Id = x.Id, NickName = x.NickName, PaymentType = "Card"}));
                }
                // This trailing entry is the add-new item, which PaymentMethodSelected recognizes
                // by its negative id.
                methods.Add(new BankInformation { NickName = string.Format("Add Method", Environment.NewLine), Id = -1 });
                // Only the first selected item is cleared, so the id passed in can become the
                // selection.
                if (methods.FirstOrDefault(x => x.IsSelected) is var existingSelection && existingSelection != null)
                {
                    methods.FirstOrDefault(x => x.IsSelected).IsSelected = false;
                }

                // parameters[0] is unboxed as long, so it has to be a boxed long; a boxed int
                // throws InvalidCastException. For example, passing 7L selects the first item with
                // Id 7, whether it is a bank account or a card.
                if (parameters.Length > 0)
                {
                    var newItemId = (long)parameters[0];
                    if (methods.Any(i => i.Id == newItemId))
                    {
                        methods.FirstOrDefault(i => i.Id == newItemId).IsSelected = true;
                    }
                }

                Accounts = methods;
            }
            else
            {
                await DisplayService.ShowError(banksResult.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Both gateway calls must succeed with data before the card page opens. The page's view
        /// model then gets the cardholder name (first and last name joined by a space), then the
        /// secret, then the key, but only if its BindingContext is a ViewModelBase. Any failure
        /// shows that call's message, and progress is hidden on every path.
        /// </summary>
        public async void ExecuteCardSelected(object e)
        {
            DisplayService.ShowProgress();
            var keyResp = await PaymentsGatewayService.GetPublicKeyAsync();
            if (keyResp.IsSuccess && keyResp.Data != null)
            {
                var sKey = await PaymentsGatewayService.GetClientSecretAsync();

                if (sKey.IsSuccess && sKey.Data != null)
                {
                    var addCreditPage = Startup.Instance.Container.Resolve<AddCreditCardPage>();
                    var vmAddCredit = addCreditPage.BindingContext as ViewModelBase;
                    if (vmAddCredit != null)
                    {
                        var cardholderName = Mediator.Instance.User.FirstName + " " + Mediator.Instance.User.LastName;
                        vmAddCredit.Initialize(cardholderName, sKey.Data, keyResp.Data);
                    }
                    NavigationPage.SetHasNavigationBar(addCreditPage, false);
                    await Mediator.Instance.RootNavigation.PushAsync(addCreditPage);
                }
                else
                {
                    await DisplayService.ShowError(sKey.Message);
                }

            }
            else
            {
                await DisplayService.ShowError(keyResp.Message);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteSelectPaymentMethods(object e)
        {
            var addPaymentMethodsPage = Startup.Instance.Container.Resolve<SelectPaymentMethodPage>();
            NavigationPage.SetHasNavigationBar(addPaymentMethodsPage, false);
            await Mediator.Instance.RootNavigation.PushAsync(addPaymentMethodsPage);
        }

        private async void PaymentMethodSelected(object e)
        {
            // The literal string "null" as the parameter opens the add bank account page.
            if (e is string && (string)e == "null")
            {
                //Launch add Bank Account page
                var addBankPage = Startup.Instance.Container.Resolve<AddBankAccountPage>();
                NavigationPage.SetHasNavigationBar(addBankPage, false);
                await Mediator.Instance.RootNavigation.PushAsync(addBankPage);
            }
            else
            {
                var selectedInfo = (BankInformation)e;

                // A negative id marks the Add Method entry built in InitializeAsync.
                if (selectedInfo.Id < 0)
                {
                    var addPaymentMethodsPage = Startup.Instance.Container.Resolve<SelectPaymentMethodPage>();
                    NavigationPage.SetHasNavigationBar(addPaymentMethodsPage, false);
                    await Mediator.Instance.RootNavigation.PushAsync(addPaymentMethodsPage);
                }
                else
                {
                    DisplayService.ShowProgress();
                    Page detailsPage = new Page();
                    bool result;
                    // Items built from gateway cards carry PaymentType "Card"; anything else opens
                    // bank details. The details page is pushed only if its view model's
                    // InitializeAsync returns true, and progress is hidden either way.
                    if (selectedInfo.PaymentType == "Card")
                    {
                        detailsPage = Startup.Instance.Container.Resolve<CardDetailsPage>();
                        var vmCardDetails = detailsPage.BindingContext as ViewModelBase;
                        result = await vmCardDetails.InitializeAsync(selectedInfo);
                    }
                    else
                    {
                        detailsPage = Startup.Instance.Container.Resolve<BankAccountDetailsPage>();
                        var vmBankDetails = detailsPage.BindingContext as ViewModelBase;
                        result = await vmBankDetails.InitializeAsync(selectedInfo);
                    }
                    if (result)
                    {
                        NavigationPage.SetHasNavigationBar(detailsPage, false);
                        await Mediator.Instance.RootNavigation.PushAsync(detailsPage);
                    }
                    DisplayService.HideProgress();
                }
            }
        }

        /// <summary>
        /// Pops this view model's Navigation rather than Mediator's root navigation, which the
        /// other commands push on.
        /// </summary>
        private async void ExecuteBackCommand(object e)
        {
            await Navigation.PopAsync();
        }
    }
}

/*
 * Lets the user pick a replacement for a payment method that is being removed. InitializeAsync
 * records the old card or bank account id, then lists every other bank account and gateway card as
 * BankInformation items. Picking an item, choosing check-free pay, or opening the add bank page
 * all pass oldAccountId and oldCardId onward. ReplacePayment calls the bank service and, on
 * success, refreshes Mediator's payment method and returns to the root page.
 */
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
    public class RemoveAccountPageViewModel : ViewModelBase
    {
        private List<BankInformation> accounts;
        private List<CardInformation> cards;
        private bool hasAccounts;
        private BankInformation oldAccount;
        private CardInformation oldCard;
        /// <summary>
        /// InitializeAsync sets only one of these two ids; the other stays 0 and is sent to the
        /// replace calls as it is.
        /// </summary>
        private long oldCardId;
        private long oldAccountId;

        public RemoveAccountPageViewModel()
        {
            ReplaceAccountSelectedCommand = new Command(ExecuteReplaceAccountSelectedCommand);
            CFPSelectedCommand = new Command(ExecuteCFPSelected);
            AccountSelectedCommand = new Command(ExecuteAccountSelected);
            BackCommand = new Command(ExecuteBackCommand);
        }

        public ICommand BackCommand { get; set; }
        public ICommand AccountSelectedCommand { get; set; }
        public ICommand CFPSelectedCommand { get; set; }
        public ICommand ReplaceAccountSelectedCommand { get; set; }

        public List<BankInformation> Accounts { get => accounts; set => SetProperty(ref accounts, value); }
        public List<CardInformation> Cards { get => cards; set => SetProperty(ref cards, value); }
        public bool HasAccounts { get => hasAccounts; set => SetProperty(ref hasAccounts, value); }

        /// <summary>
        /// Accepts two parameter shapes: ("Card", CardInformation) for a card, or a single
        /// BankInformation in parameters[0], whose cast to string yields null and so takes the else
        /// branch. Returns false only when the bank lookup fails.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            var paymentType = parameters[0] as string;
            var result = true;
            long oldPaymentMethodId = 0;
            if (paymentType == "Card")
            {
                oldCard = parameters[1] as CardInformation;
                oldPaymentMethodId = (oldCardId = oldCard.Id);
            }
            else
            {
                oldAccount = parameters[0] as BankInformation;
                oldPaymentMethodId = (oldAccountId = oldAccount.Id);
            }
            var banksResult = await BankService.GetBankAccountsAsync(Mediator.Instance.User.Id);
            if (banksResult.IsSuccess)
            {
                var bankAccounts = new List<BankInformation>();
                if (banksResult.Data.Count() > 0)
                {
                    bankAccounts.AddRange(banksResult.Data);
                }
                //Data for cards from PG 
                var pgCards = await PaymentsGatewayService.GetCardsAsync(Mediator.Instance.User.Id);
                if (pgCards.IsSuccess)
                {
                    var cardsDataFromPg = new List<CardInformation>();
                    cardsDataFromPg = pgCards.Data.ToList();
                    if (pgCards.Data.Count() > 0)
                    {
                        // Card names get their last four digits appended; for example, a card
                        // nicknamed Visa ending in 1234 shows as "Visa ...1234".
                        cardsDataFromPg.ForEach(x => bankAccounts.Add(new BankInformation() { Id = x.Id, NickName = x.NickName + " ..." + x.Last4Digits, PaymentType = "Card" }));
                    }
                }
                // The match is on Id alone, so the first item with the old id is removed whether
                // it is a bank account or a card.
                var anAccount = bankAccounts.FirstOrDefault(i => i.Id == oldPaymentMethodId);
                if (anAccount != null)
                {
                    bankAccounts.Remove(anAccount);
                }
                Accounts = bankAccounts;
                // This is false when the old method was the only one, for example a single card
                // being removed with no bank accounts.
                HasAccounts = Accounts.Count > 0;
            }
            else
            {
                await DisplayService.ShowError(banksResult.Message);
                result = false;
            }

            return result;
        }

        private async void ExecuteReplaceAccountSelectedCommand(object e)
        {
            var addBankPage = Startup.Instance.Container.Resolve<AddBankAccountPage>();
            var replaceBankPageViewModel = addBankPage.BindingContext as ViewModelBase;
            // Passes true, then the old account id, then the old card id, to the add bank page's
            // view model before pushing the page.
            replaceBankPageViewModel.Initialize(true, oldAccountId, oldCardId);
            NavigationPage.SetHasNavigationBar(addBankPage, false);
            await Mediator.Instance.RootNavigation.PushAsync(addBankPage);
        }

        private async void ExecuteAccountSelected(object e)
        {
            var selectedInfo = e as BankInformation;
            long newAccountId = 0;
            long newCardId = 0;

            // The new id goes into the slot that matches the item's kind and the other stays 0;
            // the request type is BankAccount for both kinds.
            if (selectedInfo.PaymentType == "Card")
            {
                newCardId = selectedInfo.Id;
            }
            else
            {
                newAccountId = selectedInfo.Id;
            }
            await ReplacePayment(PaymentMethodType.BankAccount, newAccountId, newCardId);
        }

        private async void ExecuteCFPSelected(object e)
        {
            // Check-free pay sends no new ids, only the old ones.
            await ReplacePayment(PaymentMethodType.CheckFreePay, null, null);
        }

        /// <summary>
        /// On success this refreshes Mediator's payment method and pops to the root; on failure it
        /// shows the response's Content. Progress is hidden on both paths.
        /// </summary>
        private async Task ReplacePayment(PaymentMethodType paymentMethod, long? newAccountId, long? newCardId)
        {
            DisplayService.ShowProgress();
            var result = await BankService.ReplacePaymentAsync(oldAccountId, newAccountId, oldCardId, newCardId, paymentMethod, Mediator.Instance.User.Id);
            if (result.IsSuccess)
            {
                if (result.IsSuccess)
                {
                    await Mediator.Instance.UpdatePaymentMethod();
                    await Mediator.Instance.RootNavigation.PopToRootAsync();
                }
            }
            else
            {
                await DisplayService.ShowError(result.Content);
            }
            DisplayService.HideProgress();
        }

        private async void ExecuteBackCommand(object e)
        {
            await Mediator.Instance.RootNavigation.PopAsync();
        }
    }
}

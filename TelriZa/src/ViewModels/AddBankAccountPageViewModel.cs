/*
 * Collects bank account details and enables adding only when every field is filled, the account
 * number equals its confirmation and IsAccepted is true; CanExecuteAdd holds the result and is
 * recomputed on each field or acceptance change. The add paths post the details through
 * BankService, broadcast the saved account as "BankAccountAdded" over MessagingCenter, then prune
 * and pop the root navigation stack based on its depth or the page beneath. The replace path swaps
 * the new details in for an old account and card, refreshes the Mediator's payment method and pops
 * to root. Initialize has to supply the old ids before ReplaceCommand runs; otherwise both stay 0.
 */
using TelriZa.Common;
using TelriZa.Library.Services;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using System;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class AddBankAccountPageViewModel : ViewModelBase
    {
        public AddBankAccountPageViewModel()
        {
            // Populate account types
            AccountTypes = new[]
            {
                StringResources.ACCOUNT_TYPE_CHECKING,
                StringResources.ACCOUNT_TYPE_SAVINGS
            };

            // Set init data
            BankInformation = new BankInformation();
            // The form starts on the first entry, the checking label, so AccountType is never
            // empty on a new form.
            BankInformation.AccountType = AccountTypes[0];

            AddBankAccountCommand = new Command(ExecuteAddBankAccount);
            AddCardCommand = new Command(ExecuteAddCreditCard);
            ReplaceCommand = new Command(ExecuteReplace);
            BackCommand = new Command(ExecuteBack);
        }

        private string[] accountTypes;
        public string[] AccountTypes
        {
            get { return accountTypes; }
            set
            {
                SetProperty(ref accountTypes, value);
            }
        }

        private BankInformation bankInformation;
        public BankInformation BankInformation
        {
            get { return bankInformation; }
            set
            {
                SetProperty(ref bankInformation, value);
                // Subscribes to the assigned instance so every field edit reruns the check, then
                // evaluates it once for the newly assigned data.
                bankInformation.PropertyChanged += OnBankInformationChanged;
                UpdateCanExecuteAdd();
            }
        }

        private bool isAccepted;
        public bool IsAccepted
        {
            get { return isAccepted; }
            set
            {
                SetProperty(ref isAccepted, value);
                UpdateCanExecuteAdd();
            }
        }

        private bool canExecuteAdd;
        public bool CanExecuteAdd
        {
            get { return canExecuteAdd; }
            set
            {
                SetProperty(ref canExecuteAdd, value);
            }
        }

        private bool isReplaceEnabled;
        public bool IsReplaceEnabled
        {
            get { return isReplaceEnabled; }
            set
            {
                SetProperty(ref isReplaceEnabled, value);
            }
        }

        /// <summary>
        /// Ids of the payment being replaced; only Initialize sets them and only ExecuteReplace
        /// reads them.
        /// </summary>
        long oldAccountId;
        long oldCardId;

        public ICommand AddBankAccountCommand { get; set; }
        public ICommand AddCardCommand { get; set; }
        public ICommand ReplaceCommand { get; set; }
        public ICommand BackCommand { get; set; }

        public override void Initialize(params object[] parameter)
        {
            // Set replace info
            if (parameter.Length > 0)
            {
                // Parameters must come in the order bool, long, long; unboxing needs those exact
                // boxed types, so a boxed int for an id throws InvalidCastException.
                IsReplaceEnabled = (bool)parameter[0];
                oldAccountId = (long)parameter[1];
                oldCardId = (long)parameter[2];
            }
        }

        void OnBankInformationChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateCanExecuteAdd();
        }

        void UpdateCanExecuteAdd()
        {
            // Example: with every field filled but AccountNo "123" and ConfirmAccountNo "124" this
            // is false; making them equal with IsAccepted true makes it true.
            CanExecuteAdd = BankInformation != null
                && !string.IsNullOrEmpty(BankInformation.Name)
                && !string.IsNullOrEmpty(BankInformation.AccountType)
                && !string.IsNullOrEmpty(BankInformation.RoutingNo)
                && !string.IsNullOrEmpty(BankInformation.AccountNo)
                && !string.IsNullOrEmpty(BankInformation.ConfirmAccountNo)
                && BankInformation.AccountNo == BankInformation.ConfirmAccountNo
                && IsAccepted;
        }

        async void ExecuteAddBankAccount(object e)
        {
            DisplayService.ShowProgress();
            // Converts the picker's display label into the form the service expects; the failure
            // branch converts it back so the picker shows a display label again.
            BankInformation.AccountType = TelriZa.Common.Utility.GetAccountType(bankInformation.AccountType);

            // Add bank account to db
            APIResponse<BankInformation> response = await BankService.AddBankAccountAsync(BankInformation, Mediator.Instance.User.Id);
            if (response.IsSuccess && response.Data != null)
            {
                // For deleting AddpaymentMethodPage/PaymentDetailsPage.........
                Page addPaymentMethodPage = new Page();

                // Send added account to subscriber
                Models.BankInformation bank = response.Data;
                bank.IsSelected = true;
                // Subscribers receive the new account already marked as selected.
                MessagingCenter.Send(this, "BankAccountAdded", bank);

                // Check if add bank account from AddPaymentMethodPage
                if (Navigation.NavigationStack.Count == 3)
                {
                    // The branch is picked from this view model's stack depth while pages are read
                    // from RootNavigation's stack; with a depth of 3, index 1 is the page directly
                    // beneath this one, which is removed so the pop lands on the first page.
                    addPaymentMethodPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    // Remove AddPaymentMethodPage from the stack
                    Mediator.Instance.RootNavigation.RemovePage(addPaymentMethodPage);
                    await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                    // Pop to PaymentMethodsPage (Refresh should come from subscriber)
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
                // Check if add bank account in SelectPaymentMethodPage from PanicFlowPage
                else if (Navigation.NavigationStack.Count == 4)
                {
                    // With a depth of 4, index 2 is the page beneath this one and index 1 is the
                    // page under that.
                    Page paymentMethodSelectionPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    Page paymentDetailsPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 3];

                    // Don't delete the page if it came from PanicFlowPage
                    if (paymentMethodSelectionPage is PaymentMethodSelectionPage && !(paymentDetailsPage is PanicFlowPage))
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                    }

                    // Re-initializes the view model of the PaymentMethodSelectionPage resolved
                    // from the Unity container before popping.
                    await (Startup.Instance.Container.Resolve<PaymentMethodSelectionPage>().BindingContext as ViewModelBase).InitializeAsync();
                    // Pop to AddBankAccountModalPage (Refresh should come from subscriber)
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
                // Check if add bank account in PaymentMethodSelectionPage
                else if (Navigation.NavigationStack.Count >= 5)
                {
                    Page paymentMethodSelectionPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    Page paymentDetailsPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 3];
                    Page anticipatedPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 4];

                    // With a depth of 5 or more, only the page beneath is removed when the fourth
                    // from the top is a PaymentDetailsPage or the page beneath is a
                    // PaymentMethodSelectionPage; otherwise the two pages beneath are removed, so
                    // the pop lands two levels lower.
                    if (anticipatedPage is PaymentDetailsPage || paymentMethodSelectionPage is PaymentMethodSelectionPage)
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                    }
                    else
                    {
                        Mediator.Instance.RootNavigation.RemovePage(paymentMethodSelectionPage);
                        Mediator.Instance.RootNavigation.RemovePage(paymentDetailsPage);
                    }

                    // Pop to AddBankAccountModalPage (Refresh should come from subscriber)
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
                else
                {
                    // Depths below 3 refresh the payment methods list and pop straight back to it.
                    await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                    // Pop to PaymentMethodsPage (Refresh should come from subscriber)
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
            }
            else
            {
                BankInformation.AccountType = TelriZa.Common.Utility.GetDisplayAccountType(bankInformation.AccountType);
                await DisplayService.ShowError(response.Message);
            }

            // Reached on both success and failure, after all awaited navigation or the error
            // dialog completes.
            DisplayService.HideProgress();
        }

        async void ExecuteAddCreditCard(object e)
        {
            DisplayService.ShowProgress();
            // Posts through the same bank service as ExecuteAddBankAccount, but chooses navigation
            // by the type of the page beneath rather than by stack depth, and does not mark the
            // account as selected.
            BankInformation.AccountType = TelriZa.Common.Utility.GetAccountType(bankInformation.AccountType);

            // Add bank account to db
            APIResponse<BankInformation> response = await BankService.AddBankAccountAsync(BankInformation, Mediator.Instance.User.Id);
            if (response.IsSuccess && response.Data != null)
            {
                // Send added account to subscriber
                MessagingCenter.Send(this, "BankAccountAdded", response.Data);

                // Index Count - 2 is the page directly beneath this one.
                Page lastPage = Mediator.Instance.RootNavigation.NavigationStack[Navigation.NavigationStack.Count - 2];

                if (lastPage is AddPaymentMethodPage || lastPage is SelectPaymentMethodPage || lastPage is PaymentMethodSelectionPage)
                {
                    // A PaymentMethodSelectionPage with IsSaveEnabled true is kept so the pop
                    // returns to it; the other matched pages are removed so the pop lands one
                    // level further down.
                    if (lastPage is AddPaymentMethodPage || lastPage is SelectPaymentMethodPage || !(lastPage as PaymentMethodSelectionPage).IsSaveEnabled)
                    {
                        Mediator.Instance.RootNavigation.RemovePage(lastPage);
                    }
                    // Pop to SelectPaymentMethodPage or PaymentMethodSelection (Refresh should come from subscriber)
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
                else
                {
                    await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                    // Pop to PaymentMethodsPage
                    await Mediator.Instance.RootNavigation.PopAsync();
                }
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        async void ExecuteReplace(object e)
        {
            DisplayService.ShowProgress();
            BankInformation.AccountType = TelriZa.Common.Utility.GetAccountType(bankInformation.AccountType);
            // Sends the ids stored by Initialize together with the new details.
            BaseAPIResponse response = await BankService.ReplaceNewPaymentAsync(oldAccountId, oldCardId, BankInformation, Mediator.Instance.User.Id);
            if (response.IsSuccess)
            {
                await Mediator.Instance.UpdatePaymentMethod();
                // On success the whole stack is unwound to the root page.
                await Mediator.Instance.RootNavigation.PopToRootAsync();
            }
            else
            {
                BankInformation.AccountType = TelriZa.Common.Utility.GetDisplayAccountType(bankInformation.AccountType);
                // This response type carries its error text in Content rather than Message.
                await DisplayService.ShowError(response.Content);
            }
            DisplayService.HideProgress();
        }

        async void ExecuteBack(object e)
        {
            // Leaves without saving; entered details are discarded.
            await Mediator.Instance.RootNavigation.PopAsync();
        }
    }
}

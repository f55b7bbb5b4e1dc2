/*
 * Shows a single bank account and handles its removal. InitializeAsync reloads the account from
 * BankService by user and account id. Removal first asks whether future payments depend on the
 * account. Without dependents, the user confirms through an action sheet, the account is deleted,
 * the payment methods list is reloaded and the page is popped. With dependents, RemoveAccountPage
 * is pushed instead.
 */
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Resources;
using TelriZa.Views;
using TelriZa.Views.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class BankAccountDetailsPageViewModel : ViewModelBase
    {
        private BankInformation account;

        public BankAccountDetailsPageViewModel()
        {
            RemoveAccountCommand = new Command(ExecuteRemoveAccount);
            BackCommand = new Command(ExecuteBackCommand);
        }
        #region commands
        public ICommand BackCommand { get; set; }
        public ICommand RemoveAccountCommand { get; set; }
        #endregion
        #region properties
        public BankInformation Account
        {
            get { return account; }
            set { SetProperty(ref account, value); }
        }
        #endregion
        #region methods

        /// <summary>
        /// Sets Account directly from the first argument without a service call. Anything that is
        /// not a BankInformation yields null.
        /// </summary>
        public override void Initialize(params object[] parameter)
        {
            Account = parameter[0] as BankInformation;
        }
        /// <summary>
        /// Expects a BankInformation at index 0 and reads its Id. It returns false and shows the
        /// message when the call fails or returns no data. Account is changed only on success.
        /// </summary>
        public override async Task<bool> InitializeAsync(params object[] parameters)
        { 
            var information = parameters[0] as BankInformation;
            bool result = true;
            // Takes the user id first and the account id second.
            var responseBankAccount = await BankService.GetBankAccountAsync(Mediator.Instance.User.Id, information.Id);
            if (responseBankAccount.IsSuccess && responseBankAccount.Data != null)
            {
                Account = responseBankAccount.Data;
            }
            else
            {
                result = false;
                await DisplayService.ShowError(responseBankAccount.Message);
            }
            return result;
        }
        /// <summary>
        /// Requires Account to be loaded. Progress is hidden after every outcome, including a
        /// cancelled action sheet.
        /// </summary>
        private async void ExecuteRemoveAccount(object e)
        {
            DisplayService.ShowProgress();
            // This call takes the account id first and the user id second, the reverse of
            // GetBankAccountAsync. A Data value of false means no future payments, so deletion may
            // proceed.
            var response = await BankService.CheckFuturePaymentAsync(Account.Id, Mediator.Instance.User.Id);
            if (response.IsSuccess)
            {
                if (!response.Data)
                {
                    // Only the destructive option string proceeds. Cancel or dismissal ends the
                    // flow without a message.
                    var action = await Application.Current.MainPage.DisplayActionSheet(StringResources.BANK_ACT_SHEET_TITLE, StringResources.CANCEL, StringResources.BANK_ACT_SHEET_OP);
                    if (action == StringResources.BANK_ACT_SHEET_OP)
                    {

                        var bankAccountDeleteResponse = await BankService.DeleteBankAccountAsync(Account.Id, Mediator.Instance.User.Id);
                        if (bankAccountDeleteResponse.IsSuccess)
                        {
                            // The payment methods list is reloaded before the pop, so it no longer
                            // shows the deleted account when it reappears.
                            _ = await (Mediator.Instance.PaymentMethodsPage.BindingContext as ViewModelBase).InitializeAsync();
                            _ = await Mediator.Instance.RootNavigation.PopAsync();
                        }
                        else
                        {
                            await DisplayService.ShowError(bankAccountDeleteResponse.Message);
                        }
                    }
                }
                else
                {
                    // Future payments exist, so removal moves to RemoveAccountPage, initialized
                    // with this account alone.
                    RemoveAccountPage removeAccountPage = Startup.Instance.Container.Resolve<RemoveAccountPage>();
                    var viewModel = removeAccountPage.BindingContext as ViewModelBase;
                    _ = await viewModel.InitializeAsync(Account);
                    NavigationPage.SetHasNavigationBar(removeAccountPage, false);
                    await Mediator.Instance.RootNavigation.PushAsync(removeAccountPage);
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
            _ = await Mediator.Instance.RootNavigation.PopAsync();
        }
        #endregion
    }
}

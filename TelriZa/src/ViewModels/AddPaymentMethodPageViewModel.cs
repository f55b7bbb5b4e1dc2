/*
 * Backs the screen for choosing which kind of payment method to add. It offers a CFP choice that
 * is broadcast and closes the screen, a bank option that opens the bank account page, and a card
 * option. The card option needs two sequential gateway calls, for the publishable key and then the
 * client secret, before the card page can be initialized and pushed. Any failed or empty response
 * shows that response's message and stops the flow.
 */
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
    public class AddPaymentMethodPageViewModel : ViewModelBase
    {
        public AddPaymentMethodPageViewModel()
        {
            AddBankClickedCommand = new Command(ExecuteAddBankClicked);
            AddCardClickedCommand = new Command(ExecuteAddCardClicked);
            CFPClickedCommand = new Command(ExecuteCFPClicked);
            BackCommand = new Command(ExecuteBack);

        }

        #region Commands
        public ICommand CFPClickedCommand { get; set; }
        public ICommand AddBankClickedCommand { get; set; }
        public ICommand AddCardClickedCommand { get; set; }
        public ICommand BackCommand { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Sends "CFPSelected" with this view model as the sender before popping, so subscribers
        /// are notified before the page leaves the stack.
        /// </summary>
        private async void ExecuteCFPClicked(object e)
        {
            Xamarin.Forms.MessagingCenter.Send<AddPaymentMethodPageViewModel>(this, "CFPSelected");
            _ = await Mediator.Instance.RootNavigation.PopAsync();
        }
        private async void ExecuteAddBankClicked(object e)
        {
            AddBankAccountPage addBankAccountPage = Startup.Instance.Container.Resolve<AddBankAccountPage>();
            NavigationPage.SetHasNavigationBar(addBankAccountPage, false);
            await Mediator.Instance.RootNavigation.PushAsync(addBankAccountPage);
        }

        /// <summary>
        /// The client secret is requested only after a non-null public key arrives. Progress stays
        /// visible during both calls and is hidden on every branch.
        /// </summary>
        private async void ExecuteAddCardClicked(object e)
        {
            DisplayService.ShowProgress();
            var response = await PaymentsGatewayService.GetPublicKeyAsync();
            if (response.IsSuccess)
            {
                if (response.Data != null)
                {
                    string stripePublicKey = response.Data;
                    var getClientSecretResponse = await PaymentsGatewayService.GetClientSecretAsync();
                    if (getClientSecretResponse.IsSuccess)
                    {
                        if (getClientSecretResponse.Data != null)
                        {
                            var clientSecret = getClientSecretResponse.Data;
                            AddCreditCardPage page = Startup.Instance.Container.Resolve<AddCreditCardPage>();
                            var viewModel = page.BindingContext as ViewModelBase;
                            // Forms the user's full name as first name, a space, and last name.
                            string name = Mediator.Instance.User.FirstName + " " + Mediator.Instance.User.LastName;
                            // Passes three arguments in the order name, client secret, public key.
                            // If the page's binding context is not a ViewModelBase, initialization
                            // is skipped and the page is still pushed.
                            viewModel?.Initialize(name, clientSecret, stripePublicKey);
                            NavigationPage.SetHasNavigationBar(page, false);
                            await Mediator.Instance.RootNavigation.PushAsync(page);

                        }
                        else
                            await DisplayService.ShowError(getClientSecretResponse.Message);
                    }
                    else
                        await DisplayService.ShowError(getClientSecretResponse.Message);
                }
                else
                    await DisplayService.ShowError(response.Message);
            }
            else
                await DisplayService.ShowError(response.Message);

            DisplayService.HideProgress();
        }
        private async void ExecuteBack(object e)
        {
            _ = await Mediator.Instance.RootNavigation.PopAsync();
        }

        #endregion
    }
}

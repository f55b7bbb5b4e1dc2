/*
 * Collects a lease ID and PIN, enables the next step only when both have the required lengths, and
 * looks the lease up for the current user. On success the lease details page is resolved from the
 * container, and its view model is given the returned data through Initialize. The page is then
 * pushed without a navigation bar. The other commands go back, open a contact page, or show a
 * snack bar built from the command parameter.
 */
using System;
using System.Windows.Input;
using TelriZa.Common;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TelriZa.Views.Settings;

namespace TelriZa.ViewModels
{
    public class LinkLeasePageViewModel : ViewModelBase
    {
        private const int PIN_LENGTH = 5;
        private const int LEASE_ID_LENGTH = 7;

        private string pin;
        private string leaseID;
        private bool canExecuteNext;


        public LinkLeasePageViewModel()
        {
            NextCommand = new Command(ExecuteNext);
            BackCommand = new Command(ExecuteBack);
            ContactEpCommand = new Command(ExecuteContact);
            ExecuteInfoCommand = new Command(ExecuteViewInfo);
        }

        public string Pin
        {
            get { return pin; }
            set
            {
                SetProperty(ref pin, value);
                // Every edit of Pin or LeaseID recomputes CanExecuteNext, so the flag tracks the
                // current text.
                SetCanExecuteNext();
            }
        }

        public string LeaseID
        {
            get { return leaseID; }
            set
            {
                SetProperty(ref leaseID, value);
                SetCanExecuteNext();
            }
        }

        public bool CanExecuteNext
        {
            get { return canExecuteNext; }
            set
            {
                SetProperty(ref canExecuteNext, value);
            }
        }

        public ICommand NextCommand { get; set; }

        public ICommand BackCommand { get; set; }

        public ICommand ContactEpCommand { get; set; }

        public ICommand ExecuteInfoCommand { get; set; }

        private async void ExecuteNext(object e)
        {
            DisplayService.ShowProgress();
            // Both values are upper-cased before the lookup, so the letter case the user typed
            // does not change what is sent.
            var response = await ContractService.GetLeaseDetailsByUniqueandPinCode(Mediator.Instance.User.Id, this.leaseID.ToUpper(), this.pin.ToUpper());
            if (response.IsSuccess)
            {
                // The page comes from the container so its binding context is already set; if that
                // context is not a ViewModelBase the page is pushed without data.
                var leaseDetailsPage = Startup.Instance.Container.Resolve<LeaseDetailsPage>();
                var leaseDetailsViewModel = leaseDetailsPage.BindingContext as ViewModelBase;
                if (leaseDetailsViewModel != null)
                {
                    leaseDetailsViewModel.Initialize(response.Data);
                }
                NavigationPage.SetHasNavigationBar(leaseDetailsPage, false);
                await Navigation.PushAsync(leaseDetailsPage);
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteViewInfo(object e)
        {
            await Mediator.Instance.ShowSnackBarPage(e);
        }

        private async void ExecuteBack(object e)
        {
            await Navigation.PopAsync();
        }

        private async void ExecuteContact(object e)
        {
            var epContactPage = Startup.Instance.Container.Resolve<TelriZaContactPage>();
            NavigationPage.SetHasNavigationBar(epContactPage, false);
            await Navigation.PushAsync(epContactPage);
        }

        private void SetCanExecuteNext()
        {
            // For example, Pin "AB12C" (5 characters) with LeaseID "A123456" (7 characters) gives
            // true, while a 6-character LeaseID or an empty Pin gives false. A whitespace-only
            // LeaseID is rejected, but a Pin of five spaces passes.
            this.CanExecuteNext =
                !string.IsNullOrEmpty(this.Pin)
                && !string.IsNullOrWhiteSpace(this.LeaseID)
                && this.Pin.Length == PIN_LENGTH
                && this.LeaseID.Length == LEASE_ID_LENGTH;
        }
    }
}

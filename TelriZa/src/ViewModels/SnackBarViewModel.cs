/*
 * Backs the help and support overlay and the account deletion form. Most commands open a web page,
 * the phone dialer or an email draft, and those wrapped in try blocks report failures through
 * DisplayService. The deletion form is enabled only while a password and confirmation text are
 * entered and no error message is set, and BgStateColor changes to match. The delete command signs
 * the user out and returns to the sign-in page when the service reports success.
 */
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using System;
using System.Windows.Input;
using System.Net.Mail;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class SnackBarViewModel : ViewModelBase
    {

        /// <summary>
        /// Unity fills this by property injection after construction, so it cannot be used inside
        /// the constructor.
        /// </summary>
        [Unity.Dependency]
        public IAuthenticaitonService AuthenticaitonService { get; set; }


        public SnackBarViewModel()
        {
            this.CallUsCommand = new Command(ExecuteCallUsCommand);
            this.EmailUsCommand = new Command(ExecuteEmailUsCommand);
            this.SupportCenterCommand = new Command(ExecuteSupportCenterCommand);
            this.SnackCloseCommand = new Command(ExecuteSnackCloseCommand);
            this.MoneyFidelityCommand = new Command(ExecuteMoneyFidelityCommand);
            this.MoneyGramCommand = new Command(ExecuteMoneyGramCommand);
            this.TapForMoreCommand = new Command(ExecuteTapForMoreCommand);
            this.TapForCotactUsCommand = new Command(ExecuteTapForCotactUsCommand);
            this.DeleteAccountCommand = new Command(ExecuteDeleteAccount);
            this.ShowHideTapCommand = new Command(ExecuteShowHideTapCommand);

            // Runs once so that CanExecuteNext and BgStateColor start in the disabled state while
            // both text fields are still empty.
            this.UpdateCanExecuteNext();

        }

        public ICommand CallUsCommand { get; set; }
        public ICommand EmailUsCommand { get; set; }
        public ICommand SnackCloseCommand { get; set; }
        public ICommand SupportCenterCommand { get; set; }
        public ICommand MoneyGramCommand { get; set; }
        public ICommand MoneyFidelityCommand { get; set; }
        public ICommand CFPClickedCommand { get; set; }
        public ICommand TapForMoreCommand { get; set; }
        public ICommand TapForCotactUsCommand { get; set; }
        public ICommand DeleteAccountCommand { get; set; }
        public ICommand ShowHideTapCommand { get; }

        bool _isPasswordShow;
        string password;
        string deleteText;
        string errorMessage;
        bool canExecuteNext;
        Color bgStateColor;



        public void ExecuteShowHideTapCommand(object e)
        {
            IsPasswordShow = !IsPasswordShow;
        }

        /// <summary>
        /// ShowHideIcon is derived from this flag, so the setter raises both notifications.
        /// </summary>
        public bool IsPasswordShow
        {
            get => _isPasswordShow;
            set
            {
                _isPasswordShow = value;
                OnPropertyChanged("IsPasswordShow");
                OnPropertyChanged("ShowHideIcon");
            }
        }

        public string ShowHideIcon => IsPasswordShow ? "viewoff.png" : "viewon.png";

        public string Password { get => password; set { SetProperty(ref password, value); UpdateCanExecuteNext(); } }

        public string DeleteText { get => deleteText; set { SetProperty(ref deleteText, value); UpdateCanExecuteNext(); } }

        public string ErrorMessage { get => errorMessage; set => SetProperty(ref errorMessage, value); }

        public bool CanExecuteNext { get => canExecuteNext; set => SetProperty(ref canExecuteNext, value); }

        public Color BgStateColor { get => bgStateColor; set => SetProperty(ref bgStateColor, value); }

        /// <summary>
        /// Password and DeleteText must both be non-empty and ErrorMessage must be empty. Setting
        /// ErrorMessage does not rerun this, so a new error only affects CanExecuteNext at the next
        /// Password or DeleteText change. For example, Password 'x' with an empty DeleteText gives
        /// false and picks SmokeBrd.
        /// </summary>
        public void UpdateCanExecuteNext()
        {
            CanExecuteNext = !String.IsNullOrEmpty(Password) && String.IsNullOrEmpty(ErrorMessage) && !String.IsNullOrEmpty(DeleteText);
            if (CanExecuteNext)
            {
                BgStateColor = (Color)Application.Current.Resources["Midnight"];

            }
            else
            {
                BgStateColor = (Color)Application.Current.Resources["SmokeBrd"];
            }
        }

        /// <summary>
        /// Closes the overlay by popping the top modal page from the root navigation without
        /// animation.
        /// </summary>
        async void ExecuteSnackCloseCommand(object e)
        {
            await Mediator.Instance.RootNavigation.PopModalAsync(false);
        }

        /// <summary>
        /// Opens the support page through Xamarin.Essentials.Browser; any exception while opening
        /// it shows a short error instead.
        /// </summary>
        private async void ExecuteSupportCenterCommand(object e)
        {
            try
            {
                await Xamarin.Essentials.Browser.OpenAsync("https://support.paydesk.example/hc/en-us");
            }
            catch (Exception ex)
            {
                await this.DisplayService.ShowError("Not found ...");
            }
        }

        private async void ExecuteTapForCotactUsCommand(object e)
        {
            try
            {
                await Xamarin.Essentials.Browser.OpenAsync("https://support.paydesk.example/hc/en-us/articles/360019989199");
            }
            catch (Exception ex)
            {
                await this.DisplayService.ShowError("Not found ...");
            }
        }


        private async void ExecuteCallUsCommand(object e)
        {
            try
            {
                // Keeps only the digits of the tapped text, so '+1 (12) 34-5' dials '112345'; a
                // null parameter or a dialer failure ends in the catch.
                var num = Regex.Replace((e.ToString()), "[^0-9]", "");
                PhoneDialer.Open(num);
            }
            catch (Exception ex)
            {
                await this.DisplayService.ShowError("Close ...");
            }
        }

        /// <summary>
        /// Does nothing beyond showing and hiding progress unless CanExecuteNext holds.
        /// </summary>
        private async void ExecuteDeleteAccount(object e)
        {
            DisplayService.ShowProgress("Deleting Account...");

            if (CanExecuteNext)
            {
                bool status = false;


                try
                {
                    // The continuation runs when DeleteAccount finishes and sets the captured
                    // status flag only on success, after clearing local storage, the current user
                    // and the sign-in state and then going to the sign-in page. Reading
                    // task.Result rethrows a service failure, which reaches the catch below.
                    await AuthenticaitonService.DeleteAccount(Password).ContinueWith((task) =>
                    {

                        if (task.Result.IsSuccess)
                        {
                            status = true;
                            LocalStore.ClearStore();
                            Mediator.Instance.User = null;
                            AuthenticaitonService.SignOut();

                            Startup.Instance.NavigateToSignInPage();
                        }
                    });

                    // Any result other than success, including a rejected password, ends in this
                    // alert.
                    if (!status)
                        await this.DisplayService.ShowAlert("Please check your password and try again!");
                }
                catch
                {
                    await this.DisplayService.ShowError("We could not delete your account, Please contact Paydesk admin!");

                }



            }

            DisplayService.HideProgress();

        }
        private async void ExecuteEmailUsCommand(object e)
        {
            try
            {
                // MailAddress throws on text that is not a valid address, and the catch reports
                // this as an error instead of opening a draft.
                MailAddress mailAddress = new MailAddress(e.ToString());
                if (mailAddress.Address != null && mailAddress.Address.Length > 0)
                {
                    var message = new EmailMessage
                    {
                        Subject = "Individual Resident Inquiry.",

                        To = new System.Collections.Generic.List<string>() { mailAddress.Address }
                    };
                    await Email.ComposeAsync(message);
                }
            }
            catch (Exception ex)
            {
                await this.DisplayService.ShowError("Incorrect Email Eddress");
            }

        }

        /// <summary>
        /// Opens a fixed page in the browser and has no error handling of its own.
        /// </summary>
        private async void ExecuteTapForMoreCommand(object e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://www.paydesk.example/individual-residents");
        }


        private async void ExecuteMoneyGramCommand(object e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://www.moneygram.com/mgo/us/en/locations");
        }

        private async void ExecuteMoneyFidelityCommand(object e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://www.fidelityexpress.co/find-a-location");
        }
    }
}

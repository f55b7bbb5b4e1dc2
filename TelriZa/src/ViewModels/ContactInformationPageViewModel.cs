/*
 * Collects a new user's contact details at the end of registration and creates the account. The
 * Create action is enabled only when phone number, first name and last name are non-empty and the
 * terms switch is on. That check runs again whenever the User object raises PropertyChanged or
 * IsAccepted flips. Initialize receives the User from the previous step. Creating it calls
 * UserService.AddUserAsync and then, depending on the response, goes to the home page or the
 * sign-in page. The terms and license commands push their pages while a progress indicator shows.
 */
using System;
using System.Windows.Input;
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class ContactInformationPageViewModel : ViewModelBase
    {
        #region Fields
        private User user;
        private bool canExecuteCreate;
        private bool isAccepted;
        #endregion

        #region Constructor
        public ContactInformationPageViewModel()
        {
            CreateUserCommand = new Command(ExecuteCreate);
            TermsCommand = new Command(ExecuteTerms);
            LicenseCommand = new Command(ExecuteLicense);
            BackCommand = new Command(ExecuteBack);
            SwitchToggledCommand = new Command(ExecuteSwitchToggle);
        }
        #endregion

        #region Public properties
        public ICommand CreateUserCommand { get; set; }
        public ICommand TermsCommand { get; set; }
        public ICommand LicenseCommand { get; set; }
        public ICommand SwitchToggledCommand { get; set; }
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Setting User subscribes to the new object's PropertyChanged, so any later edit to it
        /// re-runs the Create check. The value is dereferenced right away, so assigning null
        /// throws.
        /// </summary>
        public User User
        {
            get { return user; }
            set 
            {
                SetProperty(ref user, value); 
                user.PropertyChanged += OnUserPropertyChanged;
                UpdateCanExecuteCreate();
            }
        }

        /// <summary>
        /// Set only by UpdateCanExecuteCreate. CreateUserCommand is built without a can-execute
        /// delegate, so this flag alone tracks whether creation is allowed.
        /// </summary>
        public bool CanExecuteCreate
        {
            get { return canExecuteCreate; }
            set { SetProperty(ref canExecuteCreate, value); }
        }

        public bool IsAccepted
        {
            get { return isAccepted; }
            set
            {
                SetProperty(ref isAccepted, value);
                UpdateCanExecuteCreate();
            }
        }
        #endregion

        #region Overrides
        public override void Initialize(params object[] parameter)
        {
            // The first parameter must be a User. Anything else casts to null, and the User setter
            // then throws.
            User = parameter[0] as User;
            DisplayService.HideProgress();
        }
        #endregion

        #region Private methods
        private async void ExecuteCreate()
        {
            DisplayService.ShowProgress();
            // The progress indicator stays visible for the whole request and for the navigation
            // that follows.
            var response = await UserService.AddUserAsync(User);
            
            if (response.IsSuccess)
            {
                Mediator.Instance.IsNewUser = true;
                await Startup.Instance.LoadHomePage(true);
            }
            else
            {
                await DisplayService.ShowError(response.Message);
                // On failure the message is always shown. Code 608 then opens the sign-in page and
                // code 409 loads the home page. Any other code only shows the message.
                if (response.Code == 608)
                {
                    Startup.Instance.NavigateToSignInPage();
                }
                if (response.Code == 409)
                {
                    await Startup.Instance.LoadHomePage(true);
                }
            }

            // Runs after both the success and the failure branches, so the progress indicator is
            // hidden and the stack is popped to its root in every case.
            DisplayService.HideProgress();
            await Navigation.PopToRootAsync();
        }

        private async void ExecuteTerms()
        {
            DisplayService.ShowProgress();

            var tcPage = Startup.Instance.Container.Resolve<TermsAndConditionsPage>();
            NavigationPage.SetHasNavigationBar(tcPage, false);
            // With no page-level Navigation the terms page is shown modally on the root
            // navigation. Otherwise it is pushed onto the current stack.
            if (Navigation == null)
            {
                await Mediator.Instance.RootNavigation.PushModalAsync(tcPage, false);
            }
            else
            {
                await Navigation.PushAsync(tcPage, false);
            }

            DisplayService.HideProgress();
        }

        private async void ExecuteLicense()
        {
            DisplayService.ShowProgress();

            var licensePage = Startup.Instance.Container.Resolve<LicenseAgreementPage>();
            NavigationPage.SetHasNavigationBar(licensePage, false);
            await Navigation.PushAsync(licensePage);

            DisplayService.HideProgress();
        }

        private void OnUserPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateCanExecuteCreate();
        }

        private void UpdateCanExecuteCreate()
        {
            // Example: FirstName "Ann", LastName "Lee" and an empty PrimaryPhoneNumber give false
            // even when IsAccepted is true. All four conditions must hold.
            CanExecuteCreate = !String.IsNullOrEmpty(User.PrimaryPhoneNumber) &&
                               !String.IsNullOrEmpty(User.FirstName) &&
                               !String.IsNullOrEmpty(User.LastName) &&
                               IsAccepted;
        }

        public void ExecuteSwitchToggle()
        {
            // Flipping through the property, not the field, makes the IsAccepted setter re-run the
            // Create check.
            IsAccepted = !IsAccepted;
        }

        private async void ExecuteBack(object e)
        {
            if (await DisplayService.DisplayAlert("Rentora", "Are you sure you want to exit account registration? you can sign back in with this email and password anytime and pick up where you left off", "Exit Registration", "Continue"))
            {
                // Reloads the app only when the alert returns true for the first button. Otherwise
                // registration continues unchanged.
                Startup.Instance.Reload();
            }
        }
        #endregion
    }
}

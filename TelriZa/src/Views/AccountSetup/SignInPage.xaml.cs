/*
 * Code-behind for the sign-in screen that uses one AccountSetupPageViewModel as both binding
 * context and field, gives it the page's Navigation and resets its display state when built. Entry
 * events go through ValidateAccount to turn CanExecuteNext on or off, and SignIn passes the typed
 * email and password to the view model only when no error message is set.
 */
using System;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels.AccountSetup;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.Xaml;


namespace TelriZa.Views.AccountSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : ContentPage
    {
        public AccountSetupPageViewModel viewModel;

        public SignInPage(AccountSetupPageViewModel viewModel)
        {
            InitializeComponent();
            Page.SetUseSafeArea(On<iOS>(), true);
            BindingContext = viewModel;
            this.viewModel = viewModel;
            viewModel.Navigation = Navigation;
            // ResetState reads the viewModel field, so it must run after that field is assigned.
            ResetState();
        }



        #region Methods

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // Set status bar color
            Color statusbarColor = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusbarColor);

            base.OnAppearing();
        }


        void ValidateAccount(System.Object sender, System.EventArgs e)
        {
            // If either field is non-empty, errors are cleared and the view model recomputes
            // CanExecuteNext. Next is forced off only when both fields are empty.
            if (!string.IsNullOrEmpty(password.Text) || !string.IsNullOrEmpty(viewModel.Email))
            {
                viewModel.ErrorMessage = "";
                viewModel.EmailErrorMessage = null;
                viewModel.UpdateCanExecuteNext();
                return;
            }
            viewModel.CanExecuteNext = false;
        }


        void SignIn(System.Object sender, System.EventArgs e)
        {

            // A null or empty ErrorMessage counts as no error. Any set message blocks the call.
            if (String.IsNullOrEmpty(viewModel.ErrorMessage))
            {
                viewModel.ExecuteCreateAccount(email.Text, password.Text);
            }
        }


        void ResetState()
        {
            viewModel.TextColor = (Color)Application.Current.Resources["SmokeBrd"];
            viewModel.EmailErrorColor = (Color)Application.Current.Resources["SmokeBrd"];
            viewModel.TogglePlaceHolder = true;
            // This flips the current value instead of setting a fixed one, so the result depends
            // on the view model's state before the page was built.
            viewModel.IsPasswordShow = !viewModel.IsPasswordShow;
            viewModel.CanExecuteNext = false;
            viewModel.ErrorMessage = "";
        }
    }

   #endregion
}

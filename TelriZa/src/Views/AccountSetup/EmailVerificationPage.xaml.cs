/*
 * Shows the email verification step using a view model supplied by the caller. The constructor
 * gives that view model this page's Navigation and binds to it. Each appearance hides the
 * navigation bar and sets the status bar color, and the back button calls the platform service's
 * Minimize instead of leaving.
 */
using TelriZa.Services;
using TelriZa.ViewModels.AccountSetup;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.AccountSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationPage : ContentPage
    {
        public AccountSetupPageViewModel viewModel;
        public EmailVerificationPage(AccountSetupPageViewModel viewModel)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            this.viewModel = viewModel;
            // Overwrites any Navigation the shared view model already held, so its navigation acts
            // on this page's stack.
            this.viewModel.Navigation = Navigation;
            BindingContext = this.viewModel;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The cast and the indexer throw if the "White" resource is missing or is not a Color.
            var color = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            base.OnAppearing();
        }

        private void OnPinFocused(object sender, FocusEventArgs e)
        {
            ViewPin.SetFocus();
        }

        private void OnPinUnFocused(object sender, FocusEventArgs e)
        {
            ViewPin.SetUnFocus();
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            DependencyService.Get<IPlatformService>().Minimize();

            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }
    }
}

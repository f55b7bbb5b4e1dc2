/*
 * Binds the given view model to this page, shares the page's navigation with that view model and a
 * shared mediator, and on each appearance hides the navigation bar and tints the status bar.
 */
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TelriZa.Views
{
    public partial class BankAccountDetailsPage: ContentPage
    {
        public BankAccountDetailsPage(BankAccountDetailsPageViewModel viewModel)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            BindingContext = viewModel;
            // Both assignments replace any navigation held before.
            viewModel.Navigation = Navigation;
            TelriZa.Views.Common.Mediator.Instance.SettingsPageNavigation = Navigation;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // Throws if the resources lack a Rhino entry or it isn't a Color.
            Color navigationColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(navigationColor);

            base.OnAppearing();
        }
    }
}

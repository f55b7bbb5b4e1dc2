/*
 * Shows a card details screen bound to the supplied view model, and shares the page's navigation
 * with that view model and with a shared mediator instance. Each time the page appears, it hides
 * the navigation bar and sets the status bar color.
 */
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardDetailsPage : ContentPage
    {
        public CardDetailsPage(PaymentMethodDetailsPageViewModel viewModel)
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            BindingContext = viewModel;
            // The view model can only navigate after this assignment.
            viewModel.Navigation = this.Navigation;
            Common.Mediator.Instance.SettingsPageNavigation = Navigation;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The cast throws if the "Rhino" resource is missing or is not a Color.
            var color = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }
    }
}

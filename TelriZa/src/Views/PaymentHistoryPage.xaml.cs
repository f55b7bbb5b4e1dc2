/*
 * Code-behind for a page whose injected view model is bound and handed the page's Navigation; each
 * time the page appears it hides the navigation bar and tints the status bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using TelriZa.ViewModels;
using TelriZa.Services;

namespace TelriZa.Views
{
    public partial class PaymentHistoryPage : ContentPage
    {
        public PaymentHistoryPage(PaymentHistoryPageViewModel viewModel)
        {
            InitializeComponent();

            PagePaymentHistory.On<iOS>().SetUseSafeArea(true);

            BindingContext = viewModel;
            // Gives the view model this page's navigation stack.
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            
            // The cast fails if the "Midnight" resource is not a Color.
            Color statusBarColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(statusBarColor);

            base.OnAppearing();
        }
    }
}

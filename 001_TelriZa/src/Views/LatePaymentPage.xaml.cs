using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class LatePaymentPage : ContentPage
    {
        public LatePaymentPage(LatePaymentPageViewModel viewModel)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            var _backgorundColor = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(_backgorundColor);
            if(Device.RuntimePlatform == Device.iOS && On<Xamarin.Forms.PlatformConfiguration.iOS>().UsingSafeArea())
            {
                GridRoot.Margin = new Thickness(0, 0, 0, -ViewMeasurements.HOME_HEIGHT);
            }

            base.OnAppearing();
        }
    }
}

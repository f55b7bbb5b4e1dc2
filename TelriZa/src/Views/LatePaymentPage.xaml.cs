/*
 * Sets up the late payment page: the constructor builds the view, turns on the iOS safe area, and
 * gives the injected view model the page's navigation and the binding context. On each appearance
 * it hides the navigation bar and tints the status bar from the "Midnight" resource.
 */
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TelriZa.Views.Common;
using Xamarin.Forms.Xaml;
using Unity;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatePaymentPage : ContentPage
    {
        [InjectionConstructor]
        public LatePaymentPage(LatePaymentPageViewModel viewModel)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var _backgorundColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(_backgorundColor);
            if(Device.RuntimePlatform == Device.iOS && On<Xamarin.Forms.PlatformConfiguration.iOS>().UsingSafeArea())
            {
                // The negative bottom margin of HOME_HEIGHT lets the root grid extend into the
                // bottom strip that the safe area would otherwise leave empty.
                GridRoot.Margin = new Thickness(0, 0, 0, -ViewMeasurements.HOME_HEIGHT);
            }

            base.OnAppearing();
        }
    }
}

/*
 * A settings page that gets its view model from the caller, hides the navigation bar and sets a
 * dark status bar on appearing, then restores a light status bar on disappearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

using TelriZa.ViewModels;
using TelriZa.Services;

namespace TelriZa.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage(ProfilePageViewModel viewModel)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Passing this page's navigation to the view model lets it navigate from this page.
            viewModel.Navigation = Navigation;
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var statusBarColor = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(statusBarColor);

            if (Device.RuntimePlatform == Device.iOS && On<iOS>().UsingSafeArea())
            {
                // On iOS with the safe area on, a negative bottom margin of HOME_HEIGHT pulls the
                // root grid down into the bottom padding.
                GridRoot.Margin = new Thickness(0, 0, 0, -Common.ViewMeasurements.HOME_HEIGHT);
            }
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Reverses the status bar change made in OnAppearing.
            var statusBarColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);
            base.OnDisappearing();
        }
    }
}

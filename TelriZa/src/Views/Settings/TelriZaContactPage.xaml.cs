/*
 * A settings page that, while shown, hides its navigation bar and sets a light status bar colored
 * from the app's "White" resource, then sets a dark one from "Rhino" when it disappears. The back
 * handler pops it off the navigation stack.
 */
using TelriZa.Resources;
using TelriZa.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Settings
{
    public partial class TelriZaContactPage
    {
        public TelriZaContactPage()
        {
            InitializeComponent();
            // Keeps content inside the iOS safe area, clear of the notch and status bar.
            On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var color = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Both resource keys must exist in the app resources, or this lookup throws.
            var color = (Color) Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);
            base.OnDisappearing();
        }

        private async void OnBackClicked(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}

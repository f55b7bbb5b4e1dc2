/*
 * Shows the notification settings screen bound to an injected view model. Each time the page
 * appears it hides the navigation bar and tints the status bar, and the back handler pops the
 * page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

using TelriZa.ViewModels;
using TelriZa.Services;

namespace TelriZa.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class NotificationSettingsPage : ContentPage
	{
		public NotificationSettingsPage(NotificationSettingsPageViewModel viewModel)
		{
			InitializeComponent ();
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
			// Gives the view model this page's navigation stack before the view model becomes the
			// binding context.
			viewModel.Navigation = Navigation;
			BindingContext = viewModel;
		}

		protected override void OnAppearing()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			
			// Update the state bar colors.
			Color color = (Color)Application.Current.Resources["Rhino"];
			// Passes the app-wide "Rhino" resource color to the platform status bar service.
			DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

         	base.OnAppearing();
		}

		private async void OnBackClicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
	}
}

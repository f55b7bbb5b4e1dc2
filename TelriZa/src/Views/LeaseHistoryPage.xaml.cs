/*
 * The constructor builds the coded layout, enables the iOS safe area, and gives the injected view
 * model the page's navigation before binding it. Each appearance hides the navigation bar and sets
 * a light status bar colored from "Rhino".
 */
using TelriZa.Services;
using TelriZa.ViewModels.Lease;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Unity;

namespace TelriZa.Views
{
	public partial class LeaseHistoryPage : ContentPage
	{
		[InjectionConstructor]
		public LeaseHistoryPage(LeaseHistoryPageViewModel viewModel)
		{
			InitializeComponent();
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			viewModel.Navigation = this.Navigation;
			BindingContext = viewModel;
		}

		protected override void OnAppearing()
		{
			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			Color clrPageBg = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
			DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(clrPageBg);
			base.OnAppearing();
		}
	}
}

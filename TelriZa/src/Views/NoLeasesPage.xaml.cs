/*
 * Page with two tiles bound to a view model; the constructor gives the view model this page's
 * Navigation and sets the tile titles, and each appearance restyles the status bar, hides the
 * navigation bar and asks the view model to load the user.
 */
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoLeasesPage : ContentPage
    {
        private NoLeasesPageViewModel viewModel;

        public NoLeasesPage(NoLeasesPageViewModel viewModel)
        {
            InitializeComponent();
            iOSPage.SetUseSafeArea(On<iOS>(), true);
            this.viewModel = viewModel;
            this.viewModel.Navigation = this.Navigation;
            BindingContext = viewModel;

			// The "\n" fills the resource string's format placeholder, splitting each title across
			// two lines.
			TileViewLeases.Title = string.Format(StringResources.VIEW_LEASE_DETAILS, "\n");
			TileLinkLease.Title = string.Format(StringResources.LINK_NEW_LEASE, "\n");
        }

        protected override void OnAppearing()
        {
            // The cast throws if "Midnight" is missing from the application resources or is not a
            // Color.
            Color color = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);
            NavigationPage.SetHasNavigationBar(this, false);
            viewModel.LoadUser();
            base.OnAppearing();
        }
	}
}

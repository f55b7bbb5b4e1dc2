/*
 * Page for removing an account: the constructor binds the supplied view model and gives it this
 * page's navigation, and each appearance hides the navigation bar and colors the status bar.
 */
using System;
using Xamarin.Forms;

namespace TelriZa.Views {
    public partial class RemoveAccountPage : global::Xamarin.Forms.ContentPage {
        public RemoveAccountPage (TelriZa.ViewModels.RemoveAccountPageViewModel viewModel)
		{
			InitializeComponent ();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            BindingContext = viewModel;
			// Lets the view model navigate without holding a reference to the page.
			viewModel.Navigation = Navigation;
		}

        /// <summary>
        /// Set by Unity property injection after construction, so it is still null inside the
        /// constructor.
        /// </summary>
        [Unity.Dependency]
        public TelriZa.Services.IDisplayService DisplayService { get; set; }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Throws if the resources lack a Rhino entry or it is not a Color.
            Color titleColor = (Color)Application.Current.Resources["Rhino"];
            Xamarin.Forms.DependencyService.Get<TelriZa.Services.IStatusBarService>().SetStatusBarLightColor(titleColor);
            base.OnAppearing();
        }

        private void OnCFPClicked(object sender, EventArgs e)
        {
        }
    }
}

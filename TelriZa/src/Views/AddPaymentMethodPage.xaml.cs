/*
 * Page for adding a payment method, bound to an injected view model that receives the page's
 * navigation and is also reachable through the shared Mediator. Each time it appears, it hides the
 * navigation bar and sets the status bar color.
 */
using System;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views.Common;

using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPaymentMethodPage : ContentPage
    {
        /// <summary>
        /// Unity fills this by property injection after the constructor runs, so it is unset inside
        /// the constructor.
        /// </summary>
        [Dependency]
        public IDisplayService DisplayService { get; set; }

        public AddPaymentMethodPage(AddPaymentMethodPageViewModel viewModel)
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            BindingContext = viewModel;
            viewModel.Navigation = Navigation;

            // Passing a newline as the format argument splits the tile title over two lines.
            OptionCFP.Title = string.Format(StringResources.TILE_USE_CHECKFREE_PAY, "\n");

            // Each newly constructed page overwrites the Mediator's reference to the previous one.
            Mediator.Instance.AddPaymentMethodPage = this;
        }

        protected override void OnAppearing()
        {
            // This runs on every appearance, not once, so the bar stays hidden when the user
            // returns to this page.
            NavigationPage.SetHasNavigationBar(this, false);

            var statusBarColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);

            base.OnAppearing();
        }

        private void OnCFPClicked(object sender, EventArgs e)
        {

        }
    }
}

/*
 * Shows a lease details page bound to an injected view model, and restyles the bar area each time
 * it appears.
 */
using TelriZa.Services;
using TelriZa.ViewModels;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaseDetailsPage : ContentPage
    {
        /// <summary>
        /// Marks this constructor for Unity to call when resolving the page, supplying the view
        /// model.
        /// </summary>
        [InjectionConstructor]
        public LeaseDetailsPage(LeaseDetailsPageViewModel viewModel)
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
            // Lets the view model navigate through this page's navigation stack.
            viewModel.Navigation = Navigation;
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The cast fails if the "Rhino" resource is not a Color.
            Color color = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }
    }
}

/*
 * Shows payment methods bound to an injected view model and stores itself on the shared mediator
 * instance. On every appearance it passes its Navigation to the view model again, hides the
 * navigation bar and sets the status bar colour. The click handler resolves a contact page from
 * the Unity container and pushes it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.ViewModels;
using TelriZa.Views.Settings;
using Unity;
using TelriZa.Services;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodsPage : ContentPage
    {
        [Unity.Dependency]
        public IDisplayService DisplayService { get; set; }

        private PaymentMethodsPageViewModel viewModel;
        public PaymentMethodsPage(PaymentMethodsPageViewModel viewModel)
        {
            InitializeComponent();
            Common.Mediator.Instance.PaymentMethodsPage = this;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            this.viewModel = viewModel;
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            // Set again here, not only in the constructor, so the view model uses the page's
            // current navigation.
            viewModel.Navigation = Navigation;

            NavigationPage.SetHasNavigationBar(this, false);
            // The indexer throws if the "Rhino" key is missing, and the cast throws if the value
            // is not a Color.
            var color = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            base.OnAppearing();
        }

        async void OnCFPClicked(object sender, System.EventArgs e)
        {
            // Resolving through the container lets Unity fill the page's dependencies.
            var findAgentPage = Startup.Instance.Container.Resolve<FindAgentContactPage>();
            NavigationPage.SetHasNavigationBar(findAgentPage, false);
            await Navigation.PushAsync(findAgentPage);
        }
    }
}

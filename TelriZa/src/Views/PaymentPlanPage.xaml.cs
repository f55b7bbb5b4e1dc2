/*
 * Hosts the payment plan lists: the constructor installs the code-built templates for PlansLayout
 * and SubPlansLayout, binds the injected view model, hands it the page's Navigation and listens
 * for size changes. OnSizeChanged tells the view model how wide each plan tile should be so that
 * two fit across. On appearing the navigation bar is hidden, a dark status bar in Midnight is
 * requested, and on iOS with safe area the root grid reaches down by HOME_HEIGHT.
 */
using System;
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Unity;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanPage : ContentPage
    {
        public const double VIEW_MARGIN = 16.00;
        public const double TILE_MARGIN = 32.00;

        PaymentPlanPageViewModel viewModel;
        [InjectionConstructor]
        public PaymentPlanPage(PaymentPlanPageViewModel viewModel)
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(PlansLayout, CreatePlanTileTemplate());
            BindableLayout.SetItemTemplate(SubPlansLayout, new DataTemplate(CreateSubPlanTile));

            On<iOS>().SetUseSafeArea(true);

            BindingContext = viewModel;
            this.viewModel = viewModel;

            this.viewModel.Navigation = Navigation;

            SizeChanged += OnSizeChanged;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            Color c = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(c);

            if (Device.RuntimePlatform == "iOS" && On<iOS>().UsingSafeArea())
            {
                // A negative bottom margin lets the grid extend beneath the bottom safe-area
                // inset.
                GridRoot.Margin = new Thickness(0,0,0,-Views.Common.ViewMeasurements.HOME_HEIGHT);
            }

            base.OnAppearing();
        }

        void OnSizeChanged(object sender, EventArgs e)
        {
            // Width stays -1 until the page is laid out, so the early size events are ignored.
            if(this.Width> 0)
            {
                // Two tiles per row after the margins: a 400-wide page gives (400 - 16 - 32) / 2 =
                // 176.
                viewModel.PlanTileViewWidth = (this.Width - VIEW_MARGIN - TILE_MARGIN) / 2;
            }
        }
    }
}

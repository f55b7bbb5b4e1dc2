/*
 * Builds the panic flow page: the constructor binds the view model, hands it this page's
 * navigation and fills the header and tile texts, and each time the page appears it hides the
 * navigation bar, sets a dark status bar and, on iOS, adjusts the root grid's bottom margin.
 */
using System;
using TelriZa.Services;
using TelriZa.Views.Common;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanicFlowPage : ContentPage
    {
        public PanicFlowPage(PanicFlowPageViewModel viewModel)
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;

            // The argument fills the header's format placeholder: a line break on phones, a space
            // on other idioms.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                LabelPanicInfo.Text = string.Format(TelriZa.Resources.StringResources.PANIC_FLOW_HEADER, Environment.NewLine);
            }
            else
            {
                LabelPanicInfo.Text = string.Format(TelriZa.Resources.StringResources.PANIC_FLOW_HEADER, " ");
            }

            TileAdjustPlan.Title = string.Format(TelriZa.Resources.StringResources.PANIC_FLOW_ADJUST, Environment.NewLine);
            TileChangePaymentMethod.Title = string.Format(TelriZa.Resources.StringResources.PANIC_FLOW_CHANGE, Environment.NewLine);
        }

        protected override void OnAppearing()
        { 
            // Runs on every appearance, so the bar is also hidden again when the page is returned
            // to.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            var statusBarColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(statusBarColor);

            if (Device.RuntimePlatform == "iOS" && this.On<iOS>().UsingSafeArea())
            {
                // A bottom margin of minus HOME_HEIGHT extends the grid below the safe-area
                // padding set in the constructor.
                GridRoot.Margin = new Thickness(0, 0, 0, -ViewMeasurements.HOME_HEIGHT);
            }

            base.OnAppearing();
        }
    }
}

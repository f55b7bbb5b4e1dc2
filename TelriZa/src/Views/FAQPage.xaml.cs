/*
 * Shows a FAQ web view with the navigation bar hidden and the status bar set to the Midnight color
 * while the page is visible, switching it to the Rhino color when the page leaves. A failed page
 * load hides the web view, shows an error through the injected display service, then pops the
 * page; the back button also pops.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TelriZa.Services;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class FAQPage : ContentPage
    {
        /// <summary>
        /// Filled in by Unity property injection; OnNavigated needs it whenever a load fails.
        /// </summary>
        [Unity.Dependency]
        public DisplayService DisplayService { get; set; }

        public FAQPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // Subscribed after InitializeComponent, which creates WebViewFAQ.
            WebViewFAQ.Navigated += OnNavigated;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            var color = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);

            if (Device.RuntimePlatform == Device.iOS && On<iOS>().UsingSafeArea())
            {
                // The negative bottom margin lets the grid extend HOME_HEIGHT below the safe
                // area's bottom edge.
                GridRoot.Margin = new Thickness(0.0, 0.0, 0.0, -ViewMeasurements.HOME_HEIGHT);
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            var color = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            base.OnDisappearing();
        }

        private async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result != WebNavigationResult.Success)
            {
                // Hidden before the awaited error, so the failed content stays out of view.
                WebViewFAQ.IsVisible = false;

                await DisplayService.ShowError(TelriZa.Resources.StringResources.WEB_PAGE_LOAD_ERROR);
                // Runs only after the error dialog's task completes.
                await Navigation.PopAsync();
            }
        }

        private async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}

/*
 * Shows the license agreement in a web view on a page without a navigation bar, and recolors the
 * status bar while the page is on screen. If the web view fails to load, the view is hidden, an
 * error is shown and the page is popped. The back handler also pops the page.
 */
using TelriZa.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static TelriZa.Resources.StringResources;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseAgreementPage : ContentPage
    {
        public LicenseAgreementPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            // Every navigation the web view reports, including the first load of the license, goes
            // through OnNavigated.
            WebViewLicense.Navigated += OnNavigated;
        }

        #region dependencies

        [Unity.Dependency]
        public DisplayService DisplayService { get; set; }

        #endregion

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The status bar takes the "White" resource color while this page is shown, and
            // OnDisappearing sets it to "Rhino".
            var statusBarWhiteColor = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarWhiteColor);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            var statusBarGrayColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarGrayColor);

            base.OnDisappearing();
        }

        #region private methods 

        private async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Only failed loads are handled, and a successful navigation leaves the page
            // unchanged.
            if (e.Result != WebNavigationResult.Success)
            {
                // The view is hidden before the error is awaited, so the failed content stays out
                // of sight until the page is popped.
                WebViewLicense.IsVisible = false;

                await DisplayService.ShowError(WEB_PAGE_LOAD_ERROR);
                await Navigation.PopAsync();
            }
        }

        private async void OnBackClicked(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        #endregion
    }
}

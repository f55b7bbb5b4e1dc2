/*
 * Shows the privacy policy in a full-screen web view with no navigation bar, setting the status
 * bar to the "White" resource color while visible and to "Rhino" when the page leaves. A failed
 * load hides the web view, awaits an error shown through the injected display service, then pops
 * the page, as the back button does.
 */
using System;
using TelriZa.Services;
using TelriZa.Resources;
using Xamarin.Forms;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;

namespace TelriZa.Views
{
    public partial class PrivacyPolicyPage : ContentPage
    {
        /// <summary>
        /// Set by Unity property injection; it must be filled before a load can fail, since
        /// OnNavigated calls it without a null check.
        /// </summary>
        [Dependency]
        public DisplayService DisplayService { get; set; }

        public PrivacyPolicyPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            WebViewPrivacy.Navigated += OnNavigated;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Color statusBarColor = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            Color statusBarColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);
            base.OnDisappearing();
        }


        async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Any result other than Success, such as failure, cancel or timeout, closes the page.
            if (e.Result != WebNavigationResult.Success)
            {
                this.WebViewPrivacy.IsVisible = false;
                await DisplayService.ShowError(StringResources.WEB_PAGE_LOAD_ERROR);
                await Navigation.PopAsync();
            }
        }

        async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}

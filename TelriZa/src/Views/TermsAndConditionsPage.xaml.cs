/*
 * Shows a terms page in a web view, without a navigation bar and inside the iOS safe area. On
 * appearing it sets the status bar to the "White" resource colour, and on disappearing it sets it
 * to "Rhino". A failed web load hides the web view, shows an error through the injected
 * DisplayService, then pops the page.
 */
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views.Common;
using System;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TelriZa.Views
{
    public partial class TermsAndConditionsPage : ContentPage
    {
        DisplayService _displayService;
        public TermsAndConditionsPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Every completed navigation, including later link taps, goes through OnNavigated.
            WebViewTerms.Navigated += OnNavigated;
        }

        /// <summary>
        /// Unity sets this after construction, so it is still null inside the constructor.
        /// </summary>
        [Dependency]
        public DisplayService DisplayService
        {
            get { return _displayService; }
            set { _displayService = value; }
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Color myColor = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(myColor);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            Color myColor = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(myColor);
            base.OnDisappearing();
        }

        private async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result != WebNavigationResult.Success)
            {
                this.WebViewTerms.IsVisible = false;
                await DisplayService.ShowError(StringResources.WEB_PAGE_LOAD_ERROR);
                await Navigation.PopAsync();
            }
        }

        private async void OnBackClicked(object sender, EventArgs e)
        {
          
            // With more than one page, this page is popped from the stack. Otherwise it is treated
            // as the root of a modal, which is closed instead. Both paths skip animation.
            if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopAsync(false);
            }
            else
            {
                await Common.Mediator.Instance.RootNavigation.PopModalAsync(false);
            }
        }
    }
}

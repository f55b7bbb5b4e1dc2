/*
 * Shows the confirmation screen that follows account setup: it turns the status bar white on
 * appearance, blocks hardware back navigation, and loads the home page behind a progress indicator
 * when home is tapped.
 */
using TelriZa.Services;
using TelriZa.Views.Common;
using System;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSetupSuccessPage : ContentPage
    {
        /// <summary>
        /// Set by Unity property injection, so it is present only when the container builds up the
        /// page.
        /// </summary>
        [Dependency]
        public IDisplayService DisplayService { get; set; }

        public AccountSetupSuccessPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cast fails if the "White" resource is not a Color.
            Color defaultStatusBarColor = (Color)Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(defaultStatusBarColor);
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            ///Setting return to true disables hardware back button since this user creation 
            ///operation is not of one factor auth has to be completed
            return true;
        }

        private async void OnHomeClicked(object sender, EventArgs e)
        {
            // The indicator stays up until the awaited home page load finishes.
            DisplayService.ShowProgress();
            await Startup.Instance.LoadHomePage(false);
            DisplayService.HideProgress();
        }
    }
}

/*
 * Builds the account setup page. The constructor binds the supplied view model, gives it this
 * page's navigation and fills the carousel with three fixed onboarding slides. Each time the page
 * appears, it sets the status bar color.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TelriZa.Services;
using TelriZa.ViewModels.AccountSetup;
using TelriZa.Models;
using TelriZa.Views.Common;




namespace TelriZa.Views.AccountSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSetupPage : ContentPage
    {
        // Primary page for login experience
        public AccountSetupPage(AccountSetupPageViewModel viewModel)
        {
            // Must run first: TheCarousel is created from the XAML here, so setting its
            // ItemsSource before this call would fail.
            InitializeComponent();

            // Page uses Safe Area
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // Set the binding context
            BindingContext = viewModel;
            // The view model gets its navigation object here in the constructor, so it is set
            // before the page appears.
            viewModel.Navigation = Navigation;


            // The "\n" in two of the texts forces a line break in the displayed slide text.
            var onboardDetails = new OnBoardDetailsCollection
            {
                new Models.OnBoardDetail(){Icon = "onboard_choice.png", Title = "Choice", Text = "Pay rent in 1, 2 or 4 payments on a schedule that makes sense for you."},
                new Models.OnBoardDetail(){Icon = "onboard_flexibility.png", Title = "Flexibility", Text = "Make last minute changes \n to your plan and payment method."},
                new Models.OnBoardDetail(){Icon = "onboard_communication.png", Title = "Communication", Text = "Receive payment notifications \n to keep you up-to-date."}

            };

            TheCarousel.ItemsSource = onboardDetails;
             
          }

        protected override void OnAppearing()
        {
            // Set the status bar to light color since it's over our white background
            var statusBarColor = (Color)App.Current.Resources["White"];
            // Needs a Color resource keyed "White" in the app resources and an IStatusBarService
            // registered on each platform, or this line throws.
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);

            base.OnAppearing();
        }
    }

}

/*
 * Displays the home screen: Unity injects the view model, which receives this page's navigation
 * and becomes its binding context. Each appearance recolours the status bar, hides the navigation
 * bar and reloads the user.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Unity;
using TelriZa.ViewModels;
using TelriZa.Resources;
using TelriZa.Services;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private HomePageViewModel viewModel;

        /// <summary>
        /// Marks this constructor for Unity to use when it resolves the page.
        /// </summary>
        [InjectionConstructor]
        public HomePage(HomePageViewModel homePageViewModel)
        {
            InitializeComponent();

            // Keeps content inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);
            
            this.viewModel = homePageViewModel;
            viewModel.Navigation = this.Navigation;
            this.BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            Color darkColor = (Color)App.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(darkColor);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // Runs on every appearance, so returning to the page refreshes the user.
            viewModel.LoadUser();
            base.OnAppearing();
        }
    }
}

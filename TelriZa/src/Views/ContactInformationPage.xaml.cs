/*
 * Shows a contact-information page bound to the view model it receives, and gives that view model
 * this page's navigation. Each time the page appears, it hides the navigation bar and sets the
 * status bar colour through a platform service.
 */
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactInformationPage : ContentPage
    {
        public ContactInformationPageViewModel viewModel;
        public ContactInformationPage(ContactInformationPageViewModel viewModel)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;
            this.viewModel = viewModel;
            // Lets the view model navigate from this page.
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Throws if the "White" resource is missing or is not a Color.
            Color color = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }
    }
}

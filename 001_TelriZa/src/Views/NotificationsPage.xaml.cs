using Xamarin.Forms;
using TelriZa.ViewModels;
using Xamarin.Forms.Xaml;
using TelriZa.Services;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.PlatformConfiguration;

namespace TelriZa.Views
{
    /// <summary>
    /// Page that enables user to access the notifications.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// Creates a new instance of <see cref="NotificationsPage"/>.
        /// </summary>
        public NotificationsPage(NotificationsPageViewModel viewModel)
        {
            InitializeComponent();

            Page.SetUseSafeArea(On<iOS>(), true);

            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            Color statusBarColor = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);

            base.OnAppearing();
        }
    }
}

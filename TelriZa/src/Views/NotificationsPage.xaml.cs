/*
 * Connects the notifications page to its view model: the dependency container passes the view
 * model to the marked constructor, which makes it the binding context and gives it this page's
 * Navigation to navigate with. Each time the page appears it hides the navigation bar and asks the
 * platform status-bar service for the light style in Midnight.
 */
using Xamarin.Forms;
using TelriZa.ViewModels;
using Xamarin.Forms.Xaml;
using TelriZa.Services;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Xamarin.Forms.PlatformConfiguration;
using Unity;

namespace TelriZa.Views
{
    /// <summary>
    /// Page that enables user to access the notifications.
    /// </summary>
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// Creates a new instance of <see cref="NotificationsPage"/>.
        /// </summary>
        [InjectionConstructor]
        public NotificationsPage(NotificationsPageViewModel viewModel)
        {
            InitializeComponent();

            Page.SetUseSafeArea(On<iOS>(), true);

            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // The indexer expects the Midnight key in the application resources and the cast
            // expects a Color there.
            Color statusBarColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);

            base.OnAppearing();
        }
    }
}

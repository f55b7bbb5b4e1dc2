/*
 * Code-behind for a lease-linking page with a lease ID entry and a PIN entry. The constructor
 * receives its view model through the Unity container, stores the page in the shared Mediator,
 * gives the view model this page's Navigation and binds to it. On appearing it hides the
 * navigation bar and sets the status bar colour. Focus events from each entry go to the matching
 * wrapper view.
 */
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LinkLeasePage : ContentPage
	{
        private LinkLeasePageViewModel viewModel;

        [InjectionConstructor]
		public LinkLeasePage (LinkLeasePageViewModel viewModel)
		{
			InitializeComponent ();

            Mediator.Instance.LinkLeasePage = this;
            On<iOS>().SetUseSafeArea(true);

            this.viewModel = viewModel;
            // The view model gets this page's navigation stack before binding, so it can navigate
            // as soon as bindings run.
            this.viewModel.Navigation = Navigation;
            BindingContext = this.viewModel;

            // On iOS both entries get a transparent cursor.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Entry.SetCursorColor(EntryLeaseID.On<iOS>(), Color.Transparent);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Entry.SetCursorColor(EntryPin.On<iOS>(), Color.Transparent);
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // The cast fails if the "White" resource is missing or is not a Color.
            var color = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            DependencyService.Get<TelriZa.Services.IStatusBarService>().SetStatusBarLightColor(color);

            base.OnAppearing();
        }

        /// <summary>
        /// Each focus and unfocus handler pairs one entry with its wrapper view, EntryLeaseID with
        /// ViewLeaseID and EntryPin with ViewPin.
        /// </summary>
        private void OnLeaseIDFocused(object sender, FocusEventArgs e)
        {
            ViewLeaseID.SetFocus();
        }

        private void OnLeaseIDUnFocused(object sender, FocusEventArgs e)
        {
            ViewLeaseID.SetUnFocus();
        }

        private void OnPinFocused(object sender, FocusEventArgs e)
        {
            ViewPin.SetFocus();
        }

        private void OnPinUnFocused(object sender, FocusEventArgs e)
        {
            ViewPin.SetUnFocus();
        }
    }
}

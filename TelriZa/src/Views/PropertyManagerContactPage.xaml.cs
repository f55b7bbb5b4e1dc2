/*
 * A full-screen page that keeps its content inside the iOS safe area, hides the navigation bar and
 * tints the status bar each time it appears, and pops itself off the navigation stack when its
 * back control is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyManagerContactPage : ContentPage
    {
        public PropertyManagerContactPage()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }


        protected override void OnAppearing()
        {
            // With the bar hidden there is no bar back button, so OnBackClicked provides the way
            // back.
            NavigationPage.SetHasNavigationBar(this, false);

            // Rhino must exist as a Color resource or this throws; it matches the page background.
            var color = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<TelriZa.Services.IStatusBarService>().SetStatusBarLightColor(color);

            base.OnAppearing();
        }

        async private void OnBackClicked(object sender, EventArgs e)
        {
            // Removes the top page of the stack, which is this page once it has been pushed.
            await Navigation.PopAsync();
        }
    }
}

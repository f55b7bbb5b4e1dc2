/*
 * Shows an agent-finder screen bound to the view model passed to the constructor, whose handlers
 * go back, open external locator pages in the system browser, or leave by a route that depends on
 * the pages beneath it. On appearing and disappearing it sets the status bar to the app's Midnight
 * resource color through a platform service.
 */
using TelriZa.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Page = Xamarin.Forms.Page;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Settings
{
       [XamlCompilation(XamlCompilationOptions.Compile)]
       public partial class FindAgentContactPage : ContentPage
       {
              public FindAgentContactPage(FindAgentContactPageViewModel viewModel)
              {

                     InitializeComponent();
                     // Pads the content out of the iOS unsafe areas so it stays clear of the notch
                     // and home indicator.
                     On<iOS>().SetUseSafeArea(true);
                     BindingContext = viewModel;

              }
              protected override void OnAppearing()
              {
                     // WhiteNavigationView in the XAML provides the title and back button, so the
                     // system bar is hidden.
                     NavigationPage.SetHasNavigationBar(this, false);
                     // The color is read from the application resources each time the page
                     // appears.
                     var MidnightColor = (Color)Application.Current.Resources["Midnight"];
                     DependencyService.Get<Services.IStatusBarService>().SetStatusBarDarkColor(MidnightColor);
                     base.OnAppearing();

              }
              protected override void OnDisappearing()
              {
                     // The same color is set again as the page leaves, so the status bar keeps it
                     // during the transition.
                     var MidnightColor = (Color)Application.Current.Resources["Midnight"];
                     DependencyService.Get<Services.IStatusBarService>().SetStatusBarDarkColor(MidnightColor);
                     base.OnDisappearing();
              }

              private async void OnBackClicked(object sender, System.EventArgs e)
              {
                     await Navigation.PopAsync();
              }

              private async void OnMoneyGramAgentClicked(object sender, System.EventArgs e)
              {
                     // Opens the page in the system browser while the app stays on this screen.
                     await Browser.OpenAsync("https://www.moneygram.com/mgo/us/en/locations");     
              }

              private async void OnFidelityExpressAgentClicked(object sender, System.EventArgs e)
              {
                     await Browser.OpenAsync("https://www.fidelityexpress.co/find-a-location");
              }

              private async void PayInClicked(object sender, System.EventArgs e)
              {
                     // The last stack entry is this page, so this is the page directly beneath it.
                     var iPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] as Page;
                     // With a stack of [A, B, this] where A is not a PanicFlowPage, B is removed
                     // and the pop lands on A; if A is a PanicFlowPage, the pop returns to B.
                     if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 3] is PanicFlowPage == false)
                     {
                            Navigation.RemovePage(iPage);

                     }
                     await Navigation.PopAsync();

              }
       }
}

/*
 * Shows a payment's details bound to an injected view model, and lets a tap show or hide a comment
 * label with an animated indicator. isOpen holds the state the latest tap asked for; OnTapped
 * flips it, then Open rotates the indicator to 90 degrees and fades the label, while Close rotates
 * it back to 0 and fades the label out. On appearing the page hides the navigation bar and asks
 * for a light status bar in Rhino.
 */
#region Using Directives
using Xamarin.Forms;
using TelriZa.Common;
using TelriZa.Services;
using TelriZa.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Unity;
#endregion

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : ContentPage
    {
        bool isOpen;
        PaymentDetailsPageViewModel viewModel;

        [InjectionConstructor]
        public PaymentDetailsPage(PaymentDetailsPageViewModel viewModel)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            viewModel.Navigation = Navigation;
            BindingContext = viewModel;
            this.viewModel = viewModel;
        }

        protected override void OnAppearing()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Color color = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }
        async void OnTapped(object sender, System.EventArgs e)
        {
            // Flipped before any await, so a tap during a running animation already counts as the
            // opposite request.
            isOpen = !isOpen;
            if (isOpen)
            {
                await Open();
            }
            else
            {
                await Close();
            }
        }

        private async Task Close()
        {
            await Task.WhenAll(
                ImageIndicator.RotateTo(0, Constants.AnimationDuration),
                LabelComment.FadeTo(0, 50)
            );
            // Hidden only after the fade has finished, so the label fades out instead of vanishing
            // at once.
            LabelComment.IsVisible = false;
        }

        private async Task Open()
        {
            // Made visible before the animations start, so the fade can be seen.
            LabelComment.IsVisible = true;
            await Task.WhenAll(
                ImageIndicator.RotateTo(90, Constants.AnimationDuration),
                LabelComment.FadeTo(30, 50, Easing.SinIn)
            );
        }

    }
}

using TelriZa.Services;
using TelriZa.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatePaymentPage : ContentPage
    {
        public LatePaymentPage()
        {
            InitializeComponent();
            iOSPage.SetUseSafeArea(On<iOS>(), true);
        }

        protected override void OnAppearing()
        {
            Color color = (Color)Application.Current.Resources["Sky"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);
            ImageStatus.Source = this.GetMediaResource("warning_displaypage.png");
            NavigationPage.SetHasNavigationBar(this, false);
            base.OnAppearing();
        }
    }
}

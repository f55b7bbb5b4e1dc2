/*
 * Splash page that, each time it appears, reads the "Midnight" color from the application
 * resources and hands it to the platform status bar service before the base appearing logic runs.
 */
using System;
using TelriZa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashScreen : ContentPage
    {
        public SplashScreen()
        {
            InitializeComponent();

            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {

        }

        protected override void OnAppearing()
        {
            // The cast requires the "Midnight" resource to hold a Color; any other type throws
            // here.
            Color statusBarColor = (Color)Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(statusBarColor);
            base.OnAppearing();
        }
    }
}

/*
 * Code-behind for a XAML login screen: the constructor loads the compiled markup, and appearing
 * adds nothing beyond the base page behavior.
 */
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
// To learn more about Xamarin.Forms XAML, visit https://go.microsoft.com/fwlink/?linkid=2086834

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}

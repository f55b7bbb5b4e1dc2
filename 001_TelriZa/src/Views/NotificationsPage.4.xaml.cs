using TelriZa.Models;
using TelriZa.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
        }
    }
}

using TelriZa.Enums;
using TelriZa.Library.Helpers;
using TelriZa.Models;
using TelriZa.ViewModels.Dashboard;
using TelriZa.ViewModels.Lease;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
        }
    }
}

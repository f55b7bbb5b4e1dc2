using System.Dynamic;

using TelriZa.Views.Common;
using TelriZa.Views.Converters;
using TelriZa.Views.Styles;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {

    }
}

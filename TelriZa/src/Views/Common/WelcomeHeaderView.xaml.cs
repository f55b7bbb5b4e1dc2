/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeHeaderView : ContentView
    {
        public WelcomeHeaderView()
        {
            // Builds the view's children from the XAML; they do not exist before this call.
            InitializeComponent();
        }
    }
}

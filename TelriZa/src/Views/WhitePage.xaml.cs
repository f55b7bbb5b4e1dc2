/*
 * Content page whose content comes only from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace TelriZa.Views
{
    public partial class WhitePage : ContentPage
    {
        public WhitePage()
        {
            InitializeComponent();
        }
    }
}

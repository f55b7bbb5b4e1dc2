using Xamarin.Forms;

namespace TelriZa.Views.Payment
{
    /// <summary>
    /// What to know before paying rent with a card.
    /// </summary>
    public partial class UseCardWiselyPage : ContentPage
    {
        public UseCardWiselyPage()
        {
            InitializeComponent();
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views{	
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class LatePaymentPage : ContentPage {
		public LatePaymentPage () {
			InitializeComponent ();
		}
	}
}

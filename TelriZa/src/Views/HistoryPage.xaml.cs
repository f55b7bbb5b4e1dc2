/*
 * Content page whose layout is defined in its XAML, compiled at build time.
 */
using TelriZa.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryPage : ContentPage
	{
		public HistoryPage()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent();
		}
	}
}

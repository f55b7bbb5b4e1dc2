/*
 * Tabbed page subclass that adds no behaviour to Xamarin.Forms TabbedPage.
 */
using TelriZa.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	public class EPTabbedPage : TabbedPage
	{
		public EPTabbedPage()
		{

		}

	}
}

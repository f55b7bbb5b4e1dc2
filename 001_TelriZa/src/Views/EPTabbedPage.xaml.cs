using TelriZa.Services;
using TelriZa.ViewModels.Dashboard;
using Prism.Navigation;
using Xamarin.Forms;

namespace TelriZa.Views
{
	public partial class PaymentDetailsPage : ContentPage
	{
	}
}

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Net.Http;
using Xamarin.Forms.Xaml.Diagnostics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    public partial class NotificationsPage : ContentPage
    {
	}
}

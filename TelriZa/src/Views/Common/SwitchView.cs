using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// The app's styled switch.
    /// </summary>
    public class SwitchView : Switch
    {
    }
}

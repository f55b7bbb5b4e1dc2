using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// The hidden entry that lies over a PIN or lease ID display and takes the keystrokes.
    /// </summary>
    public class PinEntry : Entry
    {
    }
}

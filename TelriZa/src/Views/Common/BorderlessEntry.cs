using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// An entry that a platform renderer draws without the native underline or border.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}

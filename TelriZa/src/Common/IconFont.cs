/*
 * Supplies a one-character glyph string, Unicode U+203A, a right-pointing angle quotation mark.
 */
namespace TelriZa.Common
{
    public static class IconFont
    {
        public static string RIGHT_ARROW = "\u203A";
    }
}

/*
 * Maps a plan code string to its table-sized plan icon, mirroring SquarePlanIconConverter case for
 * case, and unknown codes, null and non-strings give no icon.
 */
using System;
using System.Globalization;
using TelriZa.Common;
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A plan code as its table icon.
    /// </summary>
    public class TablePlanIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null through the as-cast, and null falls to the
            // default case.
            switch (value as string)
            {
                case Constants.ONE_PAY:
                    return IconFactory.TA_ONE_PAY;
                case Constants.ONE_PAY_DEFERRED:
                    return IconFactory.TA_ONE_PAY_DEFERRED;
                case Constants.FOUR_PAY:
                    return IconFactory.TA_FOUR_PAY;
                case Constants.TWO_PAY_TWO_DATE:
                case Constants.TWO_PAY_ALTERNATING:
                case Constants.TWO_PAY_FIRST_THIRD:
                case Constants.TWO_PAY_SECOND_FOURTH:
                    return IconFactory.TA_TWO_PAY;
                // Keep this list in step with SquarePlanIconConverter so both icon sets cover the
                // same codes.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

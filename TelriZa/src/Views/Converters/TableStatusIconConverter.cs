/*
 * Chooses a table status icon from a payment status and a late flag: a true flag wins over the
 * status, otherwise the status text picks the icon, and an unknown status shows success.
 */
using System;
using System.Globalization;
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// (payment status, is late payment) as the table icon. The status is matched by name, as the pages' triggers
    /// match it.
    /// </summary>
    public class TableStatusIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a status no icon is returned, even when the late flag is set.
            if (values == null || values.Length == 0 || values[0] == null)
            {
                return null;
            }

            // A missing or non-bool second value counts as not late, so ("PENDING", true) gives
            // the late icon, while ("PENDING", false) gives the pending icon.
            if (values.Length > 1 && values[1] is bool isLatePayment && isLatePayment)
            {
                return IconFactory.TA_LATE;
            }

            // The status is compared through ToString, so an enum value or a string with the same
            // name both match.
            switch (values[0].ToString())
            {
                case "FAILED":
                    return IconFactory.TA_FAILED;
                case "LATE_PAYMENT":
                    return IconFactory.TA_LATE;
                case "DRAFT":
                case "PENDING":
                    return IconFactory.TA_PENDING;
                default:
                    return IconFactory.TA_SUCCESS;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

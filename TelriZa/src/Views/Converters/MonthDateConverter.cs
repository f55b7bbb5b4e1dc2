/*
 * Formats a bound DateTime with the shared month-date format, the same one
 * FailedPaymentToHeaderConverter uses for payment dates, and non-DateTime values, null included,
 * show as an empty string.
 */
using System;
using System.Globalization;
using TelriZa.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    public class MonthDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                return date.ToString(Constants.MONTH_DATE_FORMAT);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

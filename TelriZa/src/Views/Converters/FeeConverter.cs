/*
 * Formats a bound number as US-dollar currency with two decimals, and a null value gives an empty
 * string rather than a zero amount.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// An amount as currency text, e.g. "$1,146.62".
    /// </summary>
    public class FeeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return System.Convert.ToDouble(value).ToString("C2", CultureInfo.GetCultureInfo("en-US"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

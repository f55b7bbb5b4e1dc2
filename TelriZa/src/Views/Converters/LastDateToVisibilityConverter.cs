using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// (day, days): false for the last day of the list, whose separator is hidden.
    /// </summary>
    public class LastDateToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2 || !(values[0] is int day) || !(values[1] is int[] dates) || dates.Length == 0)
            {
                return true;
            }

            return dates[dates.Length - 1] != day;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

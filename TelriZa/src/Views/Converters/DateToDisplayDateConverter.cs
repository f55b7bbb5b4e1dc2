using System;
using System.Globalization;
using TelriZa.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A day of the month as the list shows it, e.g. "1st".
    /// </summary>
    public class DateToDisplayDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int day)
            {
                return day + Utility.GetDateSupersript(day);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

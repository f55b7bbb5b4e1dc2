using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// True when the list of leases holds at least one lease.
    /// </summary>
    public class LeasesToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable leases && leases.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Decides whether a row's separator shows by comparing the row's item with the last item of its
 * collection, and missing or malformed input keeps the separator visible.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// (item, collection): false for the collection's last item, whose separator is hidden.
    /// </summary>
    public class LastItemToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2 || !(values[1] is IEnumerable items))
            {
                return true;
            }

            object last = null;
            // The loop walks the whole collection to find the last item, so an empty collection
            // leaves last as null.
            foreach (var item in items)
            {
                last = item;
            }

            // Equals compares by value where the type overrides it, so an earlier item equal to
            // the last one also hides its separator.
            return !Equals(values[0], last);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

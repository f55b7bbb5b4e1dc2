/*
 * Feeds visibility bindings from a field's value, judged by the value's ToString.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// True when the field holds some text.
    /// </summary>
    public class FieldValueToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and "" give false, but a whitespace-only string still gives true, because
            // IsNullOrEmpty does not trim.
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

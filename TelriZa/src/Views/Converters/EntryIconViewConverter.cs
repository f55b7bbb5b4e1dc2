using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// True when the entry has an icon view to show.
    /// </summary>
    public class EntryIconViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

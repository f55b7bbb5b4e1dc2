using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// The height of a two-column tile layout for the given items, 102 for each item as PaymentMethodSelectionPage
    /// counts it, an odd count taking a whole row.
    /// </summary>
    public class TileItemsToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = 0;
            if (value is IEnumerable items)
            {
                foreach (var item in items)
                {
                    count++;
                }
            }

            if (count % 2 == 0)
            {
                return (double)(count * 102);
            }

            return (double)((count * 102) + 102);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

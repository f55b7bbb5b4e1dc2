using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// (item, current item): the text colour of a lease card, White for the current card and Smoke for the others.
    /// </summary>
    public class SelectedItemToForegroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var isCurrent = values != null && values.Length > 1 && values[0] != null && Equals(values[0], values[1]);

            return Application.Current.Resources[isCurrent ? "White" : "Smoke"];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

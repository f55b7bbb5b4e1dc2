using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// An amount without the currency sign, which the page shows in a label of its own.
    /// </summary>
    public class RentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return System.Convert.ToDouble(value).ToString("N2", CultureInfo.GetCultureInfo("en-US"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

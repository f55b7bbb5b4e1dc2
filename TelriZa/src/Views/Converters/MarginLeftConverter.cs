using System;
using System.Globalization;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// The entry's left inset: int.MaxValue (the default) keeps the usual inset, any other value is the inset itself
    /// (75 leaves room for the phone code in front).
    /// </summary>
    public class MarginLeftConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var left = value is int margin && margin != int.MaxValue ? margin : 16;

            return new Thickness(left * Startup.Instance.DeviceWidthScaleFactor, 0, ViewMeasurements.BACK_BUTTON_SIZE, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using System.Globalization;
using TelriZa.Resources;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A day of the list and, as parameter, the DateSelectionPage: the radio image that marks whether the day is the
    /// page's selected date.
    /// </summary>
    public class SelectedDateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isSelected = value is int day && parameter is DateSelectionPage page && page.SelectedDate == day;

            return new Image
            {
                Source = isSelected ? IconFactory.RADIO_ON : IconFactory.RADIO_OFF,
                WidthRequest = ViewMeasurements.SV_IMG_SIZE,
                HeightRequest = ViewMeasurements.SV_IMG_SIZE
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

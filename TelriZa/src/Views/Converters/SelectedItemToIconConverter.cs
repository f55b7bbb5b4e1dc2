/*
 * Builds the radio image for a selectable row from (item, selected item), showing the on image
 * only when the two are equal and the item is not null.
 */
using System;
using System.Globalization;
using TelriZa.Resources;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// (item, selected item): the radio image that marks whether the row is the selected one.
    /// </summary>
    public class SelectedItemToIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The null check stops a null item from matching a null selection, so nothing shows as
            // selected when no selection exists.
            var isSelected = values != null && values.Length > 1 && values[0] != null && Equals(values[0], values[1]);

            // A fresh Image is built on each call, because a view can have only one parent and
            // rows cannot share one instance.
            return new Image
            {
                Source = isSelected ? IconFactory.RADIO_ON : IconFactory.RADIO_OFF,
                WidthRequest = ViewMeasurements.SV_IMG_SIZE,
                HeightRequest = ViewMeasurements.SV_IMG_SIZE
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Picks a lease's header text: its DisplayName, or MainDisplayName when DisplayName is null or
 * empty, while any non-LeaseDetails value gives an empty string.
 */
using System;
using System.Globalization;
using TelriZa.Models;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    public class LeaseToHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LeaseDetails lease)
            {
                // MainDisplayName is returned as it is, so a null there reaches the view as null.
                return string.IsNullOrEmpty(lease.DisplayName) ? lease.MainDisplayName : lease.DisplayName;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

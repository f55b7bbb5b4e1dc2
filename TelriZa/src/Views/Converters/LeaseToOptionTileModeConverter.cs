using System;
using System.Globalization;
using TelriZa.Models;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A lease tile shows its title as text only for the "link a lease" tile (Id -1), which has no lease behind it.
    /// </summary>
    public class LeaseToOptionTileModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is LeaseDetails lease && lease.Id == -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Builds the profile thumbnail's initials from a User: the first letter of the first name and of
 * the last name, each only when present, upper-cased, while a non-User gives an empty string.
 */
using System;
using System.Globalization;
using TelriZa.Models;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A user as the initials shown in the profile thumbnail, e.g. "JD".
    /// </summary>
    public class UserToThumbnailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is User user))
            {
                return string.Empty;
            }

            var initials = string.Empty;
            if (!string.IsNullOrEmpty(user.FirstName))
            {
                initials += user.FirstName.Substring(0, 1);
            }
            // Either name may be missing, so "jane" with no last name gives "J", and no names at
            // all give "".
            if (!string.IsNullOrEmpty(user.LastName))
            {
                initials += user.LastName.Substring(0, 1);
            }

            // Invariant upper-casing keeps the result the same whatever the device culture.
            return initials.ToUpperInvariant();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

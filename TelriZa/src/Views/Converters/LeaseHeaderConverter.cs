/*
 * Joins the bound strings into one header line with ", ", skipping null, empty and non-string
 * values, so a missing part leaves no stray comma.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// The unit's display name and the lease's main display name as one header line.
    /// </summary>
    public class LeaseHeaderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return string.Empty;
            }

            var parts = new System.Collections.Generic.List<string>();
            foreach (var value in values)
            {
                // Whitespace-only strings are kept, since IsNullOrEmpty does not trim.
                if (value is string text && !string.IsNullOrEmpty(text))
                {
                    parts.Add(text);
                }
            }

            // For example, ("Unit 4", null, "Oak Court") gives "Unit 4, Oak Court", and with every
            // part missing it gives "".
            return string.Join(", ", parts);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

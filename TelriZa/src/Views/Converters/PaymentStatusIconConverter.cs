using System;
using System.Globalization;
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A payment status as its square icon. The status is matched by name, as the pages' triggers match it.
    /// </summary>
    public class PaymentStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value?.ToString())
            {
                case null:
                    return null;
                case "FAILED":
                    return IconFactory.SQ_FAILED;
                case "LATE_PAYMENT":
                    return IconFactory.SQ_LATE;
                case "DRAFT":
                case "PENDING":
                    return IconFactory.SQ_PENDING;
                default:
                    return IconFactory.SQ_SUCCESS;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

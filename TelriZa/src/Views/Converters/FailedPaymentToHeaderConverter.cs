/*
 * Builds the title of a failed-payment menu row from a FailedPayment: its amount as US-dollar
 * currency and its payment date, joined by a spaced hyphen, and any other value gives an empty
 * string.
 */
using System;
using System.Globalization;
using TelriZa.Common;
using TelriZa.Models;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A failed payment as its menu title: the amount and the payment date.
    /// </summary>
    public class FailedPaymentToHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is FailedPayment failedPayment))
            {
                return string.Empty;
            }

            // The culture is fixed to en-US, so the amount reads like "$1,146.62" whatever the
            // device locale, while the date uses the shared month format.
            return string.Format("{0} - {1}",
                failedPayment.Amount.ToString("C2", CultureInfo.GetCultureInfo("en-US")),
                failedPayment.PaymentDate.ToString(Constants.MONTH_DATE_FORMAT));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

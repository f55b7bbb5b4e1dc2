/*
 * Maps a NotificationStatus to its square status icon from IconFactory, with some statuses sharing
 * one icon, and a null or non-status value gives no icon.
 */
using System;
using System.Globalization;
using TelriZa.Models;
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Converters
{
    /// <summary>
    /// A notification status as its square icon.
    /// </summary>
    public class NotificationStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is NotificationStatus status))
            {
                return null;
            }

            switch (status)
            {
                case NotificationStatus.Failed:
                    return IconFactory.SQ_FAILED;
                case NotificationStatus.Late:
                // Both late statuses show the same late icon.
                case NotificationStatus.FirstTimeLate:
                    return IconFactory.SQ_LATE;
                case NotificationStatus.Due:
                    return IconFactory.SQ_ONE_DAY;
                case NotificationStatus.Paused:
                // A paused notification and one awaiting confirmation both show the pending icon.
                case NotificationStatus.PendingConfirmation:
                    return IconFactory.SQ_PENDING;
                // Every status not listed above falls through to the success icon, so a new enum
                // value looks successful until it gets its own case here.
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

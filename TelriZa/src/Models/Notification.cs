/*
 * Holds one notification. Only IsSelected raises PropertyChanged; the other properties are plain
 * auto-properties, so a change to them after binding raises no notification.
 */
using System;
using TelriZa.Common;

namespace TelriZa.Models
{
    public class Notification : NotifyPropertyChanged
    {
        private bool isSelected;

        public long Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string Timeline { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public NotificationStatus NotificationStatus { get; set; }

        /// <summary>
        /// Marked for deletion on the notifications page.
        /// </summary>
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }
}

/*
 * Provides a bindable card row that follows the same SetProperty pattern, so only an actual value
 * change raises PropertyChanged.
 */
using TelriZa.Common;

namespace TelriZa.Models
{
    public class CardInformation : NotifyPropertyChanged
    {
        private long id;
        private string nickName;
        /// <summary>
        /// The digits are kept as a string, so leading zeros such as "0042" are kept.
        /// </summary>
        private string last4Digits;
        /// <summary>
        /// Expiry month and year are strings, and this class does no range check on them.
        /// </summary>
        private string expirationMonth;
        private string expirationYear;
        private bool automaticPayment;
        private bool iamauthorized;
        private bool isSelected;

        public long Id { get => id; set => SetProperty(ref id, value); }
        public string NickName { get => nickName; set => SetProperty(ref nickName, value); }
        public string Last4Digits { get => last4Digits; set => SetProperty(ref last4Digits, value); }
        public string ExpirationMonth { get => expirationMonth; set => SetProperty(ref expirationMonth, value); }
        public string ExpirationYear { get => expirationYear; set => SetProperty(ref expirationYear, value); }
        public bool AutomaticPayment { get => automaticPayment; set => SetProperty(ref automaticPayment, value); }
        public bool Iamauthorized { get => iamauthorized; set => SetProperty(ref iamauthorized, value); }
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }
}

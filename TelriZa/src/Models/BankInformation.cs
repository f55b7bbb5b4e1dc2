/*
 * Provides a bindable bank account row. Each setter goes through SetProperty, so a new value
 * raises PropertyChanged with the property's name, and an equal value raises nothing.
 */
using TelriZa.Common;

namespace TelriZa.Models
{
    /// <summary>
    /// A bank account of the resident; a row with PaymentType "Card" stands for a card.
    /// </summary>
    public class BankInformation : NotifyPropertyChanged
    {
        private long id;
        private string nickName;
        private string name;
        private string accountType;
        private string routingNo;
        private string accountNo;
        /// <summary>
        /// This is a second copy of the account number held beside AccountNo; nothing in this class
        /// compares the two.
        /// </summary>
        private string confirmAccountNo;
        private string paymentType;
        private bool isSelected;

        public long Id { get => id; set => SetProperty(ref id, value); }
        public string NickName { get => nickName; set => SetProperty(ref nickName, value); }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public string AccountType { get => accountType; set => SetProperty(ref accountType, value); }
        public string RoutingNo { get => routingNo; set => SetProperty(ref routingNo, value); }
        public string AccountNo { get => accountNo; set => SetProperty(ref accountNo, value); }
        public string ConfirmAccountNo { get => confirmAccountNo; set => SetProperty(ref confirmAccountNo, value); }
        public string PaymentType { get => paymentType; set => SetProperty(ref paymentType, value); }
        /// <summary>
        /// Setting IsSelected on one row leaves other rows' IsSelected unchanged.
        /// </summary>
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }
}

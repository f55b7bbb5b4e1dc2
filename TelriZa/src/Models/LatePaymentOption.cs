/*
 * Plain data holder for a late-payment choice: the payment, resident, bank account or card, method
 * type, date and message. It does not derive from NotifyPropertyChanged, and its setters only
 * store values, so no write passes through SetProperty.
 */
using System;

namespace TelriZa.Models
{
    public class LatePaymentOption
    {   
        private long paymentId;
        private long bankAccountId;
        private long cardId;
        private long residentId;
        private PaymentMethodType paymentMethodType;
        /// <summary>
        /// Until it is set, PaymentDate is DateTime.MinValue and message is null, as for any
        /// unassigned field of those types.
        /// </summary>
        private DateTime paymentDate;
        private string message;

        public LatePaymentOption()
        {
        }

        public long ResidentId
        {
            get {return residentId; }
            set {  residentId = value;}
        }

        public long PaymentId
        {
            get
            {
                return paymentId;
            }

            set
            {
                paymentId = value;
            }
        }

        public long BankAccountId
        {
            get
            {
                return bankAccountId;
            }

            set
            {
                bankAccountId = value;
            }
        }

        public long CardId
        {
            get
            {
                return cardId;
            }

            set
            {
                cardId = value;
            }
        }

        /// <summary>
        /// Nothing here checks that BankAccountId or CardId matches the chosen method type; callers
        /// fill whichever applies.
        /// </summary>
        public PaymentMethodType PaymentMethodType
        {
            get
            {
                return paymentMethodType;
            }

            set
            {
                paymentMethodType = value;
            }
        }

        public DateTime PaymentDate
        {
            get
            {
                return paymentDate;
            }

            set
            {
                paymentDate = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }
    }
}

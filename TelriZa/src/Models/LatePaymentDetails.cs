/*
 * Carries one late payment's details: rent and fees, the original and due dates, the allowed
 * dates, and the chosen payment source. Each setter goes through SetProperty from the
 * NotifyPropertyChanged base. Unlike the contract and lease models, the constructor initialises
 * nothing. AvailableDates therefore starts null, and both DateTime fields start at
 * DateTime.MinValue.
 */
using TelriZa.Common;
using System;

namespace TelriZa.Models
{
    public class LatePaymentDetails:NotifyPropertyChanged
    {
        private long paymentId;
        private long contractId;
        private string displayName;
        private string mainDisplayName;
        private double rent;
        private double lateFailedFees;
        private DateTime originalPaymentDate;
        private DateTime dueDate;
        /// <summary>
        /// Stored as plain ints with no range or ordering check here, and null until assigned.
        /// </summary>
        private int[] availableDates;
        /// <summary>
        /// The PaymentMethod string is kept next to PaymentMethodType, and setting one does not
        /// update the other.
        /// </summary>
        private string paymentMethod;
        /// <summary>
        /// Both a bank account id and a card id are held, and nothing in this class ties either one
        /// to PaymentMethodType.
        /// </summary>
        private long bankAccountId;
        private long cardId;
        private PaymentMethodType paymentMethodType;

        public LatePaymentDetails()
        {
        }

        public long PaymentId
        {
            get { return paymentId; }
            set { SetProperty(ref paymentId, value); }
        }
        public long ContractId
        {
            get { return contractId; }
            set { SetProperty(ref contractId, value); }
        }
        public string DisplayName
        {
            get { return displayName; }
            set { SetProperty(ref displayName, value); }
        }
        public string MainDisplayName
        {
            get { return mainDisplayName; }
            set { SetProperty(ref mainDisplayName, value); }
        }
        public double Rent
        {
            get { return rent; }
            set { SetProperty(ref rent, value); }
        }
        public double LateFailedFees
        {
            get { return lateFailedFees; }
            set { SetProperty(ref lateFailedFees, value); }
        }
        public DateTime OriginalPaymentDate
        {
            get { return originalPaymentDate; }
            set { SetProperty(ref originalPaymentDate, value); }
        }
        public DateTime DueDate
        {
            get { return dueDate; }
            set { SetProperty(ref dueDate, value); }
        }
        public string PaymentMethod
        {
            get { return paymentMethod; }
            set { SetProperty(ref paymentMethod, value); }
        }
        public PaymentMethodType PaymentMethodType
        {
            get { return paymentMethodType; }
            set { SetProperty(ref paymentMethodType, value); }
        }
        public long BankAccountId
        {
            get { return bankAccountId; }
            set { SetProperty(ref bankAccountId, value); }
        }
        public long CardId
        {
            get { return cardId; }
            set { SetProperty(ref cardId, value); }
        }
        

        /// <summary>
        /// The array reference itself is passed to SetProperty, so changing elements of an array
        /// already assigned does not go through the setter.
        /// </summary>
        public int[] AvailableDates
        {
            get { return availableDates; }
            set { SetProperty(ref availableDates, value); }
        }
    }
}

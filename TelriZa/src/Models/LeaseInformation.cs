/*
 * Holds what is shown for one lease. That covers unit names, display strings for the default
 * payment date and plan, the payment source (bank account or card), the next payment's days and
 * amount, action flags, status, and arrays of upcoming and failed payments. Every settable
 * property writes through SetProperty from the NotifyPropertyChanged base, FailedPayments
 * included. Order is computed on each read from Priority and the next payment amount.
 */
using TelriZa.Common;

namespace TelriZa.Models
{
    public   class LeaseInformation: NotifyPropertyChanged
    {
         
        
        private long leaseId;
        private string unitDisplayName;
        private string unitPrimaryDisplayName;
        private string defaultPaymentDateForDisplay;
        private string defaultPaymentPlanForDisplay;
        private string plan;
        /// <summary>
        /// Bank account and card fields sit side by side, and nothing here requires that only one
        /// is filled or that it matches PaymentMethodType.
        /// </summary>
        private long bankAccountId;
        private string bankAccountName;
        private long cardId;
        private string cardName;
        private long globalPaymentId;
        private bool isReschedulePayment;
        private bool isLastMinuteChange;
        private bool isAdjustPaymentPlan;
        private bool isLatePayment;
        /// <summary>
        /// Both day fields are strings set from outside; nothing in this class derives them from
        /// dates or from each other.
        /// </summary>
        private string daysForNextPayment;
        private string daysForNextPaymentText;
        /// <summary>
        /// Besides being shown, this amount feeds Order after truncation to int.
        /// </summary>
        private double amountForNextPayment;
        /// <summary>
        /// PaymentId and ArrearsPaymentId are independent values, and nothing here links them.
        /// </summary>
        private long paymentId;
        private long arrearsPaymentId;
        private UpcomingPayment[] upcomingPayments;
        private FailedPayment[] failedPayments;
        private LeaseStatus leaseStatus;
        private PaymentMethodType paymentMethodType;
        private int priority;

        /// <summary>
        /// Both payment arrays start empty, so reading them before assignment yields Length 0
        /// rather than null; a later set may still store null.
        /// </summary>
        public LeaseInformation()
        {
            UpcomingPayments = new UpcomingPayment[0];
            FailedPayments = new FailedPayment[0];
            
        }

        public long LeaseId
        {
            get { return leaseId; }
            set { SetProperty(ref leaseId, value); }
        }
        public string UnitDisplayName
        {
            get { return unitDisplayName; }
            set { SetProperty(ref unitDisplayName, value); }
        }
        public string UnitPrimaryDisplayName
        {
            get { return unitPrimaryDisplayName; }
            set { SetProperty(ref unitPrimaryDisplayName, value); }
        }
        public string DefaultPaymentDateForDisplay
        {
            get { return defaultPaymentDateForDisplay; }
            set { SetProperty(ref defaultPaymentDateForDisplay, value); }
        }
        public string DefaultPaymentPlanForDisplay
        {
            get { return defaultPaymentPlanForDisplay; }
            set { SetProperty(ref defaultPaymentPlanForDisplay, value); }
        }
        public string Plan
        {
            get { return plan; }
            set { SetProperty(ref plan, value); }
        }
        public long BankAccountId
        {
            get { return bankAccountId; }
            set { SetProperty(ref bankAccountId, value); }
        }
        public string BankAccountName
        {
            get { return bankAccountName; }
            set { SetProperty(ref bankAccountName, value); }
        }

        public long CardId
        {
            get { return cardId; }
            set { SetProperty(ref cardId, value); }
        }

        public string CardName
        {
            get { return cardName; }
            set { SetProperty(ref cardName, value); }
        }

        public long GlobalPaymentId
        {
            get { return globalPaymentId; }
            set { SetProperty(ref globalPaymentId, value); }
        }

        public bool IsReschedulePayment
        {
            get { return isReschedulePayment; }
            set { SetProperty(ref isReschedulePayment, value); }
        }
        public bool IsLastMinuteChange
        {
            get { return isLastMinuteChange; }
            set { SetProperty(ref isLastMinuteChange, value); }
        }
        public bool IsAdjustPaymentPlan
        {
            get { return isAdjustPaymentPlan; }
            set { SetProperty(ref isAdjustPaymentPlan, value); }
        }
        public bool IsLatePayment
        {
            get { return isLatePayment; }
            set { SetProperty(ref isLatePayment, value); }
        }
        public string DaysForNextPayment
        {
            get { return daysForNextPayment; }
            set { SetProperty(ref daysForNextPayment, value); }
        }
        public string DaysForNextPaymentText
        {
            get { return daysForNextPaymentText; }
            set { SetProperty(ref daysForNextPaymentText, value); }
        }
        public double AmountForNextPayment
        {
            get { return amountForNextPayment; }
            set { SetProperty(ref amountForNextPayment, value); }
        }
         

        public long PaymentId
        {
            get { return paymentId; }
            set { SetProperty(ref paymentId, value); }
        }

        public long ArrearsPaymentId
        {
            get { return arrearsPaymentId; }
            set { SetProperty(ref arrearsPaymentId, value); }
        }
        public UpcomingPayment[] UpcomingPayments
        {
            get { return upcomingPayments; }
            set { SetProperty(ref upcomingPayments, value); }
        }
        /// <summary>
        /// Unlike the same property on ContractPaymentDetails, this setter goes through
        /// SetProperty.
        /// </summary>
        public FailedPayment[] FailedPayments
        {
            get { return failedPayments; }
            set { SetProperty(ref failedPayments, value); }
        }

        /// <summary>
        /// Until it is set, LeaseStatus holds the enum's zero value, as a default enum field does.
        /// </summary>
        public LeaseStatus LeaseStatus
        {
            get { return leaseStatus; }
            set { SetProperty(ref leaseStatus, value); }
        }

        public PaymentMethodType PaymentMethodType
        {
            get { return paymentMethodType; }
            set { SetProperty(ref paymentMethodType, value); }
        }

        public int Priority
        {
            get { return priority; }
            set { SetProperty(ref priority, value); }
        }

        /// <summary>
        /// The cast truncates toward zero. Priority 1 with AmountForNextPayment 149.99 gives 1 +
        /// 149 = 150, and an amount of 0.75 adds nothing, leaving Order equal to Priority. This
        /// differs from ContractPaymentDetails.Order, which adds RecentDue instead of an amount.
        /// </summary>
        public int Order
        {
            get { return priority+ (int)amountForNextPayment;}
        }
    }
}

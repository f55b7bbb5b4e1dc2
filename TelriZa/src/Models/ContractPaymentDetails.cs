/*
 * Holds one contract's payment state for binding. It covers identifiers, display names, amounts,
 * plan text, bank account and payment method, flags for which payment actions apply, and arrays of
 * upcoming and failed payments. Nearly every setter passes its field to SetProperty from the
 * NotifyPropertyChanged base instead of assigning it, so whatever that base does on a write
 * happens for these properties. Order is the one computed member. It adds Priority and RecentDue
 * on each read and has no field of its own.
 */
using TelriZa.Common;

namespace TelriZa.Models
{
    public class ContractPaymentDetails : NotifyPropertyChanged
    {
        private long contractId;
        private string mainDisplayName;
        private string displayName;
        private double paymentAmount;
        private long customerPaymentId;
        private PlanDates planDates;
        private string planName;
        /// <summary>
        /// The plan field is separate from planName; the two strings are set independently and
        /// nothing here keeps them in step.
        /// </summary>
        private string plan;
        private double amountDue;
        private int recentDue;
        private string bankAccountName;
        private long bankAccountId;
        private PaymentMethodType paymentMethodType;
        /// <summary>
        /// The plan date is kept as a string, so no parsing or date validation happens in this
        /// class.
        /// </summary>
        private string myPaymentPlanDate;
        private string myPaymentPlanType;

        private long globalPaymentId;
        private bool isDisplayInvoice;
        private bool isMakeLastMinuteChange;
        private bool isReschedulePayment;
        private bool adjustmentPlan;
        private UpcomingPayment[] upcomingPayments;
        private FailedPayment[] failedPayments;
        private ContractType contractType;
        private int priority;
        /// <summary>
        /// Both payment arrays start empty, so code that reads them before any assignment gets
        /// Length 0 rather than null; the setters still accept null afterwards.
        /// </summary>
        public ContractPaymentDetails()
        {
            UpcomingPayments = new UpcomingPayment[0];
            FailedPayments = new FailedPayment[0];
        }
        public long ContractId
        {
            get
            {
                return contractId;
            }
            set
            {
                SetProperty(ref contractId, value);
            }
        }
        public string MainDisplayName
        {
            get { return mainDisplayName; }
            set { SetProperty(ref mainDisplayName, value); }
        }
        public string DisplayName
        {
            get { return displayName; }
            set { SetProperty(ref displayName, value); }
        }
        public double PaymentAmount
        {
            get { return paymentAmount; }
            set { SetProperty(ref paymentAmount, value); }
        }
        public long CustomerPaymentId
        {
            get { return customerPaymentId; }
            set { SetProperty(ref customerPaymentId, value); }
        }
        public PlanDates PlanDates
        {
            get { return planDates; }
            set { SetProperty(ref planDates, value); }
        }
        public string PlanName
        {
            get { return planName; }
            set { SetProperty(ref planName, value); }
        }

        public double AmountDue
        {
            get { return amountDue; }
            set { SetProperty(ref amountDue, value); }
        }
        /// <summary>
        /// RecentDue is also added into Order, so changing it changes Order's value as well.
        /// </summary>
        public int RecentDue
        {
            get { return recentDue; }
            set { SetProperty(ref recentDue, value); }
        }
        public string BankAccountName
        {
            get { return bankAccountName; }
            set { SetProperty(ref bankAccountName, value); }
        }

        public long GlobalPaymentId
        {
            get { return globalPaymentId; }
            set { SetProperty(ref globalPaymentId, value); }
        }

        public bool IsDisplayInvoice
        {
            get { return isDisplayInvoice; }
            set { SetProperty(ref isDisplayInvoice, value); }
        }
        public bool IsMakeLastMinuteChange
        {
            get { return isMakeLastMinuteChange; }
            set { SetProperty(ref isMakeLastMinuteChange, value); }
        }
        public bool IsReschedulePayment
        {
            get { return isReschedulePayment; }
            set { SetProperty(ref isReschedulePayment, value); }
        }
        public bool AdjustmentPlan
        {
            get { return adjustmentPlan; }
            set { SetProperty(ref adjustmentPlan, value); }
        }
        public UpcomingPayment[] UpcomingPayments
        {
            get { return upcomingPayments; }
            set { SetProperty(ref upcomingPayments, value); }
        }
        /// <summary>
        /// This setter assigns the field directly instead of going through SetProperty, so whatever
        /// SetProperty does for the other properties is skipped when this array is replaced.
        /// </summary>
        public FailedPayment[] FailedPayments
        {
            get { return failedPayments; }
            set { failedPayments = value; }
        }
        public ContractType ContractType
        {
            get { return contractType; }
            set { SetProperty(ref contractType, value); }
        }
        public int Priority
        {
            get { return priority; }
            set { SetProperty(ref priority, value); }
        }
        /// <summary>
        /// Order is recomputed from the two fields on every read; for example, Priority 2 and
        /// RecentDue 3 give Order 5.
        /// </summary>
        public int Order
        {
            get { return priority + recentDue; }
        }

        public string Plan
        {
            get
            {
                return plan;
            }

            set
            {
                SetProperty(ref plan, value);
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
                SetProperty(ref bankAccountId, value);
            }
        }

        /// <summary>
        /// Until it is set, this holds the enum's zero value, as a default field of an enum type
        /// does.
        /// </summary>
        public PaymentMethodType PaymentMethodType
        {
            get
            {
                return paymentMethodType;
            }

            set
            {
                SetProperty(ref paymentMethodType, value);
            }
        }

        public string MyPaymentPlanDate
        {
            get
            {
                return myPaymentPlanDate;
            }

            set
            {
                SetProperty(ref myPaymentPlanDate, value);
            }
        }

        public string MyPaymentPlanType
        {
            get
            {
                return myPaymentPlanType;
            }

            set
            {
                SetProperty(ref myPaymentPlanType, value);
            }
        }
    }
}

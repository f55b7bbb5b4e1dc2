/*
 * Holds plain data for one payment. Every amount and Show flag is stored as given, and nothing
 * here derives one value from another.
 */
using System;

namespace TelriZa.Models
{
    public class PaymentDetails
    {
        public long LeaseId { get; set; }
        public long CustomerPaymentId { get; set; }
        public long CustomerArrearPaymentId { get; set; }
        public long BankAccountId { get; set; }
        public long CardId { get; set; }
        public string PaymentHeader { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethodName { get; set; }
        /// <summary>
        /// The enum values are the server's paymentMethodType codes.
        /// </summary>
        public PaymentMethodType PaymentMethodType { get; set; }
        public PaymentStatus PaymentStatus { get; set; }
        public string PaymentStatusText { get; set; }
        public string PlanType { get; set; }
        public string Plan { get; set; }
        public DateTime PaymentDate { get; set; }
        public bool IsLatePayment { get; set; }
        public double Rent { get; set; }
        public double Fee { get; set; }
        public double CardProcessingFee { get; set; }
        public double Adjustments { get; set; }
        public string AdjustmentsComments { get; set; }
        public double LatePaymentAmount { get; set; }
        public double LatePaymentFee { get; set; }
        /// <summary>
        /// Total is stored, not summed here: Rent 1000 and Fee 5 still leave Total at 0 until Total
        /// is set.
        /// </summary>
        public double Total { get; set; }
        public bool ShowAdjustmentPlan { get; set; }
        public bool ShowChangePaymentOption { get; set; }
        public bool ShowLatePaymentOption { get; set; }
        public bool ShowMakeALastMinuteChange { get; set; }
    }
}

/*
 * Stores payment history as a list of months, each holding its own payment items.
 */
using System.Collections.Generic;

namespace TelriZa.Models
{
    /// <summary>
    /// This is a named list type with no members of its own.
    /// </summary>
    public class PaymentHistories : List<PaymentHistory>
    {
    }

    /// <summary>
    /// The payments of one month.
    /// </summary>
    public class PaymentHistory
    {
        public string DisplayMonth { get; set; }
        /// <summary>
        /// Nothing initializes this list, so it may be null.
        /// </summary>
        public List<PaymentHistoryItem> Payments { get; set; }
    }

    public class PaymentHistoryItem
    {
        public long PaymentId { get; set; }
        public string DisplayPaymentDate { get; set; }
        public double Amount { get; set; }
        public PaymentStatus PaymentStatus { get; set; }
        public bool IsLatePayment { get; set; }
    }
}

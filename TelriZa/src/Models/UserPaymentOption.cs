using System;

namespace TelriZa.Models
{
    /// <summary>
    /// The plan, its dates and the payment method that the resident chooses for a lease or a payment.
    /// Two options are equal when they name the same plan on the same dates paid from the same account.
    /// </summary>
    public class UserPaymentOption
    {
        public long ResidentId { get; set; }
        public long ContractId { get; set; }
        public long CustomerPaymentId { get; set; }
        public long PlanId { get; set; }
        public string Plan { get; set; }
        public DateTime Date { get; set; }
        public int Date1 { get; set; }
        public int Date2 { get; set; }
        public int Dayofweek { get; set; }
        public long BankAccountId { get; set; }
        public long CardId { get; set; }
        public long GlobalPaymentId { get; set; }
        public bool ApplyToFuturePayments { get; set; }
        public bool PerPayment { get; set; }
        public bool IsChangeDefaultPlan { get; set; }
        public DateTime StartDate { get; set; }

        public override bool Equals(object obj)
        {
            return obj is UserPaymentOption other
                && Plan == other.Plan
                && Date == other.Date
                && Date1 == other.Date1
                && Date2 == other.Date2
                && Dayofweek == other.Dayofweek
                && BankAccountId == other.BankAccountId;
        }

        public override int GetHashCode()
        {
            return (Plan ?? string.Empty).GetHashCode() ^ Date1 ^ (Date2 << 5) ^ (Dayofweek << 10);
        }
    }
}

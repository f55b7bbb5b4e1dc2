/*
 * LeaseInformationDTO maps a lease as shown on the resident dashboard. It carries the lease id,
 * the unit display names, an AdditionalDetails block and two arrays of PaymentInformationDTO for
 * failed and upcoming payments. AdditionalDetails gathers the display text and flags for the next
 * payment: its plan, funding source (bank account or card), amount, ids and change or late state.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class LeaseInformationDTO
    {
        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }

        [JsonProperty("unitDisplayName")]
        public string UnitDisplayName { get; set; }

        [JsonProperty("unitPrimaryDisplayName")]
        public string UnitPrimaryDisplayName { get; set; }

        [JsonProperty("additionalDetails")]
        public AdditionalDetails AdditionalDetails { get; set; }

        /// <summary>
        /// The JSON keys "failedpayments" and "upcomingpayments" are all lowercase, and either
        /// array stays null when absent.
        /// </summary>
        [JsonProperty("failedpayments")]
        public PaymentInformationDTO[] Failedpayments { get; set; }

        [JsonProperty("upcomingpayments")]
        public PaymentInformationDTO[] Upcomingpayments { get; set; }

    }
    /// <summary>
    /// The ids here are plain longs without ParseStringConverter, so they must arrive as JSON
    /// numbers. A missing id reads as 0.
    /// </summary>
    public class AdditionalDetails
    {
        [JsonProperty("defaultPaymentDateForDisplay")]
        public string DefaultPaymentDateForDisplay { get; set; }

        [JsonProperty("defaultPaymentPlanForDisplay")]
        public string DefaultPaymentPlanForDisplay { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        /// <summary>
        /// A bank account and a card each have their own id and name pair. Whichever one is absent
        /// reads as 0 and null.
        /// </summary>
        [JsonProperty("bankAccountId")]
        public long BankAccountId { get; set; }

        [JsonProperty("bankAccountName")]
        public string BankAccountName { get; set; }

        [JsonProperty("cardId")]
        public long CardId { get; set; }

        [JsonProperty("cardName")]
        public string CardName { get; set; }

        [JsonProperty("globalPaymentId")]
        public long GlobalPaymentId { get; set; }

        /// <summary>
        /// The four booleans default to false when the key is missing.
        /// </summary>
        [JsonProperty("isReschedulePayment")]
        public bool IsReschedulePayment { get; set; }

        [JsonProperty("isLastMinuteChange")]
        public bool IsLastMinuteChange { get; set; }

        [JsonProperty("isAdjustPaymentPlan")]
        public bool IsAdjustPaymentPlan { get; set; }
        [JsonProperty("isLatePayment")]
        public bool IsLatePayment { get; set; }

        /// <summary>
        /// DaysForNextPayment is a string, not a number, and sits beside a separate ready-made
        /// display text.
        /// </summary>
        [JsonProperty("daysForNextPayment")]
        public string DaysForNextPayment { get; set; }

        [JsonProperty("daysForNextPaymentText")]
        public string DaysForNextPaymentText { get; set; }

        /// <summary>
        /// A double, like the other money fields in these DTOs.
        /// </summary>
        [JsonProperty("amountForNextPayment")]
        public double AmountForNextPayment { get; set; }

        [JsonProperty("paymentId")]
        public long PaymentId { get; set; }

        /// <summary>
        /// ArrearsPaymentId is separate from PaymentId and reads as 0 when absent.
        /// </summary>
        [JsonProperty("arrearsPaymentId")]
        public long ArrearsPaymentId { get; set; }
    }
}

using Newtonsoft.Json;
using System;
namespace TelriZa.Library.DTO
{
    /// <summary>
    /// Body for changing a payment plan for a lease or a single payment. The plan can be carried
    /// both as raw PlanJson text and as a structured PlanJsonObject. Nullable flags and dates are
    /// sent as null when not set.
    /// </summary>
    public class UpdatePaymentOptionsRequest
    {
        [JsonProperty("residentId")]
        public long? ResidentId { get; set; }

        /// <summary>
        /// ContractId goes out under the key "leaseId".
        /// </summary>
        [JsonProperty("leaseId")]
        public long? ContractId { get; set; }

        [JsonProperty("planJson")]
        public string PlanJson { get; set; }

        [JsonProperty("planId")]
        public long PlanId { get; set; }

        [JsonProperty("bankAccountId")]
        public long BankAccountId { get; set; }

        [JsonProperty("cardId")]
        public long CardId { get; set; }

        [JsonProperty("globalPaymentId")]
        public long GlobalPaymentId { get; set; }

        [JsonProperty("jsonPlanObject")]
        public PlanJsonObject PlanJsonObject { get; set; }

        /// <summary>
        /// CustomerPaymentId targets one payment, next to the lease-level ContractId.
        /// </summary>
        [JsonProperty("customerPaymentId")]
        public long? CustomerPaymentId { get; set; }

        [JsonProperty("perPayment")]
        public bool? PerPayment { get; set; }
        [JsonProperty("isChangeDefaultPlan")]
        public bool? IsChangeDefaultPlan { get; set; }
        /// <summary>
        /// The JSON key starts with a capital letter, unlike the other keys, and must stay exactly
        /// as written.
        /// </summary>
        [JsonProperty("ApplyToFutureMonths")]
        public bool? ApplyToFutureMonths { get; set; }
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }
    }
}

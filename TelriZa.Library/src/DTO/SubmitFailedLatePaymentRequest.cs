/*
 * Body for submitting a late or failed payment. It gives the resident, the payment, a chosen date
 * string, a message and the funding source as a global payment, bank account or card id.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class SubmitFailedLatePaymentRequest
    {
        [JsonProperty("residentId")]
        public long ResidentId { get; set; }

        /// <summary>
        /// CustomerPaymentId goes out as "paymentId".
        /// </summary>
        [JsonProperty("paymentId")]
        public long CustomerPaymentId { get; set; }

        /// <summary>
        /// Sent as a string as given, so the caller controls the date format.
        /// </summary>
        [JsonProperty("paymentDate")]
        public string PaymentDate { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("globalPaymentId")]
        public long GlobalPaymentId { get; set; }

        [JsonProperty("bankAccountId")]
        public long BankAccountId { get; set; }

        [JsonProperty("cardId")]
        public long CardId { get; set; }
    }
}

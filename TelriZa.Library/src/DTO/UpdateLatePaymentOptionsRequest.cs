/*
 * Body for changing the funding source of a late payment. The resident, payment and arrears ids
 * are nullable, while the bank account, card and global payment ids are plain longs that default
 * to 0.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class UpdateLatePaymentOptionsRequest
    {
        [JsonProperty("residentId")]
        public long? ResidentId { get; set; }

        [JsonProperty("residentPaymentId")]
        public long? ResidentPaymentId { get; set; }

        [JsonProperty("bankAccountId")]
        public long BankAccountId { get; set; }

        [JsonProperty("cardId")]
        public long CardId { get; set; }

        [JsonProperty("globalPaymentId")]
        public long GlobalPaymentId { get; set; }

        [JsonProperty("residentPaymentArrearsId")]
        public long? ResidentPaymentArrearsId { get; set; }
    }
}

/*
 * Body that replaces an old bank account or card with an existing new one. The old ids are plain
 * longs and always sent, 0 when unset. The new ids and the global payment id are nullable.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class ReplacePaymentRequest
    {
        [JsonProperty("oldBankAccountId")]
        public long OldBankAccountId { get; set; }

        [JsonProperty("newBankAccountId")]
        public long? NewBankAccountId { get; set; }

        [JsonProperty("oldCardId")]
        public long OldCardId { get; set; }

        [JsonProperty("newCardId")]
        public long? NewCardId { get; set; }

        [JsonProperty("globalPaymentId")]
        public long? GlobalPaymentId { get; set; }
    }
}

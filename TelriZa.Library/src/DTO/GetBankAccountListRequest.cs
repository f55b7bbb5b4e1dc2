/*
 * Request body for the bank-account list, sending the customer-or-account id and text plus a
 * status under snake-case keys; an unset id is written as 0.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetBankAccountListRequest
    {
        [JsonProperty("customer_or_account_id")]
        public long CustomerOrAccountId { get; set; }
        [JsonProperty("customer_or_account")]
        public string CustomerOrAccount { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}

/*
 * Card list reply holding CardDTO items under "data"; CardDTO itself derives from APIResponse, so
 * each card also carries that base type's members.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetCardListResponse : APIResponse
    {
        [JsonProperty("data")]
        public CardDTO[] Data { get; set; }
    }
    public class CardDTO:APIResponse
    {
        [JsonProperty("cardId")]
        public long CardId { get; set; }
        [JsonProperty("cardNickName")]
        public string CardNickName { get; set; }
        /// <summary>
        /// Last four digits and expiry month and year are strings, so a value sent as "05" keeps
        /// its leading zero, which an int property would drop.
        /// </summary>
        [JsonProperty("cardLast4Digits")]
        public string CardLast4Digits { get; set; }
        [JsonProperty("cardExpiryMonth")]
        public string CardExpiryMonth { get; set; }
        [JsonProperty("cardExpiryYear")]
        public string CardExpiryYear { get; set; }
    }
}

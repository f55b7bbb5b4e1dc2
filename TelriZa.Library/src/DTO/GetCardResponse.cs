/*
 * Single-card reply reading one CardDTO from "data" into Data.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetCardResponse : APIResponse
    {
        [JsonProperty("data")]
        public CardDTO Data { get; set; }
    }
}

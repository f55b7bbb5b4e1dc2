/*
 * Plan list reply; "data" holds TelrizaPlanTypeDto entries and is null when the key is missing.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetPlansResponse:APIResponse
    {
        [JsonProperty("data")]
        public  TelrizaPlanTypeDto[]  Data { get; set; }
    }
}

/*
 * Contract reply; the lease details are read from "leaseDetails" into Data.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetUserContractResponse : APIResponse
    {
        [JsonProperty("leaseDetails")]
        public LeaseDetailsDTO Data { get; set; }
    }
}

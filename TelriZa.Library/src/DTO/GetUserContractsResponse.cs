/*
 * GetUserContractsResponse wraps the contract list reply in the shared APIResponse envelope. Its
 * data holds four arrays of LeaseDetailsDTO, one per lease state.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetUserContractsResponse : APIResponse
    {
        [JsonProperty("data")]
        public UserContracts Data { get; set; }
    }

    /// <summary>
    /// The JSON key is plural only for "currentLeases". Any array whose key is absent stays null
    /// rather than empty.
    /// </summary>
    public class UserContracts
    {
        [JsonProperty("currentLeases")]
        public LeaseDetailsDTO[] CurrentLease { get; set; }

        [JsonProperty("pausedLease")]
        public LeaseDetailsDTO[] PausedLease { get; set; }

        [JsonProperty("incompleteLease")]
        public LeaseDetailsDTO[] IncompleteLease { get; set; }

        [JsonProperty("pastLease")]
        public LeaseDetailsDTO[] PastLease { get; set; }
    }
}

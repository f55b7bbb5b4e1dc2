/*
 * Resident lease reply: under "data", four ResidentLeaseDTO arrays split leases into current,
 * paused, incomplete and past, each entry carrying a lease id and two display names.
 */
using Newtonsoft.Json;
using TelriZa.Library.Common;

namespace TelriZa.Library.DTO
{
    public class GetResidentLeaseResponse:APIResponse
    {
        [JsonProperty("data")]
        public  ResidentLease Data { get; set; }
    }

    public class ResidentLease
    { 
        /// <summary>
        /// The property names are singular but each holds an array, null when its key is missing.
        /// </summary>
        [JsonProperty("currentLeases")]
        public  ResidentLeaseDTO[] CurrentLease{ get; set; }

        [JsonProperty("pausedLeases")]
        public ResidentLeaseDTO[] PausedLease{ get; set; }

        [JsonProperty("incompleteLeases")]
        public ResidentLeaseDTO[] IncompleteLease { get; set; }

        [JsonProperty("pastLeases")]
        public ResidentLeaseDTO[] PastLease { get; set; }

    }

    public class ResidentLeaseDTO
    {
        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }
        [JsonProperty("unitDisplayName")]
        public string UnitDisplayName { get; set; }
        [JsonProperty("unitPrimaryDisplayName")]
        public string UnitPrimaryDisplayName { get; set; }
}
}

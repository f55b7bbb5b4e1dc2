/*
 * Resident dashboard reply: under "dashboard", five LeaseInformationDTO arrays split leases into
 * current, failed, past, paused and pending.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetDashboardForResidentResponse : APIResponse
    {
        [JsonProperty("dashboard")]
        public  ResidentDashboardDTO  Dashboard { get; set; }
    }
    public class ResidentDashboardDTO
    {
        /// <summary>
        /// Each array is null, not empty, when its key is missing, so check before looping.
        /// </summary>
        [JsonProperty("currentLeases")]
        public  LeaseInformationDTO[]  CurrentLeases { get; set; }
        [JsonProperty("failedLeases")]
        public LeaseInformationDTO[] FailedLeases { get; set; }
        [JsonProperty("pastLeases")]
        public LeaseInformationDTO[] PastLeases { get; set; }
        [JsonProperty("pausedLeases")]
        public LeaseInformationDTO[] PausedLeases { get; set; }
        [JsonProperty("pendingLeases")]
        public LeaseInformationDTO[] PendingLeases { get; set; }
    }
}

/*
 * Request body that links a lease to a resident, sent as leaseId and residentId numbers.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class LinkContractRequest
    {
        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }

        [JsonProperty("residentId")]
        public long ResidentId { get; set; }
    }
}

/*
 * Contract lookup request sending an account code, a pincode, a resident id and a lease id; unset
 * ids go out as 0 and unset strings as null.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetUserContractRequest
    {
        [JsonProperty("uniqueAccountCode")]
        public string UniqueAccountCode { get; set; }

        [JsonProperty("pincode")]
        public string Pincode { get; set; }

        [JsonProperty("residentId")]
        public long ResidentId { get; set; }

        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }
    }
}

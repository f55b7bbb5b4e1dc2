/*
 * Resident profile reply; the profile is read from "residentData" into ResidentData.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetResidentProfileResponse : APIResponse
    {

        [JsonProperty("residentData")]
        public ResidentProfileDTO ResidentData { get; set; }
    }
}

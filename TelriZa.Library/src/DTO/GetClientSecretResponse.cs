/*
 * Reply carrying one client secret string from "clientSecret" beside the APIResponse members.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetClientSecretResponse : APIResponse
    {
        [JsonProperty("clientSecret")]
        public string  ClientSecret { get; set; }
    }
}

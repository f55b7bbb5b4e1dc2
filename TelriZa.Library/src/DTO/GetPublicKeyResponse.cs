/*
 * Reply carrying one public key string from "publicKey" beside the APIResponse members.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetPublicKeyResponse : APIResponse
    {
        [JsonProperty("publicKey")]
        public  string  PublicKey { get; set; }
    }
}

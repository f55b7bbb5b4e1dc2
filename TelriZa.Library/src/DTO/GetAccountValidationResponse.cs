/*
 * Account-validation reply that adds an email, password, request id and response token to the
 * APIResponse base members.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetAccountValidationResponse : APIResponse
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("requestId")]
        public string RequestId { get; set; }

        [JsonProperty("responseToken")]
        public string ResponseToken { get; set; }
        /// <summary>
        /// Errordescription is filled from the JSON "message" key, not from a key of its own name.
        /// </summary>
        [JsonProperty("message")]
        public string Errordescription { get; set; }
    }
}

/*
 * LinkContractResponse adds an untyped data payload to the shared APIResponse envelope.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class LinkContractResponse : APIResponse
    {
        /// <summary>
        /// Typed as object, so Json.NET keeps whatever shape arrives without mapping it.
        /// </summary>
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}

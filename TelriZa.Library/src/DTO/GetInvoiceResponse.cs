/*
 * Invoice reply whose "data" is a string array, null if the key is absent.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetInvoiceResponse : APIResponse
    {
        [JsonProperty("data")]
        public string[] Data { get; set; }

    }
}

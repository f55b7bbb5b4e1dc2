/*
 * APIResponse is the base envelope for service replies. It carries a numeric code, an HTTP status,
 * a status word and an error description read from "errordescription". It also derives a success
 * flag that is not itself serialized.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.Common
{
    public class APIResponse
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("httpStatusCode")]
        public int httpStatusCode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonIgnore]
        public bool IsSuccess
        {
            // A non-empty Status counts as success if it equals "success" in any letter case, even
            // with a non-200 code. For example, "SUCCESS" with 500 gives true. With Status null or
            // empty, only httpStatusCode 200 counts.
            get
            {
                if (!string.IsNullOrEmpty(Status))
                    return
                       Status.ToLower() == "success" ||
                       httpStatusCode == 200;
                return
                    httpStatusCode == 200;
            }
        }

        [JsonProperty("errordescription")]
        public string Message { get; set; }
    }
}

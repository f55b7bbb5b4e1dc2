/*
 * Result shapes for email and password validation. Without JsonProperty attributes, Json.NET
 * matches keys to these property names without regard to case, and Status is a bool here rather
 * than the string used in APIResponse.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class ValidateEmailResponse
    {
        public string Email { get; set; }

        public bool Status { get; set; }

        public string Message { get; set; }

        public int HttpStatusCode { get; set; }
    }

    public class ValidatePasswordResponse
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public int HttpStatusCode { get; set; }
    }

}

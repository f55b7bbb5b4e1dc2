/*
 * Holds the app-update reply read from JSON: a code, message, optional date, status text and error
 * description, with IsSuccess worked out from Status and left out of serialization.
 */
using System;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class AppUpdateDetailsDto
    {
        [JsonProperty("code")]
        public long Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Nullable, so a missing or null "date" leaves null instead of failing the read.
        /// </summary>
        [JsonProperty("date")]
        public DateTime? Date { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonIgnore]
        public bool IsSuccess
        {
            get
            {
                // A null or empty Status gives false; otherwise the lowercased text must equal
                // "success" exactly, so "SUCCESS" passes but "success " with a trailing space
                // fails.
                return !string.IsNullOrEmpty(Status) && Status.ToLower() == "success";
            }
        }
        [JsonProperty("errordescription")]
        public string ErrorMessage { get; set; }

    }
}

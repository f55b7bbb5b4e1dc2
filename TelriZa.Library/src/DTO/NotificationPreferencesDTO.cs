/*
 * Notification preference flags for the email, text, in-app and push channels. A missing key reads
 * as false.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class NotificationPreferencesDTO
    {
        [JsonProperty("emailPref")]
        public bool EmailPref { get; set; }

        [JsonProperty("textPref")]
        public bool TextPref { get; set; }

        [JsonProperty("inAppPref")]
        public bool InAppPref { get; set; }

        [JsonProperty("pushPref")]
        public bool PushPref { get; set; }
    }
}

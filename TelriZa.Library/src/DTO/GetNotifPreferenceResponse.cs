/*
 * Notification preference reply; the object is read from "notifyPreferenceObject" into Data.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetNotifPreferenceResponse : APIResponse
    {
        [JsonProperty("notifyPreferenceObject")]
        public NotificationPreferencesDTO Data { get; set; }
    }
}

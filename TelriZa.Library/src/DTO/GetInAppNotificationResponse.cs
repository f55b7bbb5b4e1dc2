/*
 * Notification list reply; the array sits under "inAppNotifyObject" and lands in Data.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetInAppNotificationResponse : APIResponse
    {
        [JsonProperty("inAppNotifyObject")]
        public  InAppNotificationResponse[] Data { get; set; }
    }
}

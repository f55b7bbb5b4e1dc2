/*
 * InAppNotificationResponse maps one in-app notification entry, with its id, content, title, short
 * description, icon, delivery time and read state. Both timestamps stay as strings exactly as the
 * server sends them, with no date parsing.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class InAppNotificationResponse
    {
        /// <summary>
        /// The JSON "id" lands in NotificationLogId as a long.
        /// </summary>
        [JsonProperty("id")]
        public long NotificationLogId { get; set; }

        [JsonProperty("notificationContent")]
        public string NotificationContent { get; set; }

        [JsonProperty("notificationTitle")]
        public string NotificationTitle { get; set; }

        [JsonProperty("notificationShortDesc")]
        public string NotificationShortDesc { get; set; }

        [JsonProperty("notificationIcon")]
        public string NotificationIcon { get; set; }

        [JsonProperty("deliveryDateTime")]
        public string DeliveryDateTime { get; set; }

        /// <summary>
        /// Nullable, so a missing or null read flag stays null instead of becoming false.
        /// </summary>
        [JsonProperty("inAppReadFlag")]
        public bool? InAppReadFlag { get; set; }

        /// <summary>
        /// Fed from "inAppDisplayDate". The name DateStringFormat does not match the JSON key.
        /// </summary>
        [JsonProperty("inAppDisplayDate")]
        public string DateStringFormat { get; set; }
}

}

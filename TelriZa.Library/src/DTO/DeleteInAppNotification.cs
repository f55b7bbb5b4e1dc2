/*
 * Id of one notification log entry; UserService puts it in both the URL and the body.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class DeleteInAppNotification
    {
		[JsonProperty("notification_log_id")]
		public long NotificationLogId { get; set; }
    }
}

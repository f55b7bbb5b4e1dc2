/*
 * Request body for the app-update check, sending version, app type and coordinates; unset Latitude
 * and Longitude are written as 0, not omitted, under default serializer settings.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetAppUpdateDetailsRequest
    {
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty("appType")]
        public string AppType { get; set; }
        
        [JsonProperty("latitude")]
        public double Latitude { get; set; }
        
        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}

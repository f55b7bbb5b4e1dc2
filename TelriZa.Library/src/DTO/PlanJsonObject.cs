/*
 * Plan schedule values sent inside UpdatePaymentOptionsRequest: two day numbers, a day of the week
 * as int, and a start date kept as a string.
 */
using Newtonsoft.Json;
namespace TelriZa.Library.DTO
{
    public class PlanJsonObject
    {
        [JsonProperty("date1")]
        public int Date1 { get; set; }
        [JsonProperty("date2")]
        public int Date2 { get; set; }
        [JsonProperty("dayofweek")]
        public int Dayofweek { get; set; }
        [JsonProperty("paymentstartdate")]
        public string Paymentstartdate { get; set; }
    }
}

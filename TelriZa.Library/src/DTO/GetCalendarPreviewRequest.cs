/*
 * Request for a payment calendar preview, plus CustomerPreferredPlan, a separate shape holding two
 * day numbers, a weekday number and a start date.
 */
namespace TelriZa.Library.DTO
{
    public class GetCalendarPreviewRequest
    {
        [Newtonsoft.Json.JsonProperty("residentId")]
        public long ResidentId { get; set; }

        /// <summary>
        /// The wire key is "leaseId", so renaming ContractId leaves the JSON unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("leaseId")]
        public long ContractId { get; set; }
         
        [Newtonsoft.Json.JsonProperty("paymentId")]
        public long CustomerPaymentId { get; set; }
        
        /// <summary>
        /// A string, so a structured plan must already be serialized to text; Newtonsoft writes it
        /// as an escaped JSON string under "planJson", not as a nested object.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("planJson")]
        public string Plan { get; set; }

        [Newtonsoft.Json.JsonProperty("planId")]
        public long PlanId { get; set; }

        [Newtonsoft.Json.JsonProperty("adjustPaymenPlan")]
        public bool AdjustmyPaymentPlan { get; set; }
    }

    public class CustomerPreferredPlan
    {
        [Newtonsoft.Json.JsonProperty("date1")]
        public int Date1 { get; set; }
        [Newtonsoft.Json.JsonProperty("date2")]
        public int Date2 { get; set; }
        [Newtonsoft.Json.JsonProperty("dayofweek")]
        public int DayOfWeek { get; set; }
        /// <summary>
        /// Non-nullable, so a JSON null here fails deserialization and a missing key leaves
        /// DateTime.MinValue.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentstartdate")]
        public System.DateTime PaymentStartDate { get; set; }
      
    }
}

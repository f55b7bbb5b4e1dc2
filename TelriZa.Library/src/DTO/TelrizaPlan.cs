/*
 * One selectable plan: its id, name, description, frequency and amount, plus allowed choices and
 * defaults. Date1, Date2, Dayoftheweek and PaymentStartDate are int arrays of allowed values, each
 * paired with a single default field.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class TelrizaPlan
    {
        /// <summary>
        /// A string here, while other DTOs hold plan ids as long.
        /// </summary>
        [JsonProperty("planId")]
        public string PlanId { get; set; }

        [JsonProperty("planName")] 
        public string PlanName { get; set; }
        
        [JsonProperty("planDescription")]
        public string PlanDescription { get; set; }

        [JsonProperty("frequency")]
        public string Frequency { get; set; }

        [JsonProperty("amountPerPayment")]
        public long AmountPerPayment { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        [JsonProperty("date1")]
        public int[] Date1 { get; set; }

        [JsonProperty("date2")]
        public int[] Date2 { get; set; }
        [JsonProperty("defaultDate1")]
        public int Defaultdate1 { get; set; }

        [JsonProperty("defaultDate2")]
        public int Defaultdate2 { get; set; }

        [JsonProperty("dayoftheweek")]
        public int[] Dayoftheweek { get; set; }
        
        [JsonProperty("defaultDayofweek")]
        public int Defaultdayoftheweek { get; set; }

        /// <summary>
        /// Allowed start values are an int array while DefaultPaymentStartDate is a string, so
        /// converting between them is left to callers.
        /// </summary>
        [JsonProperty("paymentStartDate")]
        public int[] PaymentStartDate { get; set; }
        
        [JsonProperty("defaultPaymentStartDate")]
        public string DefaultPaymentStartDate { get; set; }
        
        [JsonProperty("isSelected")]
        public bool IsSelected { get; set; }

        [JsonProperty("isApplicable")]
        public bool IsApplicable { get; set; }
        
        /// <summary>
        /// Sort order is text, so plain string comparison would put "10" before "2".
        /// </summary>
        [JsonProperty("plansSortOrder")]
        public string PlansSortOrder { get; set; }
    }
}

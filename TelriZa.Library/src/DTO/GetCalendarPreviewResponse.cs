/*
 * Calendar preview reply: under "data" it holds a start and end date with lists of holidays and
 * payment dates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TelriZa.Library.Common;

namespace TelriZa.Library.DTO
{
    public class GetCalendarPreviewResponse : APIResponse
    {
        [JsonProperty("data")]
        public CalendarPreviewDTO Data { get; set; }
    }

    public class CalendarPreviewDTO
    {
        /// <summary>
        /// Non-nullable dates: a missing key leaves DateTime.MinValue, while a JSON null throws on
        /// read; missing lists stay null.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set;}
        [JsonProperty("endDate")] 
        public DateTime EndDate { get; set; }
        [JsonProperty("holidays")]
        public List<DateTime> Holidays { get; set;}
        [JsonProperty("paymentDates")] 
        public List<DateTime> PaymentDates { get; set; }
    }
}

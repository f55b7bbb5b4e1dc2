/*
 * Failed or late payment detail reply read from "paymentItemDetails". FailedLatePaymentDetails
 * renames several keys: DisplayName comes from "unitDisplayName", MainDisplayName from
 * "unitPrimaryDisplayName", DueAmount from "totalAmount" and LateFailedFees from "lateFee".
 */
using System;
using Newtonsoft.Json;
using TelriZa.Library.Common;

namespace TelriZa.Library.DTO
{
     public class GetFailedLatePaymentDetailsResponse : APIResponse
    {
        [JsonProperty("paymentItemDetails")]
        public  FailedLatePaymentDetails  Data { get; set; }
      }

    public class FailedLatePaymentDetails
    {
        [JsonProperty("paymentId")]
        public long PaymentId { get; set; }
        [JsonProperty("unitDisplayName")]
        public string DisplayName { get; set; }
        [JsonProperty("unitPrimaryDisplayName")]
        public string MainDisplayName { get; set; }
        [JsonProperty("dueDate")]
        public DateTime DueDate { get; set; }
        [JsonProperty("originalPaymentDate")]
        public DateTime OriginalPaymentDate { get; set; }
        [JsonProperty("totalAmount")]
        public double DueAmount { get; set; }
        [JsonProperty("lateFee")]
        public double LateFailedFees { get; set; }
        /// <summary>
        /// Candidate dates as a DateTime array; a JSON null element fails deserialization because
        /// DateTime is not nullable.
        /// </summary>
        [JsonProperty("availableDates")]
        public DateTime[] AvailableDates { get; set; }
        /// <summary>
        /// This id and the two below pass through ParseStringConverter, while PaymentId above uses
        /// default long reading.
        /// </summary>
        [JsonProperty("bankAccountId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long BankAccountId { get; set; }
       
        [JsonProperty("cardId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long CardId { get; set; }
        [JsonProperty("globalPaymentId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long GlobalPaymentId { get; set; }
        [JsonProperty("bankAccountNickName")]
        public string  BankAccountNickName { get; set; }
    }
}

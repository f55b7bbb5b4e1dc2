/*
 * PaymentInformationDTO maps one payment entry as it appears in the dashboard's failed and
 * upcoming lists. It holds the lease and payment ids, plan, date, amount, late flag and days left
 * to act on a failure. The bank account id and global payment id pass through
 * ParseStringConverter, so they may arrive as quoted strings and are written back as strings.
 */
using System;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class PaymentInformationDTO
    {
        [JsonProperty("leaseId")]
        public long LeaseId { get; set; }

        [JsonProperty("paymentId")]
        public long PaymentId { get; set; }

        [JsonProperty("arrearsPaymentId")]
        public long ArrearsPaymentId { get; set; }

        /// <summary>
        /// Through ParseStringConverter, "123" reads as 123 and an unparsable string reads as 0.
        /// </summary>
        [JsonProperty("bankAccountId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long BankAccountId { get; set; }

        [JsonProperty("globalPaymentId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long GlobalPaymentId { get; set; }

        [JsonProperty("isLatePayment")]
        public bool IsLatePayment { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        [JsonProperty("paymentDate")]
        public DateTime PaymentDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        /// <summary>
        /// A whole number of days kept as int, read as 0 when absent.
        /// </summary>
        [JsonProperty("daysToActForFailedpayment")]
        public int DaysToActForFailedpayment { get; set; }

        /// <summary>
        /// ContractPaymentId is a plain long, so unlike the two converted ids it must arrive as a
        /// JSON number.
        /// </summary>
        [JsonProperty("contractPaymentId")]
        public long ContractPaymentId { get; set; }
    }
}

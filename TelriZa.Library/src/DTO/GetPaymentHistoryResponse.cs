/*
 * Payment history reply: "paymentHistory" is an array of month groups, each with a PaymentMonth
 * label and its Payment entries.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetPaymentHistoryResponse: APIResponse
    {
        [JsonProperty("paymentHistory")]
        public  PaymentHistoryDTO[]  Data { get; set; }
    }
    public class PaymentHistoryDTO
    {
        [JsonProperty("paymentMonth")]
        public string PaymentMonth { get; set; }

        /// <summary>
        /// The key is "Payments" with a capital P, unlike the camel-case keys elsewhere.
        /// </summary>
        [JsonProperty("Payments")]
        public Payment[] Payments { get; set; }

    }

    public class Payment
    { 
        [JsonProperty("paymentId")]
        public long  PaymentId { get; set; }

        /// <summary>
        /// The date arrives already formatted as text, so no date parsing happens.
        /// </summary>
        [JsonProperty("formattedPaymentDate")]
        public string FormattedPaymentDate { get; set; }

        /// <summary>
        /// Amount is filled from "totalPaymentAmount".
        /// </summary>
        [JsonProperty("totalPaymentAmount")]
        public double Amount { get; set; }

        [JsonProperty("statusText")]
        public string StatusText { get; set; }

        [JsonProperty("status")]
        public long Status { get; set; }

        [JsonProperty("IsLatePayment")]
        public bool  IsLatePayment { get; set; }

        [JsonProperty("arrearsPaymentId")]
        public long ArrearsPaymentId { get; set; }

    }
}

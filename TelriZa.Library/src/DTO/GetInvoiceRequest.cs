/*
 * Invoice request sending a payment id and an arrears id; either left unset goes out as 0.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetInvoiceRequest
    {
        [JsonProperty("customer_payment_id")]
        public long CustomerPaymentId { get; set; }

        [JsonProperty("customer_payment_arrears_id")]
        public long CustomerPaymentArrearsId { get; set; }
    }
}

/*
 * ReplaceNewPaymentRequest is the body for swapping an old bank account or card for a newly
 * entered bank account. It names the old bank account id and old card id.
 * BankAccountDetailViewObject carries the new account's nickname, holder, type, routing and
 * account numbers and payment type.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class ReplaceNewPaymentRequest
    {
        [JsonProperty("oldBankAccountId")]
        public long OldBankAccountId { get; set; }

        [JsonProperty("oldCardId")]
        public long OldCardId { get; set; }

        /// <summary>
        /// The property is camelCase bankAccountDetailView, but the wire key comes from the
        /// attribute.
        /// </summary>
        [JsonProperty("bankAccountDetailViewObject")]
        public BankAccountDetailViewObject bankAccountDetailView { get; set; }
    }

    public class BankAccountDetailViewObject
    {
        [JsonProperty("bankAccountNickName")]
        public string BankAccountNickName { get; set; }

        [JsonProperty("bankAccountHolderName")]
        public string BankAccountHolderName { get; set; }

        /// <summary>
        /// BankAccountType is written as "accountType".
        /// </summary>
        [JsonProperty("accountType")]
        public string BankAccountType { get; set; }

        [JsonProperty("routingNumber")]
        public string RoutingNumber { get; set; }

        [JsonProperty("bankAccountNumber")]
        public string BankAccountNumber { get; set; }

        [JsonProperty("customerOrAccount")]
        public string CustomerOrAccount { get; set; }

        /// <summary>
        /// CustomerOrAccountId goes out under the key "bankAccountid", with a lowercase "id".
        /// </summary>
        [JsonProperty("bankAccountid")]
        public long CustomerOrAccountId { get; set; }

        /// <summary>
        /// PaymentType is a long, not a string like the other fields here.
        /// </summary>
        [JsonProperty("paymentType")]
        public long PaymentType { get; set; }

    }
}

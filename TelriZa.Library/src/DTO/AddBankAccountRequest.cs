/*
 * Request body for adding a bank account. Newtonsoft.Json writes each property under the key in
 * its JsonProperty attribute, so the wire names, not the C# names, must match the server.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class AddBankAccountRequest
	{
		[JsonProperty("bankAccountNickName")]
		public string BankAccountNickName { get; set; }

		[JsonProperty("bankAccountHolderName")]
		public string BankAccountHolderName { get; set; }

		/// <summary>
		/// This property is serialized as accountType, so its C# name differs from the JSON key.
		/// </summary>
		[JsonProperty("accountType")]
		public string BankAccountType { get; set; }

		[JsonProperty("routingNumber")]
		public string BankRoutingNumber { get; set; }

		[JsonProperty("bankName")]
		public string BankName { get; set; }
		[JsonProperty("bankAccountNumber")]
		public string BankAccountNumber { get; set; }

		[JsonProperty("customerOrAccount")]
		public string CustomerOrAccount { get; set; }

		/// <summary>
		/// CustomerOrAccountId and PaymentType are longs, so an unset value is sent as 0, not null.
		/// </summary>
		[JsonProperty("customerOrAccountId")]
		public long CustomerOrAccountId { get; set; }
		[JsonProperty("paymentType")]
		public long PaymentType { get; set; }
	}
}

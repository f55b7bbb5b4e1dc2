/*
 * Bank account as read from JSON, with the same keys as AddBankAccountResponse but without the
 * APIResponse base fields.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class BankAccountDTO
	{
		/// <summary>
		/// The bankAccountid key keeps the lowercase i used in AddBankAccountResponse.
		/// </summary>
		[JsonProperty("bankAccountid")]
		public long BankAccountId { get; set; }

		[JsonProperty("bankAccountHolderName")]
		public string BankAccountHolderName { get; set; }

		[JsonProperty("bankAccountNickName")]
		public string BankAccountNickName { get; set; }

		[JsonProperty("accountType")]
		public string AccountType { get; set; }

		[JsonProperty("bankAccountNumber")]
		public string BankAccountNumber { get; set; }

		[JsonProperty("routingNumber")]
		public string RoutingNumber { get; set; }
	}
}

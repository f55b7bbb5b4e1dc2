/*
 * Request body naming the resident and the bank account to delete, both sent as JSON numbers.
 */
namespace TelriZa.Library.DTO
{
	public class DeleteBankAccountRequest
	{
		public DeleteBankAccountRequest()
		{
		}

		[Newtonsoft.Json.JsonProperty("residentId")]
		public long ResidentId { get; set; }

		[Newtonsoft.Json.JsonProperty("bankAccountId")]
		public long BankAccountId { get; set; }
	}
}

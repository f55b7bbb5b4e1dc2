/*
 * Request body with a user's name, phone numbers and email, each mapped to a camel-case JSON key;
 * UpdateUserRequest extends it with an id.
 */
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class AddUserRequest
	{

		[JsonProperty("firstName")]
		public string FirstName { get; set; }

		[JsonProperty("lastName")]
		public string LastName { get; set; }

		[JsonProperty("primaryPhoneNumber")]
		public string PrimaryPhoneNumber { get; set; }

		[JsonProperty("secondaryPhoneNumber")]
		public string SecondaryPhoneNumber { get; set; }

		[JsonProperty("emailId")]
		public string EmailId { get; set; }
	}
}

/*
 * User record read from JSON, with the same keys as AddUserRequest plus an id; AddUserResponse
 * carries it under residentData.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class UserDTO
	{
		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("lastName")]
		public string LastName { get; set; }

		[JsonProperty("firstName")]
		public string FirstName { get; set; }

		[JsonProperty("primaryPhoneNumber")]
		public string PrimaryPhoneNumber { get; set; }

		[JsonProperty("secondaryPhoneNumber")]
		public string SecondaryPhoneNumber { get; set; }

		[JsonProperty("emailId")]
		public string EmailId { get; set; }

	}
}

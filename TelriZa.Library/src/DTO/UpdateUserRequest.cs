/*
 * Adds the user id to AddUserRequest's fields; UserService also formats it into the update URL.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class UpdateUserRequest: AddUserRequest
	{
		[JsonProperty("id")]
		public long Id { get; set; }
	}
}

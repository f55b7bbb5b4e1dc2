/*
 * Add-user result: the APIResponse base fields plus the created user.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class AddUserResponse : APIResponse
	{
		/// <summary>
		/// Filled from the residentData key.
		/// </summary>
		[JsonProperty("residentData")]
		public UserDTO Data { get; set; }

	}
}

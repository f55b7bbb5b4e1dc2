/*
 * Card future-payment check result; IsFuturePayment stays false when the key is absent.
 */
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
	public class CheckFutureCardPaymentResponse : APIResponse
	{

		[JsonProperty("isFuturePayment")]
		public bool IsFuturePayment { get; set; }

	}
}

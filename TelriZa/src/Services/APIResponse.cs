/*
 * Wraps a library response in a typed result: status "true" or "success" means success, and code
 * 429 becomes a failure with a retry message.
 */
namespace TelriZa.Services
{
	public class APIResponse<T>
	{
		public APIResponse()
		{

		}

		public APIResponse(Library.Common.APIResponse response)
		{
			if (response != null)
			{
				Code = response.Code;
				Message = response.Message;
				IsSuccess = response.Status == "true" || response.Status == "success";

				if (response.Code == 429)
				{
					Message = "Your request cannot be processed currently due to repeated attempts. Please try again after some time.";
					IsSuccess = false;
				}
			}
		}

		public int Code { get; set; }
		public bool IsSuccess { get; set; }
		public string Message { get; set; }
		public T Data { get; set; }
	}
}

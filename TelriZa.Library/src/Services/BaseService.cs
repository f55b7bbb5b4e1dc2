using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using TelriZa.Library.Common;

namespace TelriZa.Library.Services
{
	/// <summary>
	/// Raw request that a service hands to SendRequest.
	/// </summary>
	public class BaseAPIRequest
	{
		public string RequestUri { get; set; }

		public HttpMethod HttpMethod { get; set; }

		public string PostData { get; set; }
	}

	/// <summary>
	/// Raw HTTP result: the body text and whether the status was a success.
	/// </summary>
	public class BaseAPIResponse
	{
		public string Content { get; set; }

		public bool IsSuccess { get; set; }
	}

	/// <summary>
	/// Base of the REST services: the client on the API address and the send with the bearer token.
	/// </summary>
	public class BaseService
	{
		protected HttpClient client;

		private readonly APISettings apiSettings;

		public BaseService(APISettings apiSettings)
		{
			this.apiSettings = apiSettings;
			string host = string.IsNullOrEmpty(apiSettings.PortNo) ? apiSettings.Host : $"{apiSettings.Host}:{apiSettings.PortNo}";
			client = new HttpClient
			{
				BaseAddress = new Uri(string.Format(LibConstants.BASE_ADDRESS, apiSettings.Scheme, host)),
				Timeout = TimeSpan.FromMilliseconds(LibConstants.API_TIME_OUT_IN_MILLISECONDS)
			};
		}

		protected async Task<BaseAPIResponse> SendRequest(BaseAPIRequest request, bool hasToken)
		{
			var message = new HttpRequestMessage(request.HttpMethod, request.RequestUri);
			if (request.PostData != null)
				message.Content = new StringContent(request.PostData, Encoding.UTF8, "application/json");

			if (hasToken)
			{
				string token = apiSettings.GetToken != null ? await apiSettings.GetToken() : apiSettings.BearerToken;
				message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
			}

			using (HttpResponseMessage response = await client.SendAsync(message))
			{
				return new BaseAPIResponse
				{
					Content = await response.Content.ReadAsStringAsync(),
					IsSuccess = response.IsSuccessStatusCode
				};
			}
		}
	}
}

using System;
using System.Net.Http;
using System.Threading.Tasks;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using NLog;
using Newtonsoft.Json;

namespace TelriZa.Library.Services
{
	public class PaymentGatewayService : BaseService, IPaymentGatewayService
	{
		private ILogger logger = LogManager.GetLogger("PaymentGatewayService");

		public PaymentGatewayService(APISettings apiSettings) : base(apiSettings)
		{
		}


		/// <summary>
		/// Method to get stripe publickeys
		/// </summary>
		/// <returns>GetPublicKeyResponse with the publickey</returns>
		public async Task<GetPublicKeyResponse> GetPublicKeyAsync()
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_PUBLICKEY}";

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Get
			  },
			  hasToken: true
			);

			// response 
			GetPublicKeyResponse responseDto = new GetPublicKeyResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetPublicKeyResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetPublicKeyResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Methode to get stripe client secret
		/// </summary>
		/// <returns>GetClientSecretResponse with client secret</returns>
		public async Task<GetClientSecretResponse> GetClientSecretAsync()
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_CLIENT_SECRET}";

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post
			  },
			  hasToken: true
			);

			// response 
			GetClientSecretResponse responseDto = new GetClientSecretResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetClientSecretResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetClientSecretResponse json");
			}

			// return the response;
			return responseDto;
		}


		/// <summary>
		/// Method to get card by cardId and resident id
		/// </summary>
		/// <returns>GetCardResponse containing card details</returns>
		public async Task<GetCardResponse> GetCardAsync(long residentId, long cardid)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_CARD}";
			requestUrl = string.Format(requestUrl, residentId, cardid);


			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Get
			  },
			  hasToken: true
			);

			// response 
			GetCardResponse responseDto = new GetCardResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetCardResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetCardResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to get card by cardId and resident id
		/// </summary>
		/// <returns>GetCardResponse containing card details</returns>
		public async Task<GetCardResponse> GetCardDetailsAsync(long cardid, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_CARD}";
			requestUrl = string.Format(requestUrl, residentId, cardid);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Get
			  },
			  hasToken: true
			);

			// response 
			GetCardResponse responseDto = new GetCardResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetCardResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetCardResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to get card list by user
		/// </summary>
		/// <returns>GetCardListResponse containing card details</returns>
		public async Task<GetCardListResponse> GetCardsAsync(long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_CARDS}";
			requestUrl = string.Format(requestUrl, residentId);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Get
			  },
			  hasToken: true
			);

			// response 
			GetCardListResponse responseDto = new GetCardListResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetCardListResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetCardListResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to Check for Futurepayment Async
		/// </summary>
		/// <returns>CheckFutureCardPaymentResponse true or false</returns>
		public async Task<CheckFutureCardPaymentResponse> CheckFutureCardPaymentAsync(long cardid, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.CHECK_FUTURE_CARD_PAYMENT}";
			requestUrl = string.Format(requestUrl, residentId, cardid);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Get
			  },
			  hasToken: true
			);

			// response 
			CheckFutureCardPaymentResponse responseDto = new CheckFutureCardPaymentResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<CheckFutureCardPaymentResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize CheckFutureCardPaymentResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to Delete the Card Account.
		/// </summary>
		/// <returns>APIResponse indicating success or failure</returns>		
		public async Task<APIResponse> DeleteCardAccountAsync(long cardid, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.REMOVE_CARD}";
			requestUrl = string.Format(requestUrl, residentId, cardid);


			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
				new BaseAPIRequest
				{
					RequestUri = requestUrl,
					HttpMethod = System.Net.Http.HttpMethod.Delete
				},
				hasToken: true
			);

			APIResponse responseDto = new APIResponse();

			try
			{
				if (response.IsSuccess)
				{
					responseDto.Status = "success";
				}
				else
				{
					responseDto = JsonConvert.DeserializeObject<APIResponse>(response.Content);
				}
			}
			catch (Exception e)
			{
				logger.Error(e, "DeleteBankAccountAsync: Failed to deserialize APIResponse json");
			}

			// return the response;
			return responseDto;
		}

	}
}

using System;
using System.Threading.Tasks;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using NLog;
using Newtonsoft.Json;

namespace TelriZa.Library.Services
{
	public class BankAccountService : BaseService, IBankAccountService
	{
		private ILogger logger = LogManager.GetLogger("BankAccountService");

		public BankAccountService(APISettings apiSettings) : base(apiSettings)
		{
		}

		/// <summary>
		/// Method to get a bank account by resident id and account id
		/// </summary>
		public async Task<GetBankAccountResponse> GetBankAccountAsync(long residentId, long bankAccountid)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_BANK_ACCOUNT}";
			requestUrl = string.Format(requestUrl, residentId, bankAccountid);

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
			GetBankAccountResponse responseDto = new GetBankAccountResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetBankAccountResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetBankAccountResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to add a bank account for the resident
		/// </summary>
		public async Task<AddBankAccountResponse> AddBankAccountAsync(AddBankAccountRequest addBankAccountRequest, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.ADD_BANK_ACCOUNT}";
			requestUrl = string.Format(requestUrl, residentId);

			// serizalize the post data
			string dataJson = JsonConvert.SerializeObject(addBankAccountRequest);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: true
			);

			// response 
			AddBankAccountResponse responseDto = new AddBankAccountResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<AddBankAccountResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize AddBankAccountResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to get the bank account list of the resident
		/// </summary>
		public async Task<GetBankAccountListResponse> GetBankAccountsAsync(long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_BANK_ACCOUNTS}";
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
			GetBankAccountListResponse responseDto = new GetBankAccountListResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetBankAccountListResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetBankAccountListResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to Delete the Bank Account.
		/// </summary>
		public async Task<APIResponse> DeleteBankAccountAsync(DeleteBankAccountRequest deleteBankAccountRequest)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.DELETE_BANK_ACCOUNT}";
			requestUrl = string.Format(requestUrl, deleteBankAccountRequest.ResidentId, deleteBankAccountRequest.BankAccountId);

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

		/// <summary>
		/// Method to Check for Futurepayment on the bank account
		/// </summary>
		public async Task<CheckFuturePaymentResponse> CheckFuturePaymentAsync(long id, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.CHECK_FUTURE_PAYMENT}";
			requestUrl = string.Format(requestUrl, residentId, id);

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
			CheckFuturePaymentResponse responseDto = new CheckFuturePaymentResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<CheckFuturePaymentResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize CheckFuturePaymentResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to replace a payment method with a new bank account
		/// </summary>
		public async Task<BaseAPIResponse> ReplaceNewPaymentAsync(ReplaceNewPaymentRequest replaceNewPaymentRequest, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.REPLACE_NEW_PAYMENT}";
			requestUrl = string.Format(requestUrl, residentId);

			// serizalize the post data
			string dataJson = JsonConvert.SerializeObject(replaceNewPaymentRequest);

			// call the API asyncronously.
			return await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: true
			);
		}

		/// <summary>
		/// Method to replace a payment method with an existing one
		/// </summary>
		public async Task<BaseAPIResponse> ReplacePaymentAsync(ReplacePaymentRequest replacePaymentRequest, long residentId)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.REPLACE_PAYMENT}";
			requestUrl = string.Format(requestUrl, residentId);

			// serizalize the post data
			string dataJson = JsonConvert.SerializeObject(replacePaymentRequest);

			// call the API asyncronously.
			return await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: true
			);
		}
	}
}

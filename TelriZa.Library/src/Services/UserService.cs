using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using NLog;
using Newtonsoft.Json;

namespace TelriZa.Library.Services
{
	public class UserService : BaseService, IUserService
	{
		private ILogger logger = LogManager.GetLogger("UserService");

		public UserService(APISettings apiSettings) : base(apiSettings)
		{
		}


		/// <summary>
		/// Method to Get Dashboard For Resident
		/// </summary>
		/// <returns>GetDashboardForResidentResponse contining contract and plans details</returns>
		public async Task<GetDashboardForResidentResponse> GetDashboardForResidentAsync(long residentId)
		{
			// create the Get request			
			string requestUrl = string.Format($"{client.BaseAddress.ToString()}{LibConstants.DASHBOARD_FOR_RESIDENT}", residentId);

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

			// create a DTO from the json string
			GetDashboardForResidentResponse responseDto = new GetDashboardForResidentResponse();
			try
			{
				responseDto = JsonConvert.DeserializeObject<GetDashboardForResidentResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetDashboardForResidentResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to Validate the Account.
		/// </summary>
		/// <returns>GetAccountValidationResponse indicating success or failure</returns>		
		public async Task<GetAccountValidationResponse> ValidateAccountEmailAsync(string email)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.VALIDATE_ACCOUNT_EMAIL}";

			// serizalize the post data
			var dataObj = new
			{
				email = email
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: false
			);

			// response 
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize validation  response json");
			}

			// return the response;
			return responseDto;

		}//End

		/// <summary>
		/// Method to Validate the Account.
		/// </summary>
		/// <returns>GetAccountValidationResponse indicating success or failure</returns>		
		public async Task<GetAccountValidationResponse> ValidateAccountPasswordAsync(string password)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.VALIDATE_ACCOUNT_PASSWORD}";

			// serizalize the post data
			var dataObj = new
			{
				password = password
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: false
			);

			// response 
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize validation  response json");
			}

			// return the response;
			return responseDto;

		}//End

		// Validate user - To check duplicate user before sending email verification code.
		public async Task<GetAccountValidationResponse> ValidateUserAccount(string email, string password)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.SEND_EMAIL}";

			// serizalize the post data
			var dataObj = new
			{
				email = email,
				password = password,
				appSource = "customer"
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: false
			);

			// response 
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to send email");
			}

			// return the response;
			return responseDto;

		}//End

		// Authenticate user - To check user credentials
		public async Task<GetAccountValidationResponse> AuthenticateUser(string email, string password)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.AUTHENTICATE_USER}";

			// serizalize the post data
			var dataObj = new
			{
				email = email,
				password = password
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: false
			);

			// response 
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to Authenticate User");
			}

			// return the response;
			return responseDto;

		}//End


		public async Task<GetAccountValidationResponse> DeleteAccount(string password)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.DELETE_ACCOUNT}";

			// serizalize the post data
			var dataObj = new
			{
				password = password
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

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
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to Authenticate User");
			}

			// return the response;
			return responseDto;

		}//End


		// Verify the code that we sent through email.
		public async Task<GetAccountValidationResponse> VerifyCodeAsync(string email, string pin)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.VERIFY_TOKEN}";

			// serizalize the post data
			var dataObj = new
			{
				email = email,
				pin = pin
			};
			string dataJson = JsonConvert.SerializeObject(dataObj);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = dataJson
			  },
			  hasToken: false
			);

			// response 
			GetAccountValidationResponse responseDto = new GetAccountValidationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetAccountValidationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to Verify Code Async");
			}

			// return the response;
			return responseDto;

		}//End

		/// <summary>
		/// Method to add a resident user
		/// </summary>
		/// <param name="userProfileDTO">Required details includes firstName,lastName,primaryPhoneNumber,secondaryPhoneNumber,emailId</param>
		/// <returns></returns>
		public async Task<AddUserResponse> AddUserAsync(AddUserRequest userProfileDTO)
		{
			// create the request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.ADD_CUSTOMER}";
			string requestJson = JsonConvert.SerializeObject(userProfileDTO, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings());

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = requestJson
			  },
			  hasToken: true
			);

			// response 
			AddUserResponse addResponse = new AddUserResponse();
			try
			{
				addResponse = JsonConvert.DeserializeObject<AddUserResponse>(response.Content);
			}
			catch (Exception exception)
			{
				logger.Error(exception, "Failed to deserialize AddUserResponse json");
			}
			// return the response;
			return addResponse;
		}

		/// Method to edit user profile 
		/// <param name="userProfileDTO">Required details includes firstName,lastName,primaryPhoneNumber,secondaryPhoneNumber,emailId</param>
		/// <returns></returns>
		public async Task<APIResponse> UpdateUserAsync(UpdateUserRequest userProfileDTO)
		{
			// create the request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.UPDATE_CUSTOMER}";
			requestUrl = String.Format(requestUrl, userProfileDTO.Id);
			string requestJson = JsonConvert.SerializeObject(userProfileDTO);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Put,
				  PostData = requestJson
			  },
			  hasToken: true
			);

			// response 
			APIResponse updateResponse = new APIResponse();
			try
			{
				updateResponse = JsonConvert.DeserializeObject<APIResponse>(response.Content);
			}
			catch (Exception exception)
			{
				logger.Error(exception, "Failed to deserialize APIResponse json");
			}
			// return the response;
			return updateResponse;
		}

		/// <summary>
		/// Method to Fetch the user Detail.
		/// </summary>
		/// <returns>GetResidentProfileResponse indicating success or failure</returns>		
		public async Task<GetResidentProfileResponse> GetUserAsync()
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_CUSTOMER}";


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
			GetResidentProfileResponse responseDto = new GetResidentProfileResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetResidentProfileResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetResidentProfileResponse json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to Retrieve User Notification Preferences
		/// </summary>
		/// <returns>GetNotifPreferenceResponse containing user preferences</returns>
		public async Task<GetNotifPreferenceResponse> GetNotifPreferencesAsync()
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_NOTIF_PREFERENCES}";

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
			GetNotifPreferenceResponse responseDto = new GetNotifPreferenceResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetNotifPreferenceResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetNotifPreferenceResponse json");
			}

			// return the response;
			return responseDto;
		}


		/// <summary>
		/// Method to to save the user notification preferences
		/// </summary>
		/// <returns>APIResponse indicating success or failure</returns>
		public async Task<APIResponse> UpdateNotifPreferencesAsync(long residentId, NotificationPreferencesDTO dto)
		{
			// create request
			string requestUrl = $"{ client.BaseAddress.ToString()}{LibConstants.UPDATE_NOTIF_PREFERENCES}";
			requestUrl = String.Format(requestUrl, residentId);

			string requestJson = JsonConvert.SerializeObject(dto);

			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Post,
				  PostData = requestJson
			  },
			  hasToken: true
			);

			// response 
			APIResponse updateResponse = new APIResponse();

			try
			{
				updateResponse = JsonConvert.DeserializeObject<APIResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize APIResponse json");
			}

			// return the response;
			return updateResponse;
		}

		/// <summary>
		/// Method to get the App update details from server.
		/// </summary>
		/// <returns>AppUpdateDetailsDto containing the app update details</returns>
		public async Task<AppUpdateDetailsDto> GetAppUpdateDetailsAsync(GetAppUpdateDetailsRequest request)
		{

			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_APP_UPDATE_DETAILS}";
			string dataJson = JsonConvert.SerializeObject(request);
			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  PostData = dataJson,
				  HttpMethod = System.Net.Http.HttpMethod.Post
			  },
			  hasToken: true
			);

			// response 
			AppUpdateDetailsDto responseDto = new AppUpdateDetailsDto();

			try
			{
				responseDto = JsonConvert.DeserializeObject<AppUpdateDetailsDto>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetAppUpdateDetailsAsync json");
			}

			// return the response;
			return responseDto;

		}

		/// <summary>
		/// Method to get in app notification 
		/// </summary>
		/// <returns>GetInAppNotificationResponse containing Notification and url</returns>
		public async Task<GetInAppNotificationResponse> GetInAppNotificationAsync()
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.GET_IN_APP_NOTIFICATION}";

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
			GetInAppNotificationResponse responseDto = new GetInAppNotificationResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetInAppNotificationResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetInAppNotificationAsync json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to soft delete individual inapp notification
		/// </summary>
		/// <returns>APIResponse indicating success or failure</returns>
		public async Task<APIResponse> DeleteInAppNotification(DeleteInAppNotification deleteInAppNotification, long residentId)
		{

			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}{LibConstants.DELETE_IN_APP_NOTIFICATION}";
			requestUrl = string.Format(requestUrl, residentId, deleteInAppNotification.NotificationLogId);

			string requestJson = JsonConvert.SerializeObject(deleteInAppNotification);
			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
			  new BaseAPIRequest
			  {
				  RequestUri = requestUrl,
				  HttpMethod = System.Net.Http.HttpMethod.Delete,
				  PostData = requestJson
			  },
			  hasToken: true
			);

			// response 
			APIResponse responseDto = new APIResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<APIResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize DeleteInAppNotification json");
			}

			// return the response;
			return responseDto;
		}

		/// <summary>
		/// Method to get the calendar preview dates of a lease or payment
		/// </summary>
		/// <returns>GetCalendarPreviewResponse containing the preview dates</returns>
		public async Task<GetCalendarPreviewResponse> GetCalendarLeasePreviewDetailsAsync(GetCalendarPreviewRequest calendarPreviewRequest)
		{
			// create request
			string requestUrl = $"{client.BaseAddress.ToString()}";

			// use the payment when a payment id and a plan are given
			if (calendarPreviewRequest.CustomerPaymentId != 0 && calendarPreviewRequest.Plan != null)
			{
				requestUrl = string.Format(requestUrl + LibConstants.GET_CALENDAR_PAYMENT_PREVIEW, calendarPreviewRequest.ResidentId, calendarPreviewRequest.CustomerPaymentId);
			}
			// else use the lease contract
			else
			{
				requestUrl = string.Format(requestUrl + LibConstants.GET_CALENDAR_LEASE_PREVIEW, calendarPreviewRequest.ResidentId, calendarPreviewRequest.ContractId);
			}

			string requestJson = JsonConvert.SerializeObject(calendarPreviewRequest);
			// call the API asyncronously.
			BaseAPIResponse response = await SendRequest
			(
				new BaseAPIRequest { RequestUri = requestUrl, PostData = requestJson, HttpMethod = System.Net.Http.HttpMethod.Post },
				hasToken: true
			);

			// response
			GetCalendarPreviewResponse responseDto = new GetCalendarPreviewResponse();

			try
			{
				responseDto = JsonConvert.DeserializeObject<GetCalendarPreviewResponse>(response.Content);
			}
			catch (Exception e)
			{
				logger.Error(e, "Failed to deserialize GetCalendarPreviewDetailsAsync json");
			}

			// return the response;
			return responseDto;
		}

	}
}

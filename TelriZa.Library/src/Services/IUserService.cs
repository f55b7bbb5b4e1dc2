using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using System.Threading.Tasks;

namespace TelriZa.Library.Services
{
    /***** start User Services *****/
    public interface IUserService
    {
        /// <summary>
        /// method to get the user profile by id
        /// </summary>
        /// <returns>
        /// - userProfile details
        /// </returns>
        Task<GetResidentProfileResponse> GetUserAsync();

        /// <summary>
        /// method to add the user profile
        /// </summary>
        /// <returns>
        /// - userProfile details
        /// </returns>
        Task<AddUserResponse> AddUserAsync(AddUserRequest userProfileDTO);

        /// <summary>
        /// method to update the user profile
        /// </summary>
        /// <returns>
        /// - user details
        /// </returns>
        Task<APIResponse> UpdateUserAsync(UpdateUserRequest userProfileDTO);

        /// <summary>
        /// method definition to get the validation when creating account, verification let's get started
        /// </summary>
        Task<GetAccountValidationResponse> ValidateAccountEmailAsync(string email);

        /// <summary>
        /// method definintion to get the validation
        /// </summary>
        Task<GetAccountValidationResponse> VerifyCodeAsync(string email, string pin);

        /// <summary>
        /// method definition to validate the password
        /// </summary>
        Task<GetAccountValidationResponse> ValidateAccountPasswordAsync(string password);

        /// <summary>
        /// method to validate the user account
        /// </summary>
        Task<GetAccountValidationResponse> ValidateUserAccount(string email, string password);

        /// <summary>
        /// method to authicate the user account
        /// </summary>
        Task<GetAccountValidationResponse> AuthenticateUser(string email, string password);

        /// <summary>
        /// method to delete the user account
        /// </summary>
        Task<GetAccountValidationResponse> DeleteAccount(string password);

        /// <summary>
        /// method definition to get all notification preference
        /// </summary>
        Task<GetNotifPreferenceResponse> GetNotifPreferencesAsync();

        /// <summary>
        /// method to update the notification preference of the user
        /// </summary>
        Task<APIResponse> UpdateNotifPreferencesAsync(long residentId, NotificationPreferencesDTO dto);

        /// <summary>
        /// get app update details definition
        /// </summary>
        Task<AppUpdateDetailsDto> GetAppUpdateDetailsAsync(GetAppUpdateDetailsRequest request);

        /// <summary>
        /// method to get the dashboard details for login using email
        /// </summary>
        Task<GetDashboardForResidentResponse> GetDashboardForResidentAsync(long residentId);

        /// <summary>
        /// method to get the in app notifications
        /// </summary>
        Task<GetInAppNotificationResponse> GetInAppNotificationAsync();

        /// <summary>
        /// method to delete the in app notification
        /// </summary>
        /// <param name="deleteInAppNotification"> notification id list</param>
        /// <param name="residentId">resident id</param>
        /// <returns> success/failure</returns>
        Task<APIResponse> DeleteInAppNotification(DeleteInAppNotification deleteInAppNotification,long residentId);

        /// <summary>
        /// method to get the calendar preview data
        /// </summary>
        /// <param name="calendarPreviewRequest">
        /// calender preview request payload
        /// </param>
        Task<GetCalendarPreviewResponse> GetCalendarLeasePreviewDetailsAsync(GetCalendarPreviewRequest calendarPreviewRequest);
    }
    /***** end User Services *****/
}

/*
 * Declares asynchronous user operations: adding and fetching users, account validation by email
 * and password, email and pin checks, profile updates, notifications and their preferences, a
 * resident dashboard, app-update details and a calendar lease preview. Most results come wrapped
 * in an APIResponse, and several calls are keyed by a resident or user id.
 */
using TelriZa.Library.DTO;
using TelriZa.Models;
using System.Threading.Tasks;

namespace TelriZa.Services
{
  public interface IUIUserService
  {
    Task<APIResponse<UserDTO>> AddUserAsync(User user);
    Task<APIResponse<User>> GetUserAsync();
    Task<APIResponse<User>> GetUserStoreAsync();
    Task<APIResponse<ResidentDashboardDTO>> GetDashboardForResidentAsync(long residentId);
    Task<APIResponse<string>> ValidateUserAccount(string email, string password);
    Task<APIResponse<string>> ValidateEmailAsync(string email);
    Task<APIResponse<string>> VerifyCodeAsync(string email, string pin);
    Task<APIResponse<string>> ValidatePasswordAsync(string password);
    Task<APIResponse<bool>> UpdateUserAsync(User user);
    Task<APIResponse<Notification[]>> GetUserNotificationsAsync(long userId);
    Task<APIResponse<bool>> RemoveUserNotificationsAsync(long[] notifications);
    Task<APIResponse<NotifPreferences>> GetNotifPreferencesAsync();
    Task<APIResponse<bool>> UpdateNotifPreferencesAsync(long residentId, NotifPreferences notifPreferences);

    /// <summary>
    /// Unlike every other member here, this returns the DTO directly, with no APIResponse wrapper.
    /// </summary>
    Task<AppUpdateDetailsDto> GetAppUpdateDetailsAsync(GetAppUpdateDetailsRequest request);

    Task<APIResponse<CalendarPreviewDTO>> GetCalendarLeasePreviewDetailsAsync(GetCalendarPreviewRequest
      calendarPreviewRequest);

  }
}

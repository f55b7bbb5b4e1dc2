/*
 * Adapts IUserService calls for the UI. Each public method awaits the service, wraps the reply in
 * an APIResponse and maps DTOs to UI models such as User and Notification. Some methods also cache
 * the outcome in ILocalStorageService under keys such as "userData", "residentDashboard",
 * "isNewDay" and "defaultLease". Every method catches any exception inside its body, logs it and
 * returns whatever result it held at that point, so callers learn of failures from the result
 * rather than from a throw. Mediator.Instance.User is shared state: AddUserAsync sets it and
 * RemoveUserNotificationsAsync reads its Id, so a user must be in place there before notifications
 * are deleted.
 */
using NLog;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using TelriZa.Models;
using dto = TelriZa.Library.DTO;
using library = TelriZa.Library;
using TelriZa.Library.Services;
using TelriZa.Common;
using TelriZa.Library.Common;
using TelriZa.Views.Common;
using Newtonsoft.Json;

namespace TelriZa.Services
{
    public class UIUserService : IUIUserService
    {
        /// <summary>
        /// Every network-bound method delegates to this service; GetUserStoreAsync is the only
        /// method that does not use it.
        /// </summary>
        IUserService userService;
        /// <summary>
        /// Serves as a cache written after successful calls, and as a source of values in
        /// AddUserAsync and GetUserStoreAsync.
        /// </summary>
        ILocalStorageService LocalStore;
        private ILogger logger = LogManager.GetLogger("UIUserService");

        /// <summary>
        /// Neither dependency is checked for null. A missing one shows up as an exception, which is
        /// caught and logged inside the first method that uses it.
        /// </summary>
        public UIUserService(IUserService userService,ILocalStorageService localStore)
        {
            this.userService = userService;
            LocalStore = localStore;
        }

        /// <summary>
        /// Data and IsSuccess are set only when a ResponseToken comes back. The message comes from
        /// Message, falling back to Errordescription.
        /// </summary>
        public async Task<APIResponse<string>> VerifyCodeAsync(string email, string pin)
        {
            APIResponse<string> result = new APIResponse<string>();
            try
            {
                var verificationCode = await userService.VerifyCodeAsync(email, pin);
                result = new APIResponse<string>(verificationCode);
                // With a null token, IsSuccess stays as it was after wrapping the reply: this
                // method can force it to true but never to false.
                if (verificationCode.ResponseToken != null)
                {
                    result.Data = verificationCode.ResponseToken;
                    result.IsSuccess = true;
                }
                if (verificationCode.Message != null || verificationCode.Errordescription != null)
                {
                    result.Message = verificationCode.Message ?? verificationCode.Errordescription;
                    // Only Message is checked for this server text, so the same text arriving in
                    // Errordescription is shown as sent.
                    if (verificationCode.Message != null && verificationCode.Message.Contains("Another object with the same value for property proxyAddresses already exists."))
                    {
                        result.Message = "A user with the same Email Id exist.";
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Can't authenticate");
            }
            return result;
        }

        /// <summary>
        /// The reply is wrapped with no extra mapping. If an exception occurs, the caller gets the
        /// empty default result.
        /// </summary>
        public async Task<APIResponse<string>> ValidateUserAccount(string email, string password)
        {
            APIResponse<string> result = new APIResponse<string>();
            try
            {
                var response = await userService.ValidateUserAccount(email, password);
                result = new APIResponse<string>(response);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "New account Email sending Failed");
            }
            return result;
        }

        /// <summary>
        /// Code is copied onto the result explicitly. On success Data is the email the service
        /// echoes back; otherwise Message carries Errordescription for display.
        /// </summary>
        public async Task<APIResponse<string>> ValidateEmailAsync(string email)
        {
            APIResponse<string> result = new APIResponse<string>();
            try
            {
                var response = await userService.ValidateAccountEmailAsync(email);
                result = new APIResponse<string>(response);
                result.Code = response.Code;
                if (result.IsSuccess)
                {
                    result.Data = response.Email;
                }
                else
                {
                    result.Message = response.Errordescription;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Email validation Failed");
            }
            return result;
        }

        /// <summary>
        /// Follows the same pattern as ValidateEmailAsync, with the echoed Password as Data on
        /// success.
        /// </summary>
        public async Task<APIResponse<string>> ValidatePasswordAsync(string password)
        {
            APIResponse<string> result = new APIResponse<string>();
            try
            {
                var response = await userService.ValidateAccountPasswordAsync(password);
                result = new APIResponse<string>(response);
                result.Code = response.Code;
                if (result.IsSuccess)
                {
                    result.Data = response.Password;
                }
                else
                {
                    result.Message = response.Errordescription;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Password validation Failed");
            }
            return result;
        }

        /// <summary>
        /// Reads only the locally cached user and makes no network call. IsSuccess just reports
        /// whether a cached user was found, so an empty store yields IsSuccess false.
        /// </summary>
        public async Task<APIResponse<User>> GetUserStoreAsync()
        {
            APIResponse<User> result = new APIResponse<User>();
            try
            {
                result.Data = await LocalStore.GetStoreUserData();
                result.IsSuccess = (result.Data != null);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Get User store Failed, ERROR:{0}");
            }
            return result;
        }

        /// <summary>
        /// Copies the five lease lists into a new dashboard DTO, then caches the whole APIResponse
        /// wrapper rather than just the DTO. A reader of "residentDashboard" must therefore
        /// deserialize it as an APIResponse of ResidentDashboardDTO.
        /// </summary>
        public async Task<APIResponse<dto.ResidentDashboardDTO>> GetDashboardForResidentAsync(long residentId)
        {
            APIResponse<dto.ResidentDashboardDTO> result = new APIResponse<dto.ResidentDashboardDTO>();
            try
            {
                var response = await userService.GetDashboardForResidentAsync(residentId);
                result = new APIResponse<dto.ResidentDashboardDTO>(response);

                // If caching throws after Data is set, the exception is logged and the caller
                // still receives the filled result.
                if (response.IsSuccess && response.Dashboard != null)
                {
                    result.Data = new dto.ResidentDashboardDTO()
                    {
                        CurrentLeases = response.Dashboard.CurrentLeases,
                        FailedLeases = response.Dashboard.FailedLeases,
                        PastLeases = response.Dashboard.PastLeases,
                        PausedLeases = response.Dashboard.PausedLeases,
                        PendingLeases = response.Dashboard.PendingLeases
                    };
                    await LocalStore.SetStoreItem("residentDashboard", JsonConvert.SerializeObject(result));
                    // The value is the current UTC time plus one day, written with
                    // DateTime.ToString(). That format follows the current culture, so a reader
                    // must parse it under the same culture.
                    await LocalStore.SetStoreItem("isNewDay", DateTime.UtcNow.AddDays(1).ToString());

                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetLeaseHistoryAsync Failed");
            }
            return result;
        }
        /// <summary>
        /// Builds the request from the UI model, sends it, and then chooses what to cache based on
        /// the reply's status code.
        /// </summary>
        public async Task<APIResponse<dto.UserDTO>> AddUserAsync(User user)
        {
            APIResponse<dto.UserDTO> result = new APIResponse<dto.UserDTO>();
            try
            {
                dto.AddUserRequest request = new dto.AddUserRequest();
                
                request.FirstName = user.FirstName;
                request.LastName = user.LastName;
                // The primary number always gets "+1" in front, so an empty or null number is sent
                // as "+1". The secondary number is prefixed only when it has non-blank text;
                // otherwise it is sent as an empty string.
                request.PrimaryPhoneNumber = "+1" + user.PrimaryPhoneNumber;
                request.SecondaryPhoneNumber = user.SecondaryPhoneNumber;
                // A null email falls back to the stored "UserEmail" item. Otherwise every "+" is
                // removed and outer whitespace trimmed, so " a+b " becomes "ab".
                request.EmailId = user.EmailId == null ? await LocalStore.GetStoreItem("UserEmail") : user.EmailId.Replace("+", "").Trim();
                if (!string.IsNullOrWhiteSpace(user.SecondaryPhoneNumber))
                {
                    request.SecondaryPhoneNumber = "+1" + user.SecondaryPhoneNumber;
                }
                else
                {
                    request.SecondaryPhoneNumber = "";
                }

                var response = await userService.AddUserAsync(request);
                result = new APIResponse<dto.UserDTO>(response);

                // On success the server's copy becomes the shared Mediator user and is cached. On
                // 409 the caller's model is cached exactly as passed, without the "+1" prefixes or
                // the email cleanup applied to the request. On 500 the message is replaced with a
                // generic retry text. Any other code returns the wrapped reply as it is.
                if (response.IsSuccess)
                {
                    Mediator.Instance.User = response.Data.GetUserData();
                    await LocalStore.SetStoreItem("userData", JsonConvert.SerializeObject(Mediator.Instance.User));
                }
                else if(response.Code == 409)// user already there
                {
                    await LocalStore.SetStoreItem("userData", JsonConvert.SerializeObject(user));
                }
                else if (response.Code == 500)
                {
                    result.Message = "We encountered a problem processing your request. Please try again.";
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "AddUserAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// On success the mapped user is cached under "userData". A null DefaultLease leaves any
        /// lease cached earlier under "defaultLease" in place.
        /// </summary>
        public async Task<APIResponse<User>> GetUserAsync()
        {
            APIResponse<User> result = new APIResponse<User>();
            try
            {
                var response = await userService.GetUserAsync();

                result = new APIResponse<User>(response);

                if (response.IsSuccess)
                {
                    var userDto = response.ResidentData;
                    // userDto.Id is read without the null guard the other fields use and is parsed
                    // with long.Parse. A missing ResidentData or a non-numeric Id therefore
                    // throws, and the caller gets the wrapped reply with no Data and nothing
                    // cached.
                    User user = new User()
                    {
                        FirstName = userDto?.FirstName,
                        LastName = userDto?.LastName,
                        EmailId = userDto?.EmailId,
                        PrimaryPhoneNumber = Utility.GetPhoneNumberWithoutCode(userDto?.PrimaryPhoneNumber),
                        Id = long.Parse(userDto.Id)

                    };

                    // An empty secondary number leaves the property at its default instead of
                    // being converted.
                    if (!string.IsNullOrEmpty(userDto?.SecondaryPhoneNumber))
                    {
                        user.SecondaryPhoneNumber = Utility.GetPhoneNumberWithoutCode(userDto?.SecondaryPhoneNumber);
                    }
                    result.Data = user;
                    await LocalStore.SetStoreItem("userData", JsonConvert.SerializeObject(result.Data));
                    if (userDto.DefaultLease != null)
                    {
                        await LocalStore.SetStoreItem("defaultLease", JsonConvert.SerializeObject(userDto.DefaultLease));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetUserAsync Failed, ERROR:{0}");
            }
            return result;
        }
        /// <summary>
        /// Uses the same phone handling as AddUserAsync, but passes EmailId unchanged, without
        /// removing "+" or trimming.
        /// </summary>
        public async Task<APIResponse<bool>> UpdateUserAsync(User user)
        {
            APIResponse<bool> result = new APIResponse<bool>();
            try
            {
                dto.UpdateUserRequest updateUserRequest = new dto.UpdateUserRequest();

                updateUserRequest.Id = user.Id;
                updateUserRequest.FirstName = user.FirstName;
                updateUserRequest.LastName = user.LastName;
                updateUserRequest.SecondaryPhoneNumber = user.SecondaryPhoneNumber;
                updateUserRequest.PrimaryPhoneNumber = "+1" + user.PrimaryPhoneNumber;
                updateUserRequest.EmailId = user.EmailId;
                if (!string.IsNullOrWhiteSpace(user.SecondaryPhoneNumber))
                {
                    updateUserRequest.SecondaryPhoneNumber = "+1" + user.SecondaryPhoneNumber;
                }
                else
                {
                    updateUserRequest.SecondaryPhoneNumber = "";
                }
                var response = await userService.UpdateUserAsync(updateUserRequest);
                result = new APIResponse<bool>(response);

                // The user as saved is cached under "userData", with the numbers unprefixed as the
                // other writers keep them.
                if (result.IsSuccess)
                {
                    await LocalStore.SetStoreItem("userData", JsonConvert.SerializeObject(user));
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "UpdateUserAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// The status comes from the icon name: "hourglass" gives Paused, "exclamationpoint"
        /// FirstTimeLate, "exclamationpointfilled" Late, "pendingconfirmation" PendingConfirmation
        /// and "timer" Failed. Any other value, null included, gives Welcome. When the service
        /// reports failure, nothing from its reply is copied and the empty default result is
        /// returned.
        /// </summary>
        public async Task<APIResponse<Notification[]>> GetUserNotificationsAsync(long userId)
        {
            APIResponse<Notification[]> result = new APIResponse<Notification[]>();
            try
            {
                List<Notification> notifications = new List<Notification>();
                dto.GetInAppNotificationResponse inAppResponse = await userService.GetInAppNotificationAsync();

                if (inAppResponse.IsSuccess)
                {
                    result = new APIResponse<Notification[]>(inAppResponse);

                    foreach (dto.InAppNotificationResponse inAppNotification in inAppResponse.Data)
                    {
                        Notification inApp = null;

                        NotificationStatus? status = inAppNotification.NotificationIcon == "hourglass" ? NotificationStatus.Paused : inAppNotification.NotificationIcon == "exclamationpoint" ? NotificationStatus.FirstTimeLate :
                                inAppNotification.NotificationIcon == "exclamationpointfilled" ? NotificationStatus.Late : inAppNotification.NotificationIcon == "pendingconfirmation" ? NotificationStatus.PendingConfirmation :
                                inAppNotification.NotificationIcon == "timer" ? NotificationStatus.Failed : NotificationStatus.Welcome;

                        // ReceivedDateTime keeps only the first ten characters of
                        // DeliveryDateTime, the date part of a value like "yyyy-MM-ddTHH:mm:ss",
                        // and converts them using the current culture. A shorter string throws,
                        // which abandons the whole list and returns the result without Data.
                        inApp = new Notification()
                        {
                            Id = inAppNotification.NotificationLogId,
                            Title = inAppNotification.NotificationTitle,
                            Description = inAppNotification.NotificationContent,
                            Details = inAppNotification.NotificationShortDesc,
                            ReceivedDateTime = Convert.ToDateTime(inAppNotification.DeliveryDateTime.Substring(0, 10)),
                            NotificationStatus = (status == null ? NotificationStatus.Welcome : (NotificationStatus)status),
                            Timeline = inAppNotification.DateStringFormat
                        };

                        notifications.Add(inApp);
                    }
                    result.Data = notifications.ToArray();
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetUserNotificationsAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Deletes the ids one call at a time, in order, and replaces the result on each pass, so
        /// the caller sees only the last call's outcome. For ids 5 and 9, where 5 succeeds and 9
        /// fails, the result is the failed reply for 9. An empty array makes no call and returns
        /// the default result. An exception stops the loop, with the earlier deletions already
        /// done.
        /// </summary>
        public async Task<APIResponse<bool>> RemoveUserNotificationsAsync(long[] notifications)
        {
            APIResponse<bool> result = new APIResponse<bool>();
            try
            {
                foreach (var notification in notifications)
                {
                    dto.DeleteInAppNotification inAppNotification = new dto.DeleteInAppNotification();
                    inAppNotification.NotificationLogId = notification;
                    var response = await userService.DeleteInAppNotification(inAppNotification, Mediator.Instance.User.Id);
                    result = new APIResponse<bool>(response);
                    if (response.IsSuccess)
                    {
                        result.Data = response.IsSuccess;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "DeleteInAppNotification Failed");
            }
            return result;
        }

        /// <summary>
        /// GetNotifPreferences converts the DTO into the UI model. On failure Data stays unset.
        /// </summary>
        public async Task<APIResponse<NotifPreferences>> GetNotifPreferencesAsync()
        {
            APIResponse<NotifPreferences> result = new APIResponse<NotifPreferences>();
            try
            {
                var response = await userService.GetNotifPreferencesAsync();
                result = new APIResponse<NotifPreferences>(response);

                if (response.IsSuccess)
                {
                    dto.NotificationPreferencesDTO data = response.Data;
                    result.Data = data.GetNotifPreferences();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetNotifPreferencesAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// The model is converted to a DTO by a same-named GetNotifPreferences call before sending,
        /// and Data mirrors the reply's IsSuccess.
        /// </summary>
        public async Task<APIResponse<bool>> UpdateNotifPreferencesAsync(long residentId, NotifPreferences notifPreferences)
        {
            APIResponse<bool> result = new APIResponse<bool>();
            try
            {
                dto.NotificationPreferencesDTO notificationPreferencesDTO = notifPreferences.GetNotifPreferences();
                var response = await userService.UpdateNotifPreferencesAsync(residentId, notificationPreferencesDTO);
                result = new APIResponse<bool>(response);
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "UpdateNotifPreferencesAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Unlike the other methods, this returns the raw DTO with no APIResponse wrapper. If an
        /// exception occurs, the caller gets a freshly constructed, empty AppUpdateDetailsDto
        /// rather than null.
        /// </summary>
        public async Task<dto.AppUpdateDetailsDto> GetAppUpdateDetailsAsync(dto.GetAppUpdateDetailsRequest request)
        {
            dto.AppUpdateDetailsDto result = new dto.AppUpdateDetailsDto();
            try
            {
                result = await userService.GetAppUpdateDetailsAsync(request);
                
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetAppUpdateDetailsAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Data is the service's preview DTO as returned, and is set only when the reply succeeds.
        /// </summary>
        public async Task<APIResponse<dto.CalendarPreviewDTO>> GetCalendarLeasePreviewDetailsAsync(dto.GetCalendarPreviewRequest calendarPreviewRequest)
        {
            APIResponse<dto.CalendarPreviewDTO> result = new APIResponse<dto.CalendarPreviewDTO>();
            try
            {
                var response = await userService.GetCalendarLeasePreviewDetailsAsync(calendarPreviewRequest);
                result = new APIResponse<dto.CalendarPreviewDTO>(response);
                if (response.IsSuccess)
                {
                    result.Data = response.Data;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetAppUpdateDetailsAsync Failed");
            }
            return result;
        }
    }
}

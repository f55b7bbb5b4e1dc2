/*
 * Serves the user-service interface from canned in-memory data, with no remote calls. Each method
 * first awaits Constants.MOCK_SERVICE_WAIT_TIME, except RemoveUserNotificationsAsync, which edits
 * the list first and then waits. Each method except GetAppUpdateDetailsAsync builds its reply
 * through the APIResponse wrapper with status "success", so IsSuccess is true and Code is 0. The
 * notification list is filled once in the constructor. GetUserNotificationsAsync and
 * RemoveUserNotificationsAsync share that list, so a removal shows up in later reads for the life
 * of the instance.
 */
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using TelriZa.Common;
using TelriZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public partial class MockUIUserService : IUIUserService
    {
        IAuthenticaitonService authenticaitonService;
        private APISettings settings;

        /// <summary>
        /// Notification store for this instance. LoadNotifications creates it and
        /// RemoveUserNotificationsAsync shrinks it, and nothing adds to it after construction.
        /// </summary>
        List<Notification> notifications;

        public MockUIUserService(IAuthenticaitonService authenticaitonService,
            APISettings settings)
        {
            this.authenticaitonService = authenticaitonService;
            this.settings = settings;
            // Has to run here because both notification methods dereference the list; without it
            // they would throw NullReferenceException.
            LoadNotifications();
        }       

        public async Task<APIResponse<UserDTO>> AddUserAsync(User user)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            // Only Status is set, so Data stays null and Message stays null.
            return new APIResponse<UserDTO>(new Library.Common.APIResponse
            {
                Status = "success"
            });
        }

        public async Task<APIResponse<User>> GetUserAsync()
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            var apiResponse = new APIResponse<User>(new Library.Common.APIResponse
            {
                Status = "success"
            });
            
            var userContext = authenticaitonService.GetUserContext();
            // A new fixed user is built on every call, so changes a caller makes to a returned
            // User don't carry over to later calls.
            apiResponse.Data = new User
            {
                Id = 1,
                FirstName = "Jane",
                LastName = "Doe",
                PrimaryPhoneNumber = "5550100123",
                SecondaryPhoneNumber = "5550100123"
            };
            return apiResponse;
        }

        public async Task<APIResponse<Notification[]>> GetUserNotificationsAsync(long userId)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            var response = new APIResponse<Notification[]>(new Library.Common.APIResponse
            {
                Status = "success"
            });

            // ToArray copies the list, so later removals don't shrink an array already returned;
            // the Notification objects themselves are still shared.
            response.Data = notifications.ToArray();

            return response;
        }

        public async Task<APIResponse<bool>> RemoveUserNotificationsAsync(long[] notifications)
        {
            // The parameter hides the field, hence this.notifications below. An unknown or
            // repeated id makes FirstOrDefault return null, and List.Remove(null) just returns
            // false, so such ids are skipped and the reply is still true. A null array throws
            // before any delay.
            foreach (var item in notifications)
            {
                var notification = this.notifications.FirstOrDefault(i => i.Id == item);
                this.notifications.Remove(notification);
            }

            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<bool>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = true
            };
        }

        /// <summary>
        /// Builds four entries, newest first. Ids are the ticks of today's midnight minus 0, 1, 3
        /// and 15 days, so they are distinct within one load. Because they depend on the current
        /// day, ids fetched before midnight won't match a list loaded on a later day.
        /// ReceivedDateTime uses the same offsets from the current time, while Timeline holds fixed
        /// text that isn't derived from either value.
        /// </summary>
        private void LoadNotifications()
        {
            notifications = new List<Notification>();
            notifications.Add(new Notification
            {
                Id = DateTime.Today.Ticks,                
                Title = "Payment Failed",
                Description = "$1146.62 failed for Sample Tower #4B",
                Details = "Your payment of $1146.62 for Sample Tower #4B failed on April 15 using Jane's Checking. Act within 14 days to keep your account activity being paused.",
                ReceivedDateTime = DateTime.Now,
                NotificationStatus = NotificationStatus.Failed,
                Timeline = "3:56 PM"
            });

            notifications.Add(new Notification
            {
                Id = DateTime.Today.AddDays(-1).Ticks,                
                Title = "Payment Due in 1 Day",
                Description = "$1146.62 for Sample Tower #4B due in 1 day",
                Details = "Your payment of $1146.62 for Sample Tower #4B failed on April 15 using Jane's Checking. Act within 14 days to keep your account activity being paused.",
                ReceivedDateTime = DateTime.Now.AddDays(-1),
                NotificationStatus = NotificationStatus.Due,
                Timeline = "Yesterday"
            });

            notifications.Add(new Notification
            {
                Id = DateTime.Today.AddDays(-3).Ticks,                
                Title = "Payment Due in 3 Days",
                Description = "$1146.62 for Sample Tower #4B due in 3 days",
                Details = "Your payment of $1146.62 for Sample Tower #4B failed on April 15 using Jane's Checking. Act within 14 days to keep your account activity being paused.",
                ReceivedDateTime = DateTime.Now.AddDays(-3),
                NotificationStatus = NotificationStatus.Due,
                Timeline = "3 Days Ago"
            });

            notifications.Add(new Notification
            {
                Id = DateTime.Today.AddDays(-15).Ticks,
                Title = "Payment Submitted",
                Description = "$1146.62 paid for Sample Tower #4B",
                Details = "Your payment of $1146.62 for Sample Tower #4B failed on April 15 using Jane's Checking. Act within 14 days to keep your account activity being paused.",
                ReceivedDateTime = DateTime.Now.AddDays(-15),
                NotificationStatus = NotificationStatus.Submitted,
                Timeline = "Apr 15"
            });
        }

        public async Task<APIResponse<NotifPreferences>> GetNotifPreferencesAsync()
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<NotifPreferences>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                // Every channel comes back enabled on every call.
                Data = new NotifPreferences()
                {
                    Email= true,
                    Push = true,
                    Text = true
                }
            };
        }

        /// <summary>
        /// Nothing is stored, so GetNotifPreferencesAsync keeps reporting all three channels
        /// enabled after this succeeds.
        /// </summary>
        public async Task<APIResponse<bool>> UpdateNotifPreferencesAsync(long residentId, NotifPreferences notifPreferences)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<bool>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = true
            };
        }

        public async Task<APIResponse<bool>> UpdateUserAsync(User user)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<bool>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = true
            };
        }

        /// <summary>
        /// Returns the DTO directly rather than an APIResponse wrapper, with Code 0 and a null
        /// Date.
        /// </summary>
        public async Task<AppUpdateDetailsDto> GetAppUpdateDetailsAsync(GetAppUpdateDetailsRequest request)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);

            return new AppUpdateDetailsDto()
            {
                Code = 0,
                Message = "App Update Details",
                Date = null
            };
        }

        public async Task<APIResponse<CalendarPreviewDTO>> GetCalendarLeasePreviewDetailsAsync(GetCalendarPreviewRequest calendarPreviewRequest)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);

            // Reports success with Data left null, so callers get no preview object.
            return new APIResponse<CalendarPreviewDTO>(new Library.Common.APIResponse { Status = "success"});
        }
    }
}

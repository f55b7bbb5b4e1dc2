/*
 * Stores app state as strings in Xamarin.Essentials SecureStorage under fixed keys, and reads back
 * objects kept there as JSON using Newtonsoft.Json. Every JSON getter returns null when its key is
 * absent, so callers must treat null as nothing cached. Registration progress spans several keys:
 * StartRegisterProcess sets RegisterProcessing to "true" and RegisterCompleted to "false", and
 * EndRegistrationProcess flips both. Several checks test only whether a key exists, not its value.
 * GetStoreUserData also writes the loaded user into the shared Mediator.Instance.User.
 */
using TelriZa.Authentication;
using TelriZa.Models;
using TelriZa.Views.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using TelriZa.Library.DTO;

namespace TelriZa.Services
{
    public class LocalStorageService : ILocalStorageService
    {
        public async Task<bool> IsContractConfirmed()
        {
            // Only presence matters: any stored value counts as confirmed, and the content is
            // never inspected.
            return (await SecureStorage.GetAsync("ConfirmLinkContract")) != null;
        }

        public async Task SetStoreItem(string key, string value)
        {
            await SecureStorage.SetAsync(key, value);
        }

        public async Task<string> GetStoreItem(string key)
        {
            return await SecureStorage.GetAsync(key);
        }

        public async Task StartRegisterProcess(string email)
        {
            // Trim is called on the argument, so a null email throws NullReferenceException before
            // any key is written; the four writes are separate awaits, so a failure partway leaves
            // the earlier keys set.
            await SecureStorage.SetAsync("UserEmail", email.Trim());
            await SecureStorage.SetAsync("RegisterProcessing", "true");
            await SecureStorage.SetAsync("RegisterCompleted", "false");
            // ToShortDateString follows the current culture's date format, but IsFirstVisit only
            // checks that this key exists, so the format does not affect it.
            await SecureStorage.SetAsync("FirstVisit", DateTime.UtcNow.ToShortDateString());
        }

        public async Task<APIResponse<Notification[]>> GetNotifications()
        {
            var json = await SecureStorage.GetAsync("Notifications");
            if (json != null)
            {
                // Malformed JSON makes DeserializeObject throw instead of returning null, while a
                // stored literal null deserializes to null.
                return JsonConvert.DeserializeObject<APIResponse<Notification[]>>(json);
            }
            return null;
        }

        //Get Linked Lease from local storage
        public async Task<LeaseDetails> GetLinkedLease()
        {
            var json = await SecureStorage.GetAsync("LeaseLinked");
            if (json != null)
            {
                return JsonConvert.DeserializeObject<LeaseDetails>(json);
            }
            return null;
        }

        //Get User Context from local storage
        public async Task<UserContext> GetUserContext()
        {
            var json = await SecureStorage.GetAsync("userContext");
            if (json != null)
            {
                return JsonConvert.DeserializeObject<UserContext>(json);
            }
            return null;
        }

        //Clear all items of local storage
        public void ResetUserDataStore()
        {
            // Removes every key, including the registration flags and FirstVisit, so afterwards
            // IsFirstVisit returns false and IsRegistrationProcessing returns null.
            SecureStorage.RemoveAll();
        }

        //Delete lease data From Storage
        public void ResetLeaseStore()
        {
            // Only these three lease caches are dropped; LeaseLinked, userData and userContext
            // stay in storage.
            SecureStorage.Remove("leases");
            SecureStorage.Remove("LeaseHistory");
            SecureStorage.Remove("residentDashboard");
        }

        public void ClearStore()
        {
            SecureStorage.RemoveAll();
        }

        public void RemoveStoreItem(string key)
        {
            SecureStorage.Remove(key);
        }

        //Delete UserDetails From Storage
        public void RemoveStoreUserData()
        {
            SecureStorage.Remove("userData");
            SecureStorage.Remove("userContext");
        }

        public async Task EndRegistrationProcess()
        {
            // Until the second write completes, RegisterCompleted and RegisterProcessing can both
            // read "true".
            await SecureStorage.SetAsync("RegisterCompleted", "true");
            await SecureStorage.SetAsync("RegisterProcessing", "false");
        }

        public async Task<User> GetStoreUserData()
        {

            var json = await SecureStorage.GetAsync("userData");
            if (json != null)
            {
                // The user is cached on the shared Mediator singleton before being returned, so
                // this read also updates app-wide state; when the key is missing, the Mediator
                // value is left unchanged.
                Mediator.Instance.User = JsonConvert.DeserializeObject<User>(json);
                return Mediator.Instance.User;
            }
            return null;
        }

        //Get Resident DashBoard custome model from  local storage
        public async Task<APIResponse<ResidentDashboardDTO>> GetResidentDashboard()
        {
            var json = await SecureStorage.GetAsync("residentDashboard");
            if (json != null)
            {
                return JsonConvert.DeserializeObject<APIResponse<ResidentDashboardDTO>>(json);
            }
            return null;
        }

        //Get Residents Lease Rent Details from local storage
        public async Task<APIResponse<LeaseHistory>> GetResidentLeases()
        {
            var json = await SecureStorage.GetAsync("leases");
            if (json != null)
            {
                return JsonConvert.DeserializeObject<APIResponse<LeaseHistory>>(json);
            }
            return null;
        }

        //Get lease history from local storage
        public async Task<LeaseHistory> GetLeaseHistory()
        {
            var json = await SecureStorage.GetAsync("LeaseHistory");
            if (json != null)
            {
                return JsonConvert.DeserializeObject<LeaseHistory>(json);
            }
            return null;
        }

        public async Task<bool> IsFirstVisit()
        {
            return (await SecureStorage.GetAsync("FirstVisit")) != null;
        }

        public async Task<string> IsRegistrationProcessing()
        {
            // Returns the raw string: "true" after StartRegisterProcess, "false" after
            // EndRegistrationProcess, or null if neither ran or storage was cleared.
            return await SecureStorage.GetAsync("RegisterProcessing");
        }

        public async Task<bool> IsRegisterEmailClicked()
        {
            return (await SecureStorage.GetAsync("RegisterEmailClicked")) != null;
        }

        public async Task SetRegisterEmailClicked()
        {
            await SecureStorage.SetAsync("RegisterEmailClicked", DateTime.UtcNow.ToShortDateString());
        }

        public async Task SetRegisterToken()
        {
            // The stored UTC date serves as a marker under RegisterTokenRecieved, and readers must
            // use that exact key.
            await SecureStorage.SetAsync("RegisterTokenRecieved", DateTime.UtcNow.ToShortDateString());
        }
    }
}

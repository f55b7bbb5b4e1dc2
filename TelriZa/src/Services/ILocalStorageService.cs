/*
 * Contract for on-device storage: string items by key, typed reads of the stored user, user
 * context and linked lease, and flags tracking a registration from start through email click and
 * token to end. Removals and clears are synchronous.
 */
using System.Threading.Tasks;
using TelriZa.Authentication;
using TelriZa.Models;

namespace TelriZa.Services
{
    public interface ILocalStorageService
    {
        Task<string> GetStoreItem(string key);

        Task SetStoreItem(string key, string value);

        void RemoveStoreItem(string key);

        Task<User> GetStoreUserData();

        void RemoveStoreUserData();

        Task<UserContext> GetUserContext();

        Task<LeaseDetails> GetLinkedLease();

        Task<bool> IsContractConfirmed();

        Task<bool> IsRegisterEmailClicked();

        Task<string> IsRegistrationProcessing();

        Task StartRegisterProcess(string email);

        Task SetRegisterEmailClicked();

        Task SetRegisterToken();

        Task EndRegistrationProcess();

        void ClearStore();

        void ResetLeaseStore();
    }
}

/*
 * Contract for signing in and out, deleting the account, resetting the password and reading or
 * setting the UserContext. Only GetUserContext is synchronous.
 */
using System.Threading.Tasks;
using TelriZa.Authentication;

namespace TelriZa.Services
{
    public interface IAuthenticaitonService
    {
        Task<APIResponse<UserContext>> Authenticate(string email, string password);

        Task<APIResponse<UserContext>> DeleteAccount(string password);

        UserContext GetUserContext();

        Task SetUserContext(string registrationToken);

        Task ResetPassword();

        Task<UserContext> EditProfile();

        Task<UserContext> SignOut();
    }
}

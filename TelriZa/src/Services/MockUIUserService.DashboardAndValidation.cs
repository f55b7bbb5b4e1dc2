/*
 * Mock answers to the dashboard and account validation calls, with no network access. Each method
 * except GetUserStoreAsync waits Constants.MOCK_SERVICE_WAIT_TIME and then returns a new
 * APIResponse built from a library response whose Status is "success", so every check passes. Only
 * ValidateEmailAsync and ValidatePasswordAsync echo their input as Data. The dashboard returns an
 * empty DTO, and the others leave Data unset.
 */
using TelriZa.Library.DTO;
using TelriZa.Common;
using TelriZa.Models;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public partial class MockUIUserService
    {
        public async Task<APIResponse<User>> GetUserStoreAsync()
        {
            // Returns whatever GetUserAsync returns, with no delay of its own.
            return await GetUserAsync();
        }

        public async Task<APIResponse<ResidentDashboardDTO>> GetDashboardForResidentAsync(long residentId)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<ResidentDashboardDTO>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                // A default-constructed DTO: no leases or other fields are filled in.
                Data = new ResidentDashboardDTO()
            };
        }

        public async Task<APIResponse<string>> ValidateUserAccount(string email, string password)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            });
        }

        public async Task<APIResponse<string>> ValidateEmailAsync(string email)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = email
            };
        }

        public async Task<APIResponse<string>> VerifyCodeAsync(string email, string pin)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            });
        }

        public async Task<APIResponse<string>> ValidatePasswordAsync(string password)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                // Echoes the password back, so a caller reading Data gets its own input unchanged.
                Data = password
            };
        }
    }
}

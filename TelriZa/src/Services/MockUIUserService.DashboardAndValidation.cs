using TelriZa.Library.DTO;
using TelriZa.Models;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public partial class MockUIUserService
    {
        public async Task<APIResponse<User>> GetUserStoreAsync()
        {
            var response = await GetUserAsync();

            return response;
        }

        public async Task<APIResponse<ResidentDashboardDTO>> GetDashboardForResidentAsync(long residentId)
        {
            await Task.Delay(500);
            var response = new APIResponse<ResidentDashboardDTO>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = new ResidentDashboardDTO()
            };

            return response;
        }

        public async Task<APIResponse<string>> ValidateUserAccount(string email, string password)
        {
            await Task.Delay(500);
            var response = new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            });

            return response;
        }

        public async Task<APIResponse<string>> ValidateEmailAsync(string email)
        {
            await Task.Delay(500);
            var response = new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = email
            };

            return response;
        }

        public async Task<APIResponse<string>> VerifyCodeAsync(string email, string pin)
        {
            await Task.Delay(500);
            var response = new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            });

            return response;
        }

        public async Task<APIResponse<string>> ValidatePasswordAsync(string password)
        {
            await Task.Delay(500);
            var response = new APIResponse<string>(new Library.Common.APIResponse
            {
                Status = "success"
            })
            {
                Data = password
            };

            return response;
        }
    }
}

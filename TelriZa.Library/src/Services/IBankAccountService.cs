/*
 * Async contract for a resident's bank accounts: fetch one or all, add, delete, check for future
 * payments, and replace a payment source with an existing or a new account. Most calls take the
 * resident id separately from the request body.
 */
using TelriZa.Library.DTO;
using TelriZa.Library.Common;
using System.Threading.Tasks;

namespace TelriZa.Library.Services
{
    public interface IBankAccountService
    {
        /// <summary>
        /// The resident id comes first here, then the bank account id.
        /// </summary>
        Task<GetBankAccountResponse> GetBankAccountAsync(long residentId, long bankAccountid);

        Task<AddBankAccountResponse> AddBankAccountAsync(AddBankAccountRequest addBankAccountRequest, long residentId);

        Task<GetBankAccountListResponse> GetBankAccountsAsync(long residentId);

        /// <summary>
        /// The delete call takes only a request object, with no separate resident id.
        /// </summary>
        Task<APIResponse> DeleteBankAccountAsync(DeleteBankAccountRequest deleteBankAccountRequest);

        /// <summary>
        /// Unlike GetBankAccountAsync, the account id comes first and the resident id second.
        /// </summary>
        Task<CheckFuturePaymentResponse> CheckFuturePaymentAsync(long id, long residentId);

        /// <summary>
        /// This call and ReplacePaymentAsync take the body first, then the resident id.
        /// </summary>
        Task<BaseAPIResponse> ReplaceNewPaymentAsync(ReplaceNewPaymentRequest replaceNewPaymentRequest, long residentId);

        Task<BaseAPIResponse> ReplacePaymentAsync(ReplacePaymentRequest replacePaymentRequest, long residentId);
    }
}

/*
 * Declares asynchronous bank-account operations scoped to a resident. All but the two replace
 * calls return a typed APIResponse; those two return a BaseAPIResponse with no typed payload.
 */
using System.Net.Http;
using System.Threading.Tasks;

using TelriZa.Library.Services;
using TelriZa.Models;

namespace TelriZa.Services
{
    public interface IUIBankService
    {
        Task<APIResponse<BankInformation>> AddBankAccountAsync(BankInformation bankInformation, long residentId);
        Task<APIResponse<BankInformation>> GetBankAccountAsync(long residentId, long bankAccountid);
        Task<APIResponse<BankInformation[]>> GetBankAccountsAsync(long residentId);
        /// <summary>
        /// Here and in CheckFuturePaymentAsync the account id comes before the resident id, unlike
        /// in the getters. Both are long, so swapped arguments still compile.
        /// </summary>
        Task<APIResponse<bool>> DeleteBankAccountAsync(long accountId, long residentId);
        Task<APIResponse<bool>> CheckFuturePaymentAsync(long accountId, long residentId);
        Task<BaseAPIResponse> ReplaceNewPaymentAsync(long oldAccountId, long oldCardId, BankInformation bankInformation, long residentId);
        Task<BaseAPIResponse> ReplacePaymentAsync(long oldAccountId, long? newAccountId, long oldCardId, long? newCardId, PaymentMethodType paymentMethodType, long residentId);
    }
}

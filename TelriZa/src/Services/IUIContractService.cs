/*
 * Declares asynchronous lease, plan, payment and invoice operations. Every member except
 * GetInvoiceDetailsAsync wraps its result in APIResponse; that one takes a request object and
 * returns its own response type.
 */
using System.Net.Http;
using System.Threading.Tasks;

using TelriZa.Library.DTO;
using TelriZa.Models;

namespace TelriZa.Services
{
    public interface IUIContractService
    {
        /// <summary>
        /// The resident id is nullable here and in GetUserContractAsync, unlike the other members
        /// that take one.
        /// </summary>
        Task<APIResponse<LeaseDetails>> GetLeaseDetailsByUniqueandPinCode(long? residentId, string leaseCode, string pin);
        Task<APIResponse<LeaseDetails>> GetUserContractAsync(long? contractId,long? residentId);

        Task<APIResponse<bool>> LinkContractAsync(long userId, long contractId);

        /// <summary>
        /// The three plan queries share a return type but use different keys: a contract id here
        /// and in GetContractAvailablePlansAsync, and a customer payment id in
        /// GetPaymentAvailablePlansAsync.
        /// </summary>
        Task<APIResponse<PlanTypes>> GetPlansAsync(long residentId, long contractId);

        Task<APIResponse<PlanTypes>> GetPaymentAvailablePlansAsync(long residentId, long customerPaymentId);

        Task<APIResponse<PlanTypes>> GetContractAvailablePlansAsync(long residentId, long contractId);

        Task<APIResponse<bool>> UpdatePaymentOptionsAsync(UserPaymentOption userPaymentOption);

        Task<APIResponse<bool>> UpdateLatePaymentOptionsAsync(UserPaymentOption userPaymentOption);

        Task<APIResponse<bool>> ApplyPlanChangeAsync(UserPaymentOption userPaymentOption);

        Task<APIResponse<LeaseHistory>> GetLeaseHistoryAsync(long residentId);

        Task<APIResponse<PaymentDetails>> GetPaymentDetailsAsync(long residentId, long paymentId, bool isLatePayment);

        Task<APIResponse<LatePaymentDetails>> GetLatePaymentDetailsAsync(long residentId, long paymentId);

        Task<APIResponse<bool>> SubmitLatePaymentAsync(LatePaymentOption latePaymentOption);

        /// <summary>
        /// Keyed by contract id alone, with no resident id.
        /// </summary>
        Task<APIResponse<PaymentHistories>> GetPaymentHistoryAsync(long contractId);
        Task<GetInvoiceResponse> GetInvoiceDetailsAsync(GetInvoiceRequest getInvoiceRequest);
    }
}

using System.Threading.Tasks;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;

namespace TelriZa.Library.Services
{
    public interface IContractService
    {
        /// <summary>
        /// method to get the lease details by pin and unique no
        /// </summary>
        /// <param name="getUserContractRequest">
        /// - unique no
        /// - pin code
        /// </param>
        Task<GetUserContractResponse> GetLeaseDetailsByUniqueandPinCode(GetUserContractRequest getUserContractRequest);

        /// <summary>
        /// method to get the user lease details
        /// </summary>
        /// <param name="getUserContractRequest">
        /// - unique no
        /// - pin code
        /// </param>
        Task<GetUserContractResponse> GetUserContractAsync(GetUserContractRequest getUserContractRequest);

        /// <summary>
        /// method to get all the user contracts
        /// </summary>
        Task<GetResidentLeaseResponse> GetUserContractsAsync(long residentId);

        /// <summary>
        /// method to add the user contract
        /// </summary>
        /// <param name="linkContractRequest">
        /// - account no
        /// - unit code
        /// </param>
        Task<LinkContractResponse> LinkContractAsync(LinkContractRequest linkContractRequest);

        /// <summary >
        /// method to get all the user plans
        /// </summary>
        Task<GetPlansResponse> GetPlansAsync(long residentId, long contractId);

        /// <summary>
        /// method to get user plans for new transaction / failed transaction
        /// </summary>
        Task<GetPlansResponse> GetPaymentAvailablePlansAsync(long residentId, long customerPaymentId);

        /// <summary>
        /// method to get user plans for new transaction / failed transaction
        /// </summary>
        Task<GetPlansResponse> GetContractAvailablePlansAsync(long residentId, long contractId);

        /// <summary>
        /// method to update the user plan when payment is success, failed or on reminder status
        /// </summary>
        Task<APIResponse> UpdatePaymentOptionsAsync(UpdatePaymentOptionsRequest updatePaymentOptionsRequest);

        /// <summary>
        /// method to update the user plan when late payment
        /// </summary>
        Task<APIResponse> UpdateLatePaymentOptionsAsync(UpdateLatePaymentOptionsRequest updatePaymentOptionsRequest);


        /// <summary>
        /// method to apply plan chanage to user customer plan
        /// </summary>
        Task<APIResponse> ApplyPlanChangeAsync(UpdatePaymentOptionsRequest updatePaymentOptionsRequest);

        /// <summary>
        /// method to get the dashboard details for login using email
        /// </summary>
        Task<GetDashboardDetailsResponse> GetDashboardDetailsAsync(long residentId);

        /// <summary>
        /// method definition to get the payment details
        /// </summary>
        Task<GetPaymentDetailsResponse> GetPaymentDetailsAsync(long residentId, long paymentId, bool isLatePayment);

        /// <summary>
        /// method definition to get the failed or late payment details
        /// - customer payment failed card details
        /// - customer payment breakdown details for both regular and late payment
        /// - customer payment partial payment details
        /// </summary>
        Task<GetFailedLatePaymentDetailsResponse> GetFailedLatePaymentDetailsAsync(long residentId, long paymentId);

        /// <summary>
        /// method definition to submit the late payment
        /// </summary>
        Task<APIResponse> SubmitFailedLatePaymentAsync(SubmitFailedLatePaymentRequest request);

        /// <summary>
        /// method definition to get the payment history details
        /// </summary>
        Task<GetPaymentHistoryResponse> GetPaymentHistoryAsync(long contractId);

        /// <summary>
        /// method definition to get the payment invoice details
        /// </summary>
        Task<GetInvoiceResponse> GetInvoiceDetailsAsync(GetInvoiceRequest getInvoiceRequest);
    }
}

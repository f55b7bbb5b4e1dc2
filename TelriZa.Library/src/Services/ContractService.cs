/*
 * Wraps a set of contract, payment-plan, payment and invoice HTTP endpoints behind typed async
 * methods. Each method builds its URI the same way: it appends a route template from LibConstants
 * to the client's base address and fills the template's numbered placeholders with ids via
 * string.Format. It then sends the request through the inherited SendRequest, always passing true
 * as the second argument, and deserializes response.Content into a response DTO with
 * Newtonsoft.Json. Most lookups are GETs with no body, while the remaining calls serialize their
 * request object into PostData, some of them dropping null properties. Deserialization failures
 * are logged through one shared logger and turn into an empty DTO, while exceptions raised while
 * building the URI or sending the request are not caught here and reach the caller.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NLog;
using TelriZa.Library.Common;
using TelriZa.Library.DTO;
using System.Net.Http;

namespace TelriZa.Library.Services
{
    /// <summary>
    /// This service implements the ContractService
    /// </summary>
    public class ContractService : BaseService, IContractService
    {
        /// <summary>
        /// One NLog logger shared by every method of the instance; it only records deserialization
        /// failures, which are otherwise swallowed and never rethrown.
        /// </summary>
        private ILogger logger = LogManager.GetLogger("ContractService");
        /// <summary>
        /// service constructor with API settings
        /// </summary>
        /// <param name="apiSettings">TelriZa APISettings</param>
        public ContractService(APISettings apiSettings) : base(apiSettings)
        {
        }

        /// <summary>
        /// Get the resident Dashboard details
        /// </summary>
        /// <returns>Dashboard details</returns>
        public async Task<GetDashboardDetailsResponse> GetDashboardDetailsAsync(long residentId)
        {
            // Here the route is concatenated inside the format string rather than before it, with
            // the same result: base address plus route, with {0} replaced by residentId. A route
            // that refers to a placeholder index above 0 makes string.Format throw a
            // FormatException, and since this line is outside the try, that exception reaches the
            // caller.
            string uri = string.Format(client.BaseAddress.ToString() + LibConstants.DASHBOARD_FOR_RESIDENT, residentId);

            // SendRequest is inherited from BaseService; anything it throws is outside the try
            // below and propagates to the caller.
            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            // Fallback value: if deserialization throws, the caller gets this default-valued
            // object instead of an exception. A body containing the JSON literal null still
            // replaces it with null, because that assignment does not throw.
            GetDashboardDetailsResponse result = new GetDashboardDetailsResponse();

            try
            {
                // response.Content is read inside the try, so a null response, null content or
                // unparsable JSON all land in the catch and leave the fallback in place.
                result = JsonConvert.DeserializeObject<GetDashboardDetailsResponse>(response.Content);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the caller sees only the default-valued
                // DTO and cannot tell a parse failure from an empty answer without the log.
                logger.Error(ex, "Failed to deserialize GetDashboardDetalsAsync json");
            }

            return result;
        }

        /// <summary>
        /// Get payment details for the payment
        /// </summary>
        /// <param name="residentId">resident id</param>
        /// <param name="paymentId">payment id</param>
        /// <returns>Payment Details</returns>
        public async Task<GetPaymentDetailsResponse> GetPaymentDetailsAsync(long residentId, long paymentId, bool isLatePayment)
        {
            // The template is chosen first and formatted once, so both the normal and the
            // late-payment routes receive residentId as {0} and paymentId as {1}.
            string uri = client.BaseAddress.ToString() + LibConstants.GET_PAYMENT_DETAILS;

            // Set correct contracts url for failed/Late payments
            if (isLatePayment)
            {
                uri = client.BaseAddress.ToString() + LibConstants.GET_LATE_PAYMENT_DETAILS;
            }

            // Example: residentId 12 and paymentId 345 put 12 into {0} and 345 into {1} of
            // whichever template was picked; a template that uses only {0} simply ignores the
            // extra argument.
            uri = string.Format(uri, residentId, paymentId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetPaymentDetailsResponse result = new GetPaymentDetailsResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetPaymentDetailsResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetPaymentDetailsAsync json");
            }

            return result;
        }

        /// <summary>
        /// Fetches failed late payment details with residentId in {0} and paymentId in {1} of its
        /// own route, using the same GET, deserialize and fallback sequence as
        /// GetPaymentDetailsAsync.
        /// </summary>
        public async Task<GetFailedLatePaymentDetailsResponse> GetFailedLatePaymentDetailsAsync(long residentId, long paymentId)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.GET_FAILED_LATE_PAYMENT_DETAILS;

            uri = string.Format(uri, residentId, paymentId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetFailedLatePaymentDetailsResponse result = new GetFailedLatePaymentDetailsResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetFailedLatePaymentDetailsResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetFailedLatePaymentDetailsAsync json");
            }

            return result;
        }
        /// <summary>
        /// Get Contract Payment Plans
        /// </summary>
        /// <param name="contractId">contractId</param>
        /// <returns>GetPlansResponse</returns>
        public async Task<GetPlansResponse> GetPlansAsync(long residentId, long contractId)
        {
            // residentId fills {0} and contractId fills {1}, the same order used by the other
            // two-id routes in this class.
            string uri = client.BaseAddress.ToString() + LibConstants.GET_PLANS;

            uri = string.Format(uri, residentId, contractId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetPlansResponse result = new GetPlansResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetPlansResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetPlansResponse json");
            }

            return result;
        }

        /// <summary>
        /// Get available payment plans for the given payment
        /// </summary>
        /// <param name="customerPaymentId"></param>
        /// <returns></returns>
        public async Task<GetPlansResponse> GetPaymentAvailablePlansAsync(long residentId, long customerPaymentId)
        {
            // Returns the same GetPlansResponse shape as GetPlansAsync, but the second placeholder
            // gets a customer payment id, so the lookup is keyed by payment instead of by
            // contract.
            string uri = client.BaseAddress.ToString() + LibConstants.GET_AVAILABLE_PLANS_PAYMENT;

            uri = string.Format(uri, residentId, customerPaymentId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetPlansResponse result = new GetPlansResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetPlansResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetPlansResponse json");
            }

            return result;
        }

        /// <summary>
        /// Get available payment plans for the given lease
        /// </summary>
        /// <param name="residentId"></param>
        /// <param name="contractId"></param>
        /// <returns></returns>
        public async Task<GetPlansResponse> GetContractAvailablePlansAsync(long residentId, long contractId)
        {
            // Mirrors GetPaymentAvailablePlansAsync, with contractId in {1} and a contract-level
            // route.
            string uri = client.BaseAddress.ToString() + LibConstants.GET_AVAILABLE_PLANS_CONTRACT;

            uri = string.Format(uri, residentId, contractId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetPlansResponse result = new GetPlansResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetPlansResponse>(response.Content);
            }
            catch (Exception ex)
            {
                // All three plan lookups log this same message, so the log text alone does not
                // show which of them failed.
                logger.Error(ex, "Failed to deserialize GetPlansResponse json");
            }

            return result;
        }

        /// <summary>
        /// calls an endpoint to get the Contract details for the given account number, pin code and zip code of property
        /// </summary>
        /// <param name="getUserContractRequest">Details of the Contract</param>
        /// <returns></returns>
        public async Task<GetUserContractResponse> GetLeaseDetailsByUniqueandPinCode(GetUserContractRequest getUserContractRequest)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.GET_CONTRACT_BY_UNIQUE_CODE_PIN;

            // ResidentId fills {0}, UniqueAccountCode fills {1} and Pincode fills {2}. The values
            // are written into the URI as given, and no URL encoding is applied in this method.
            uri = string.Format(uri, getUserContractRequest.ResidentId, getUserContractRequest.UniqueAccountCode, getUserContractRequest.Pincode);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            // Shares GetUserContractResponse with GetUserContractAsync, so lookup by code and pin
            // and lookup by id return the same contract shape.
            GetUserContractResponse result = new GetUserContractResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetUserContractResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetUserContractResponse json");
            }

            return result;
        }

        /// <summary>
        /// calls an endpoint to get the Contract details for the given contract id
        /// </summary>
        /// <param name="getUserContractRequest"></param>
        /// <returns></returns>
        public async Task<GetUserContractResponse> GetUserContractAsync(GetUserContractRequest getUserContractRequest)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.GET_CONTRACT;

            // Uses the same request type as the code-and-pin lookup, but only ResidentId ({0}) and
            // LeaseId ({1}) go into the route; UniqueAccountCode and Pincode are not sent.
            uri = string.Format(uri, getUserContractRequest.ResidentId, getUserContractRequest.LeaseId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetUserContractResponse result = new GetUserContractResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetUserContractResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetUserContractResponse json");
            }

            return result;
        }

        /// <summary>
        /// Get the resident contracts
        /// </summary>
        /// <returns>Leases of the given resident</returns>
        public async Task<GetResidentLeaseResponse> GetUserContractsAsync(long residentId)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.GET_CONTRACTS;

            // Only residentId is formatted in, as {0}; the result is the list-style
            // GetResidentLeaseResponse rather than the single-contract response type.
            uri = string.Format(uri, residentId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get
            }, true);

            GetResidentLeaseResponse result = new GetResidentLeaseResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetResidentLeaseResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetUserContractsAsync json");
            }

            return result;
        }

        /// <summary>
        /// Calls an endpoint to link a Contract to a resident
        /// </summary>
        /// <param name="linkContractRequest">The request object containing the Contract to link</param>
        /// <returns>The result</returns>
        public async Task<LinkContractResponse> LinkContractAsync(LinkContractRequest linkContractRequest)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.LINK_CONTRACT;

            uri = string.Format(uri, linkContractRequest.ResidentId, linkContractRequest.LeaseId);

            // The whole request object is serialized with default settings, which write null
            // properties as JSON null. The update calls below differ here because they omit nulls.
            string postdata = JsonConvert.SerializeObject(linkContractRequest);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Post,
                PostData = postdata
            }, true);

            // Same fallback pattern as the lookups: an empty LinkContractResponse is returned if
            // the body cannot be parsed.
            LinkContractResponse result = new LinkContractResponse();

            try
            {
                result = JsonConvert.DeserializeObject<LinkContractResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize LinkContractResponse json");
            }

            return result;
        }

        public async Task<APIResponse> UpdatePaymentOptionsAsync(UpdatePaymentOptionsRequest updatePaymentOptionsRequest)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.APPLY_PLAN_CHANGE;

            // Builds the same APPLY_PLAN_CHANGE URI as the non-false branch of
            // ApplyPlanChangeAsync, with ResidentId as {0} and ContractId as {1}; it never targets
            // the per-payment route.
            uri = string.Format(uri, updatePaymentOptionsRequest.ResidentId, updatePaymentOptionsRequest.ContractId);

            // NullValueHandling.Ignore leaves null properties out of the JSON entirely, so the
            // endpoint sees them as absent rather than as explicit nulls; Formatting.None keeps
            // the body compact.
            string postdata = JsonConvert.SerializeObject(updatePaymentOptionsRequest, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Post,
                PostData = postdata
            }, true);

            // APIResponse is the shared result type of the write calls; this fallback is what the
            // caller receives when the body fails to parse.
            APIResponse result = new APIResponse();

            try
            {
                result = JsonConvert.DeserializeObject<APIResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "UpdatePaymentOptions: Failed to deserialize APIResponse json");
            }

            return result;
        }

        /// <summary>
        /// Late-payment counterpart of UpdatePaymentOptionsAsync. The route takes only ResidentId
        /// as {0}, so any other identifiers reach the server only through the serialized body, and
        /// the request is sent with PUT rather than POST.
        /// </summary>
        public async Task<APIResponse> UpdateLatePaymentOptionsAsync(UpdateLatePaymentOptionsRequest updatePaymentOptionsRequest)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.UPDATE_LATE_PAYMENT_OPTION;

            uri = string.Format(uri, updatePaymentOptionsRequest.ResidentId);

            string postdata = JsonConvert.SerializeObject(updatePaymentOptionsRequest, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Put,
                PostData = postdata
            }, true);

            APIResponse result = new APIResponse();

            try
            {
                result = JsonConvert.DeserializeObject<APIResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "UpdateLatePaymentOptions: Failed to deserialize APIResponse json");
            }

            return result;
        }

        public async Task<APIResponse> ApplyPlanChangeAsync(UpdatePaymentOptionsRequest updatePaymentOptionsRequest)
        {
            string uri = client.BaseAddress.ToString();

            // The flag picks the route. When it equals false, the change targets one payment:
            // UPDATE_PAYMENT_OPTION is filled with ResidentId, ContractId and CustomerPaymentId as
            // {0} to {2}. Otherwise APPLY_PLAN_CHANGE gets only ResidentId and ContractId, the
            // same URI UpdatePaymentOptionsAsync builds. Both branches then POST the same
            // null-stripped body.
            if (updatePaymentOptionsRequest.IsChangeDefaultPlan == false)
            {
                uri = string.Format(uri + LibConstants.UPDATE_PAYMENT_OPTION, updatePaymentOptionsRequest.ResidentId, updatePaymentOptionsRequest.ContractId, updatePaymentOptionsRequest.CustomerPaymentId);
            }
            else
            {
                uri = string.Format(uri + LibConstants.APPLY_PLAN_CHANGE, updatePaymentOptionsRequest.ResidentId, updatePaymentOptionsRequest.ContractId);
            }

            // The body is built after the route is chosen and is identical in both branches; only
            // the URI differs between them.
            string postdata = JsonConvert.SerializeObject(updatePaymentOptionsRequest, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Post,
                PostData = postdata
            }, true);

            APIResponse result = new APIResponse();

            try
            {
                result = JsonConvert.DeserializeObject<APIResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "ApplyPlanChangeAsync: Failed to deserialize APIResponse json");
            }

            return result;
        }

        public async Task<APIResponse> SubmitFailedLatePaymentAsync(SubmitFailedLatePaymentRequest request)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.SUBMIT_FAILED_LATE_PAYMENT;

            // Only ResidentId goes into the route as {0}; the remaining fields travel in the POST
            // body, with null properties omitted.
            uri = string.Format(uri, request.ResidentId);

            string postdata = JsonConvert.SerializeObject(request, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Post,
                PostData = postdata
            }, true);

            APIResponse result = new APIResponse();

            try
            {
                result = JsonConvert.DeserializeObject<APIResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "SubmitFailedLatePaymentAsync: Failed to deserialize APIResponse json");
            }

            return result;
        }

        /// <summary>
        /// Get user payment transactions
        /// </summary>
        /// <param name="contractId"></param>
        /// <returns>Returns user payment transactions or null if unsuccssfull</returns>
        public async Task<GetPaymentHistoryResponse> GetPaymentHistoryAsync(long contractId)
        {
            string uri = client.BaseAddress.ToString() + LibConstants.GET_PAYMENT_HISTORY;

            // The route is keyed by contractId alone as {0}; unlike the other lookups, no resident
            // id is formatted into it.
            uri = string.Format(uri, contractId);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Get,
            }, true);

            // On a parse failure this empty object comes back rather than null, so a caller that
            // only checks for null will not notice the failure.
            GetPaymentHistoryResponse result = new GetPaymentHistoryResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetPaymentHistoryResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetPaymentHistoryAsync json");
            }

            return result;
        }

        /// <summary>
        /// Get Invoice details from customer payment ID
        /// </summary>
        /// <param name="getInvoiceRequest"></param>
        /// <returns></returns>
        public async Task<GetInvoiceResponse> GetInvoiceDetailsAsync(GetInvoiceRequest getInvoiceRequest)
        {
            // The invoice route is used without string.Format, so no ids are placed in the URI and
            // all lookup data is carried in the POST body.
            string uri = client.BaseAddress.ToString() + LibConstants.GET_CASH_PAYMENT_INVOICE;

            // Default serializer settings apply here, so null properties are sent as JSON null
            // rather than omitted.
            string postdata = JsonConvert.SerializeObject(getInvoiceRequest);

            BaseAPIResponse response = await SendRequest(new BaseAPIRequest()
            {
                RequestUri = uri,
                HttpMethod = HttpMethod.Post,
                PostData = postdata
            }, true);

            GetInvoiceResponse result = new GetInvoiceResponse();

            try
            {
                result = JsonConvert.DeserializeObject<GetInvoiceResponse>(response.Content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to deserialize GetUserContractResponse json");
            }

            return result;
        }
    }
}

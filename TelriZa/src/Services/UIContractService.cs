/*
 * Adapts the contract library service for the UI. Each method turns UI arguments, or a
 * UserPaymentOption or LatePaymentOption, into a library request and awaits the call. It then maps
 * the reply into UI models such as LeaseDetails, LeaseHistory, PlanTypes or payment details, or
 * into a bool that repeats the reply's IsSuccess. Every method starts from an empty result, works
 * inside a try, and on an exception logs it and returns the result built so far.
 * GetLeaseHistoryAsync also caches its successful result in local storage under "leases", the only
 * write outside the returned object.
 */
using System;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Library.Services;
using TelriZa.Models;
using Newtonsoft.Json;
using NLog;

namespace TelriZa.Services
{
    public class UIContractService : IUIContractService
    {
        /// <summary>
        /// Both dependencies are set once in the constructor; LocalStore is used only by
        /// GetLeaseHistoryAsync.
        /// </summary>
        private IContractService contractService;
        private ILocalStorageService LocalStore;
        private ILogger logger = LogManager.GetLogger("UIContractService");
        public UIContractService(IContractService contractService, ILocalStorageService localStore)
        {
            this.contractService = contractService;
            LocalStore = localStore;
        }

        /// <summary>
        /// Looks up a lease by its unique account code and pin. Only non-null arguments are copied
        /// into the request, so a missing code, pin or resident id leaves that request field at its
        /// default. The request is still sent when all three are missing, and a found lease is
        /// mapped with state New.
        /// </summary>
        public async Task<APIResponse<LeaseDetails>> GetLeaseDetailsByUniqueandPinCode(long? residentId, string leaseCode, string pin)
        {
            var result = new APIResponse<LeaseDetails>();
            try
            {
                var request = new GetUserContractRequest();

                if (leaseCode != null)
                {
                    request.UniqueAccountCode = leaseCode;
                }
                if (pin != null)
                {
                    request.Pincode = pin;
                }
                if (residentId.HasValue)
                {
                    request.ResidentId = residentId.Value;
                }

                var apirResponse = await contractService.GetLeaseDetailsByUniqueandPinCode(request);
                result = new APIResponse<LeaseDetails>(apirResponse);
                if (apirResponse.IsSuccess && apirResponse.Data != null)
                {
                    result.Data = apirResponse.Data.GetLeaseDetails(LeaseState.New);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the default or partly filled result is returned, so
                // callers see no exception.
                logger.Error(ex, $"GetUserContractAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Same shape as the code-and-pin lookup, but keyed by lease id; both ids are optional, and
        /// an absent one leaves its request field unset.
        /// </summary>
        public async Task<APIResponse<LeaseDetails>> GetUserContractAsync(long? contractId, long? residentId)
        {
            var result = new APIResponse<LeaseDetails>();
            try
            {
                var request = new GetUserContractRequest();

                if (contractId.HasValue)
                {
                    request.LeaseId = contractId.Value;
                }
                if (residentId.HasValue)
                {
                    request.ResidentId = residentId.Value;
                }

                var apirResponse = await contractService.GetUserContractAsync(request);
                result = new APIResponse<LeaseDetails>(apirResponse);
                if (apirResponse.IsSuccess && apirResponse.Data != null)
                {
                    result.Data = apirResponse.Data.GetLeaseDetails(LeaseState.New);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetUserContractAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Builds the resident's lease history from one reply holding four lease groups, each
        /// mapped with its own state. Incomplete maps to Incomplete, current to Active, paused to
        /// Paused and past to Past.
        /// </summary>
        public async Task<APIResponse<LeaseHistory>> GetLeaseHistoryAsync(long residentId)
        {
            var result = new APIResponse<LeaseHistory>();
            try
            {
                var getResidentLeaseResponse = await contractService.GetUserContractsAsync(residentId);
                result = new APIResponse<LeaseHistory>(getResidentLeaseResponse);
                if (getResidentLeaseResponse.IsSuccess && getResidentLeaseResponse.Data != null)
                {
                    result.Data = new LeaseHistory
                    {
                        Incomplete = getResidentLeaseResponse.Data.IncompleteLease.GetLeases(LeaseState.Incomplete),
                        Current = getResidentLeaseResponse.Data.CurrentLease.GetLeases(LeaseState.Active),
                        Paused = getResidentLeaseResponse.Data.PausedLease.GetLeases(LeaseState.Paused),
                        Previous = getResidentLeaseResponse.Data.PastLease.GetLeases(LeaseState.Past)
                    };
                    // The whole APIResponse, not just Data, is serialized into the "leases" item,
                    // and only after a successful mapping. If this write throws, the catch below
                    // logs it, but result already holds the mapped history and is still returned.
                    await LocalStore.SetStoreItem("leases", JsonConvert.SerializeObject(result));
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetLeaseHistoryAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<bool>> LinkContractAsync(long userId, long leaseId)
        {
            var result = new APIResponse<bool>();
            try
            {
                var linkContractRequest = new LinkContractRequest()
                {
                    ResidentId = userId,
                    LeaseId = leaseId,
                };

                var response = await contractService.LinkContractAsync(linkContractRequest);
                result = new APIResponse<bool>(response);
                // Linking has no payload, so Data simply repeats IsSuccess.
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"LinkContractAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<PlanTypes>> GetPlansAsync(long residentId, long contractId)
        {
            var result = new APIResponse<PlanTypes>();
            try
            {
                var getPlansResponse = await contractService.GetPlansAsync(residentId, contractId);
                result = new APIResponse<PlanTypes>(getPlansResponse);
                // Plans are mapped only when the reply has at least one entry; an empty array
                // leaves Data unset, just as a failed reply does.
                if (getPlansResponse.IsSuccess && getPlansResponse.Data != null && getPlansResponse.Data.Length > 0)
                {
                    result.Data = getPlansResponse.Data.GetPlanTypes();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetPlansAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Same mapping as GetPlansAsync, but for the plans offered for one customer payment rather
        /// than for a contract.
        /// </summary>
        public async Task<APIResponse<PlanTypes>> GetPaymentAvailablePlansAsync(long residentId, long customerPaymentId)
        {
            var result = new APIResponse<PlanTypes>();
            try
            {
                var getPlansResponse = await contractService.GetPaymentAvailablePlansAsync(residentId, customerPaymentId);
                result = new APIResponse<PlanTypes>(getPlansResponse);
                if (getPlansResponse.IsSuccess && getPlansResponse.Data != null && getPlansResponse.Data.Length > 0)
                {
                    result.Data = getPlansResponse.Data.GetPlanTypes();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetPaymentAvailablePlansAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Same mapping again, this time from the library's GetContractAvailablePlansAsync.
        /// </summary>
        public async Task<APIResponse<PlanTypes>> GetContractAvailablePlansAsync(long residentId, long contractId)
        {
            var result = new APIResponse<PlanTypes>();
            try
            {
                var getPlansResponse = await contractService.GetContractAvailablePlansAsync(residentId, contractId);
                result = new APIResponse<PlanTypes>(getPlansResponse);
                if (getPlansResponse.IsSuccess && getPlansResponse.Data != null && getPlansResponse.Data.Length > 0)
                {
                    result.Data = getPlansResponse.Data.GetPlanTypes();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetContractAvailablePlansAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Copies the chosen plan and payment method into an update request.
        /// GetCustomerPreferredPlanDatesJson is called twice, once kept as an object and once
        /// serialized to a JSON string, so both forms are sent. ApplyToFuturePayments travels as
        /// ApplyToFutureMonths.
        /// </summary>
        public async Task<APIResponse<bool>> UpdatePaymentOptionsAsync(UserPaymentOption userPaymentOption)
        {
            var result = new APIResponse<bool>();
            try
            {
                var updatePaymentOptionsRequest = new UpdatePaymentOptionsRequest()
                {
                    ResidentId = userPaymentOption.ResidentId,
                    ContractId = userPaymentOption.ContractId,
                    PlanId = userPaymentOption.PlanId,
                    BankAccountId = userPaymentOption.BankAccountId,
                    CardId = userPaymentOption.CardId,
                    GlobalPaymentId = userPaymentOption.GlobalPaymentId,
                    ApplyToFutureMonths = userPaymentOption.ApplyToFuturePayments,
                    PerPayment = userPaymentOption.PerPayment,
                    IsChangeDefaultPlan = userPaymentOption.IsChangeDefaultPlan,
                    PlanJson = JsonConvert.SerializeObject(userPaymentOption.GetCustomerPreferredPlanDatesJson()),
                    PlanJsonObject = userPaymentOption.GetCustomerPreferredPlanDatesJson()
                };

                var response = await contractService.UpdatePaymentOptionsAsync(updatePaymentOptionsRequest);
                result = new APIResponse<bool>(response);
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"UpdatePaymentOptionsAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Updates how a late payment is paid. CustomerPaymentId is sent as ResidentPaymentId and
        /// ResidentPaymentArrearsId is always 0. The plan, contract and future-month fields of
        /// UserPaymentOption are not used.
        /// </summary>
        public async Task<APIResponse<bool>> UpdateLatePaymentOptionsAsync(UserPaymentOption userPaymentOption)
        {
            var result = new APIResponse<bool>();
            try
            {
                var updatePaymentOptionsRequest = new UpdateLatePaymentOptionsRequest()
                {
                    ResidentId = userPaymentOption.ResidentId,
                    ResidentPaymentArrearsId = 0,
                    BankAccountId = userPaymentOption.BankAccountId,
                    CardId = userPaymentOption.CardId,
                    ResidentPaymentId = userPaymentOption.CustomerPaymentId,
                    GlobalPaymentId = userPaymentOption.GlobalPaymentId
                };

                var response = await contractService.UpdateLatePaymentOptionsAsync(updatePaymentOptionsRequest);
                result = new APIResponse<bool>(response);
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"UpdateLatePaymentOptionsAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Uses the same request type as UpdatePaymentOptionsAsync but also sends StartDate and
        /// CustomerPaymentId, and goes to the library's ApplyPlanChangeAsync instead.
        /// </summary>
        public async Task<APIResponse<bool>> ApplyPlanChangeAsync(UserPaymentOption userPaymentOption)
        {
            var result = new APIResponse<bool>();
            try
            {
                var updatePaymentOptionsRequest = new UpdatePaymentOptionsRequest()
                {
                    ContractId = userPaymentOption.ContractId,
                    PlanId = userPaymentOption.PlanId,
                    BankAccountId = userPaymentOption.BankAccountId,
                    CardId = userPaymentOption.CardId,
                    GlobalPaymentId = userPaymentOption.GlobalPaymentId,
                    ApplyToFutureMonths = userPaymentOption.ApplyToFuturePayments,
                    StartDate = userPaymentOption.StartDate,
                    PlanJsonObject = userPaymentOption.GetCustomerPreferredPlanDatesJson(),
                    IsChangeDefaultPlan = userPaymentOption.IsChangeDefaultPlan,
                    CustomerPaymentId = userPaymentOption.CustomerPaymentId,
                    ResidentId = userPaymentOption.ResidentId,
                    PerPayment = userPaymentOption.PerPayment,
                    PlanJson = JsonConvert.SerializeObject(userPaymentOption.GetCustomerPreferredPlanDatesJson())
                };

                var response = await contractService.ApplyPlanChangeAsync(updatePaymentOptionsRequest);
                result = new APIResponse<bool>(response);
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"ApplyPlanChangeAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<PaymentDetails>> GetPaymentDetailsAsync(long residentId, long paymentId, bool isLatePayment)
        {
            var result = new APIResponse<PaymentDetails>();
            try
            {
                // isLatePayment is passed straight to the library, and the reply is mapped with
                // GetPaymentDetails only on success with data.
                var getPaymentDetailsResponse = await contractService.GetPaymentDetailsAsync(residentId, paymentId, isLatePayment);
                result = new APIResponse<PaymentDetails>(getPaymentDetailsResponse);
                if (getPaymentDetailsResponse.IsSuccess && getPaymentDetailsResponse.Data != null)
                {
                    result.Data = getPaymentDetailsResponse.Data.GetPaymentDetails();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetPaymentDetailsAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<LatePaymentDetails>> GetLatePaymentDetailsAsync(long residentId, long paymentId)
        {
            var result = new APIResponse<LatePaymentDetails>();
            try
            {
                // Reads the details of a failed late payment through the library's
                // failed-late-payment call and maps them with GetLatePaymentDetails.
                var getPaymentDetailsResponse = await contractService.GetFailedLatePaymentDetailsAsync(residentId, paymentId);
                result = new APIResponse<LatePaymentDetails>(getPaymentDetailsResponse);
                if (getPaymentDetailsResponse.IsSuccess && getPaymentDetailsResponse.Data != null)
                {
                    result.Data = getPaymentDetailsResponse.Data.GetLatePaymentDetails();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetLatePaymentDetailsAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<PaymentHistories>> GetPaymentHistoryAsync(long contractId)
        {
            var result = new APIResponse<PaymentHistories>();
            try
            {
                var getPaymentHistoryResponse = await contractService.GetPaymentHistoryAsync(contractId);
                result = new APIResponse<PaymentHistories>(getPaymentHistoryResponse);
                if (getPaymentHistoryResponse.IsSuccess && getPaymentHistoryResponse.Data != null)
                {
                    result.Data = getPaymentHistoryResponse.Data.GetPaymentHistories();
                }
            } catch (Exception ex)
            {
                logger.Error(ex, $"GetPaymentHistoryAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<bool>> SubmitLatePaymentAsync(LatePaymentOption latePaymentOption)
        {
            var result = new APIResponse<bool>();
            try
            {
                // GlobalPaymentId is derived from the chosen PaymentMethodType by
                // GetGlobalPaymentId. The date is sent as text with a four-digit year, then
                // two-digit month and day, separated by dashes, so any time of day is dropped.
                var submitLatePayment = new SubmitFailedLatePaymentRequest()
                {
                    ResidentId = latePaymentOption.ResidentId,
                    BankAccountId = latePaymentOption.BankAccountId,
                    CardId = latePaymentOption.CardId,
                    CustomerPaymentId = latePaymentOption.PaymentId,
                    GlobalPaymentId = latePaymentOption.PaymentMethodType.GetGlobalPaymentId(),
                    Message = latePaymentOption.Message,
                    PaymentDate = latePaymentOption.PaymentDate.ToString("yyyy-MM-dd")
                };

                var response = await contractService.SubmitFailedLatePaymentAsync(submitLatePayment);
                result = new APIResponse<bool>(response);
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"SubmitLatePaymentAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Returns the library's invoice reply itself only when it succeeded with data. Otherwise
        /// the caller gets a fresh GetInvoiceResponse, and the library's message is not passed on.
        /// </summary>
        public async Task<GetInvoiceResponse> GetInvoiceDetailsAsync(GetInvoiceRequest getInvoiceRequest)
        {
            var result = new GetInvoiceResponse();
            try
            {
                var getInvoiceResponse = await contractService.GetInvoiceDetailsAsync(getInvoiceRequest);
                if (getInvoiceResponse.IsSuccess && getInvoiceResponse.Data != null)
                {
                    result = getInvoiceResponse;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"GetInvoiceDetailsAsync Failed");
            }
            return result;
        }
    }
}

/*
 * Adapts the bank-account library service to UI-facing APIResponse results, turning each library
 * reply into BankInformation models, booleans or passed-through responses. Every method has the
 * same shape. It starts with an empty result, calls the injected service inside a try, and maps
 * the reply. On any exception it logs and returns whatever result had been built so far, so a
 * failed service call reaches the caller as a result object rather than as an exception. No state
 * is shared between calls apart from the injected service and the logger.
 */
using TelriZa.Common;
using TelriZa.Library.DTO;
using TelriZa.Library.Services;
using TelriZa.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public class UIBankService : IUIBankService
    {
        private IBankAccountService bankAccountService;
        private ILogger logger = LogManager.GetLogger("UIBankService");

        public UIBankService(IBankAccountService accountService)
        {
            bankAccountService = accountService;
        }

        /// <summary>
        /// Returns the user's accounts, each mapped with GetBankInformation. When nothing throws,
        /// Data is set to an array on every path. A successful reply with three accounts gives
        /// three entries, while a failed or null-data reply gives an empty array rather than null.
        /// </summary>
        public async Task<APIResponse<BankInformation[]>> GetBankAccountsAsync(long userId)
        {
            var result = new APIResponse<BankInformation[]>();
            try
            {
                var response = await bankAccountService.GetBankAccountsAsync(userId);
                result = new APIResponse<BankInformation[]>(response);
                var data = new List<BankInformation>();
                if (response.IsSuccess && response.Data != null)
                {
                    foreach (var item in response.Data)
                    {
                        data.Add(item.GetBankInformation());
                    }
                }

                // A reply carrying code 622 is reported as successful whatever its own IsSuccess
                // says. The caller then sees success with the list mapped above, which is empty
                // when the inner reply had no data.
                if(response.Code == 622)
				{
                    result.IsSuccess = true;
				}    

                result.Data = data.ToArray();
            }
            catch (Exception ex)
            {
                // An exception from the call or the mapping is logged, and result is returned as
                // it stood: either the empty object or the wrapped reply without Data.
                logger.Error(ex, "GetBankAccountsAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Fetches one account for a resident. Data stays unset unless the reply succeeded with
        /// data, so callers check both IsSuccess and Data for null, as the late-payment screen
        /// does.
        /// </summary>
        public async Task<APIResponse<BankInformation>> GetBankAccountAsync(long residentId, long bankAccountid)
        {
            var result = new APIResponse<BankInformation>();
            try
            {
                var response = await bankAccountService.GetBankAccountAsync(residentId, bankAccountid);
                result = new APIResponse<BankInformation>(response);
                if (response.IsSuccess && response.Data != null)
                {
                    result.Data = response.Data.GetBankInformation();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "GetBankAccountAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<BankInformation>> AddBankAccountAsync(BankInformation bankInformation, long residentId)
        {
            var result = new APIResponse<BankInformation>();
            try
            {
                // The fixed "C" and 1 values are sent for every account, and the resident id goes
                // both into the request and into the separate argument.
                var request = new AddBankAccountRequest
                {
                    BankAccountNickName = bankInformation.NickName,
                    BankAccountHolderName = bankInformation.Name,
                    BankAccountType = bankInformation.AccountType,
                    BankRoutingNumber = bankInformation.RoutingNo,
                    BankAccountNumber = bankInformation.AccountNo,
                    CustomerOrAccountId = residentId,
                    CustomerOrAccount = "C",
                    PaymentType = 1
                };

                var response = await bankAccountService.AddBankAccountAsync(request, residentId);

                // This method builds its result field by field instead of wrapping the reply. On
                // success it maps the reply object itself, not a Data member, into
                // BankInformation. On failure only the Message is carried over.
                if (response.IsSuccess)
                {
                    result.IsSuccess = true;
                    result.Data = response.GetBankInformation();
                }
                else
                {
                    result.Message = response.Message;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "AddBankAccountAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<bool>> DeleteBankAccountAsync(long accountId, long residentId)
        {
            var result = new APIResponse<bool>();
            try
            {
                var request = new DeleteBankAccountRequest
                {
                    BankAccountId = accountId,
                    ResidentId = residentId
                };

                var response = await bankAccountService.DeleteBankAccountAsync(request);
                result = new APIResponse<bool>(response);
                // Data mirrors the reply's IsSuccess, so a failed delete reads as false.
                result.Data = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "DeleteBankAccountAsync Failed");
            }
            return result;
        }

        public async Task<APIResponse<bool>> CheckFuturePaymentAsync(long accountId, long residentId)
        {
            var result = new APIResponse<bool>();
            try
            {
                var response = await bankAccountService.CheckFuturePaymentAsync(accountId, residentId);
                result = new APIResponse<bool>(response);
                if (response.IsSuccess)
                {
                    result.Data = response.FuturePayments;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "CheckFuturePaymentAsync Failed");
            }
            return result;
        }

        /// <summary>
        /// Replaces an old account or card with a new bank account given as BankInformation and
        /// converted by GetBankAccountDetail. The library's BaseAPIResponse is returned directly;
        /// only when something throws does the caller get a fresh BaseAPIResponse.
        /// </summary>
        public async Task<BaseAPIResponse> ReplaceNewPaymentAsync(long oldAccountId, long oldCardId, BankInformation bankInformation, long residentId)
        {
            var result = new BaseAPIResponse();
            try
            {
                var request = new ReplaceNewPaymentRequest
                {
                    OldBankAccountId = oldAccountId,
                    OldCardId = oldCardId,
                    bankAccountDetailView = bankInformation.GetBankAccountDetail()
                };
                result = await bankAccountService.ReplaceNewPaymentAsync(request, residentId);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "ReplaceNewPaymentAsync Failed");
            }
            return result;
        }

        public async Task<BaseAPIResponse> ReplacePaymentAsync(long oldAccountId, long? newAccountId, long oldCardId, long? newCardId, PaymentMethodType paymentMethodType, long residentId)
        {
            var result = new BaseAPIResponse();
            try
            {
                var request = new ReplacePaymentRequest
                {
                    OldBankAccountId = oldAccountId,
                    OldCardId = oldCardId
                };

                // For BankAccount, both new ids are sent with null replaced by 0, so newAccountId
                // 15 and newCardId null send 15 and 0. For CheckFreePay, neither new id is set and
                // GlobalPaymentId is set to 1. Any other type sends only the old ids.
                if (paymentMethodType == PaymentMethodType.BankAccount)
                {
                    request.NewBankAccountId = (newAccountId != null) ? newAccountId.Value : 0;
                    request.NewCardId = (newCardId != null) ? newCardId.Value : 0;
                }
                else if(paymentMethodType == PaymentMethodType.CheckFreePay)
				{
                    request.GlobalPaymentId = 1;
				}

                var response = await bankAccountService.ReplacePaymentAsync(request, residentId);
                result = response;
                result.IsSuccess = response.IsSuccess;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "ReplacePaymentAsync Failed");
            }
            return result;
        }
    }
}

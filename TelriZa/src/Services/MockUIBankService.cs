/*
 * Simulates the bank and card payment service in memory, keeping accounts and cards in lists that
 * live as long as the instance. Each method waits Constants.MOCK_SERVICE_WAIT_TIME to imitate
 * network latency and then reports success, so callers' error paths are never exercised. Accounts
 * added through AddBankAccountAsync or ReplaceNewPaymentAsync, and the sample account seeded by
 * GetBankAccountAsync, all appear in GetBankAccountsAsync and can be removed by
 * DeleteBankAccountAsync.
 */
using TelriZa.Library.Common;
using TelriZa.Library.Services;
using TelriZa.Common;
using TelriZa.Models;
using TelriZa.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public class MockUIBankService : IUIBankService
    {
        private List<BankInformation> accounts;
        private List<CardInformation> cards;

        public MockUIBankService()
        {
            accounts = new List<BankInformation>();
            cards = new List<CardInformation>();
        }

        public async Task<APIResponse<BankInformation>> AddBankAccountAsync(BankInformation bankInformation, long userId)
        {
            // The Id comes from DateTime.Now.Ticks, so it is a large time-based value unrelated to
            // list position; AccountType is normalized so that "C" becomes the checking label and
            // any other code, including null, becomes the savings label.
            var account = new BankInformation
            {
                Id = DateTime.Now.Ticks,
                AccountNo = bankInformation.AccountNo,
                AccountType = bankInformation.AccountType == "C" ? StringResources.ACCOUNT_TYPE_CHECKING : StringResources.ACCOUNT_TYPE_SAVINGS,
                NickName = bankInformation.NickName,
                Name = bankInformation.Name,
                PaymentType = bankInformation.PaymentType,
                RoutingNo = bankInformation.RoutingNo
            };
            // The account is added before the delay, so a GetBankAccountsAsync call running during
            // the wait already sees it.
            accounts.Add(account);
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<BankInformation>(new APIResponse { Status= "success" })
            {
                Data = account
            };
        }

        public async Task<APIResponse<CardInformation>> AddDebitCreditCardAsync(CardInformation cardInformation, long userId)
        {
            // The caller's own object is stored, so any later change the caller makes to it also
            // changes the stored card.
            cards.Add(cardInformation);
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<CardInformation>(new APIResponse { Status = "success" }) { Data = cardInformation };
        }

        public async Task<APIResponse<bool>> CheckFuturePaymentAsync(long accountId, long residentId)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            // Always reports that no future payments exist, whatever account is passed.
            return new APIResponse<bool>(new APIResponse { Status = "success" }) { Data = false };
        }

        public async Task<APIResponse<bool>> DeleteBankAccountAsync(long accountId, long userId)
        {
            // A missing Id is not an error: the list is left unchanged and the response still
            // carries Data = true.
            var account = accounts.FirstOrDefault(i => i.Id == accountId);
            if(account!=null)
            {
                accounts.Remove(account);
            }
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<bool>(new APIResponse { Status = "success" }) { Data = true };
        }

        public async Task<APIResponse<BankInformation>> GetBankAccountAsync(long residentId, long accountId)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            var response = new APIResponse<BankInformation>(new APIResponse { Status = "success" });
            BankInformation account = null;
            // Id 1234 is the one sample account: the first request creates it and adds it to the
            // list, and later requests return that same instance, so it also appears in
            // GetBankAccountsAsync.
            if (accountId == 1234)
            {
                account = accounts.Where(i => i.Id == accountId).FirstOrDefault();
                if (account == null)
                {
                    account = new BankInformation
                    {
                        Id = accountId,
                        AccountNo = "12345",
                        RoutingNo = "123456789",
                        AccountType = "Checking",
                        NickName = "Jordan's Checking",
                        Name = "Jordan Sample",
                        PaymentType = ""
                    };
                    accounts.Add(account);
                }
            }
            else
            {
                // For any other Id, an unknown account gives Data = null while Status stays
                // "success".
                account = accounts.Where(i => i.Id == accountId).FirstOrDefault();
            }
            response.Data = account;
            return response;
        }

        public async Task<APIResponse<BankInformation[]>> GetBankAccountsAsync(long residentId)
        {
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            return new APIResponse<BankInformation[]>(new APIResponse { Status = "success" })
            {
                // ToArray returns a snapshot, so later adds or deletes do not change an array that
                // has already been returned.
                Data = accounts.ToArray()
            };
        }

        public async Task<BaseAPIResponse> ReplaceNewPaymentAsync(long oldAccountId, long oldCardId, BankInformation bankInformation, long residentId)
        {
            // The Id is the list count before the add; with two stored accounts, for example, the
            // new one gets Id 2. AccountType is mapped the same way as in AddBankAccountAsync.
            var account = new BankInformation
            {
                Id = accounts.Count,
                AccountNo = bankInformation.AccountNo,
                AccountType = bankInformation.AccountType == "C" ? StringResources.ACCOUNT_TYPE_CHECKING : StringResources.ACCOUNT_TYPE_SAVINGS,
                NickName = bankInformation.NickName,
                Name = bankInformation.Name,
                PaymentType = bankInformation.PaymentType,
                RoutingNo = bankInformation.RoutingNo
            };
            accounts.Add(account);
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            // Unlike the other methods, this returns a BaseAPIResponse with IsSuccess set instead
            // of an APIResponse with Status.
            var response = new BaseAPIResponse();
            response.IsSuccess = true;
            return response;
        }

        public async Task<BaseAPIResponse> ReplacePaymentAsync(long oldAccountId, long? newAccountId, long oldCardId, long? newCardId, PaymentMethodType paymentMethodType, long residentId)
        {
            // No list is changed; the call only waits and then reports success.
            await Task.Delay(Constants.MOCK_SERVICE_WAIT_TIME);
            var response = new BaseAPIResponse();
            response.IsSuccess = true;
            return response;
        }
    }
}

/*
 * Xunit tests of a resident's payment sources against the shared test server: bank accounts
 * through BankAccountService and cards through PaymentGatewayService. Each test links its own
 * lease, adds a source and puts it on a plan. It then checks that the source, now carrying future
 * payments, can't be deleted until ReplaceNewPaymentAsync or ReplacePaymentAsync has moved those
 * payments elsewhere. Card setup posts card data with the client secret straight to the server's
 * confirm endpoint through a plain HttpClient.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelriZa.Library.DTO;
using Xunit;

namespace TelriZa.Tests.Api
{
    [Collection("api")]
    public class PaymentMethodTests
    {
        readonly ApiFixture fixture;

        public PaymentMethodTests(ApiFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Only the routing and account numbers vary; every other field is the same for each
        /// account the tests add.
        /// </summary>
        static AddBankAccountRequest Bank(long residentId, string routing, string number) => new AddBankAccountRequest
        {
            BankAccountNickName = "Rent account", BankAccountHolderName = "Sam Lee", BankAccountType = "C", BankRoutingNumber = routing,
            BankAccountNumber = number, CustomerOrAccount = "C", CustomerOrAccountId = residentId, PaymentType = 1
        };

        [Fact]
        public async Task BankAccountsAreAddedCheckedReplacedAndDeleted()
        {
            var s = await fixture.SignUpWithLeaseAsync("MC2H6R5", "60924");
            // 123456789 must be refused and 011000015 accepted. By the ABA routing checksum, with
            // weights 3, 7, 1, the first sums to 159 and the second to 20, and only 20 is a
            // multiple of 10.
            Assert.False((await s.Banks.AddBankAccountAsync(Bank(s.Id, "123456789", "000123456789"), s.Id)).IsSuccess);
            var added = await s.Banks.AddBankAccountAsync(Bank(s.Id, "011000015", "000123456789"), s.Id);
            Assert.True(added.IsSuccess);
            Assert.Equal("Rent account", Assert.Single((await s.Banks.GetBankAccountsAsync(s.Id)).Data).BankAccountNickName);
            Assert.Equal("011000015", (await s.Banks.GetBankAccountAsync(s.Id, added.BankAccountId)).Data.RoutingNumber);
            // Before any plan uses it, the account has no future payments. Once plan 11 on day 1
            // pays from it, it has them, and deleting it must fail.
            Assert.False((await s.Banks.CheckFuturePaymentAsync(added.BankAccountId, s.Id)).FuturePayments);

            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(ApiFixture.Plan(s, 11, 1, bank: added.BankAccountId))).IsSuccess);
            Assert.True((await s.Banks.CheckFuturePaymentAsync(added.BankAccountId, s.Id)).FuturePayments);
            var delete = new DeleteBankAccountRequest { ResidentId = s.Id, BankAccountId = added.BankAccountId };
            Assert.False((await s.Banks.DeleteBankAccountAsync(delete)).IsSuccess);

            var replacement = new BankAccountDetailViewObject { BankAccountHolderName = "Sam Lee", BankAccountType = "S", RoutingNumber = "021000021", BankAccountNumber = "987654321" };
            // Replacing with a new account moves the payments to it. Afterwards the old id can't
            // be read, one account remains, and the current lease's summary names the new one. The
            // reply's Content is the failure message.
            var replaced = await s.Banks.ReplaceNewPaymentAsync(new ReplaceNewPaymentRequest { OldBankAccountId = added.BankAccountId, bankAccountDetailView = replacement }, s.Id);
            Assert.True(replaced.IsSuccess, replaced.Content);
            Assert.False((await s.Banks.GetBankAccountAsync(s.Id, added.BankAccountId)).IsSuccess);
            var now = Assert.Single((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
            Assert.Equal(now.BankAccountId, (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].AdditionalDetails.BankAccountId);

            // Moving the payments to global payment 1 also removes the replaced account, as the
            // empty list at the end shows. The spare account has nothing scheduled, so it can be
            // deleted.
            var cash = await s.Banks.ReplacePaymentAsync(new ReplacePaymentRequest { OldBankAccountId = now.BankAccountId, GlobalPaymentId = 1 }, s.Id);
            Assert.True(cash.IsSuccess, cash.Content);
            var spare = await s.Banks.AddBankAccountAsync(Bank(s.Id, "011000015", "555566667777"), s.Id);
            Assert.True((await s.Banks.DeleteBankAccountAsync(new DeleteBankAccountRequest { ResidentId = s.Id, BankAccountId = spare.BankAccountId })).IsSuccess);
            Assert.Empty((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
        }

        [Fact]
        public async Task CardsAreConfirmedWithTheClientSecretCheckedAndDeleted()
        {
            var s = await fixture.SignUpWithLeaseAsync("MC3B8V4", "19582");
            // Stripe publishable keys begin with pk_.
            Assert.StartsWith("pk_", (await s.Gateway.GetPublicKeyAsync()).PublicKey);
            string secret = (await s.Gateway.GetClientSecretAsync()).ClientSecret;

            // Confirm reports only whether the HTTP status was a success. The expiry is December
            // two years ahead, so it stays valid whatever the date.
            using var http = new HttpClient();
            async Task<bool> Confirm(string number) => (await http.PostAsync(fixture.Api.BaseUrl + "/v5/stripe/confirmcard", new StringContent(JsonConvert.SerializeObject(new
            {
                clientSecret = secret, cardNumber = number, expMonth = 12, expYear = DateTime.Today.Year + 2, cvc = "123"
            }), Encoding.UTF8, "application/json"))).IsSuccessStatusCode;
            // A number failing the Luhn check (last digit 1 instead of 2) must be refused and the
            // valid one accepted. The same client secret must be refused on its second use.
            Assert.False(await Confirm("4242424242424241"));
            Assert.True(await Confirm("4242424242424242"));
            Assert.False(await Confirm("4242424242424242"));

            // The single confirmed card shows the last four digits, 4242, and month 12 from the
            // posted data.
            var card = Assert.Single((await s.Gateway.GetCardsAsync(s.Id)).Data);
            Assert.Equal(("4242", "12"), (card.CardLast4Digits, card.CardExpiryMonth));
            Assert.Equal(card.CardNickName, (await s.Gateway.GetCardDetailsAsync(card.CardId, s.Id)).Data.CardNickName);
            // Plan 21 on day 10 paid by the card gives it future payments, so deletion fails until
            // ReplacePaymentAsync moves them to global payment 1. That also removes the card.
            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(ApiFixture.Plan(s, 21, 10, card: card.CardId))).IsSuccess);
            Assert.True((await s.Gateway.CheckFutureCardPaymentAsync(card.CardId, s.Id)).IsFuturePayment);
            Assert.False((await s.Gateway.DeleteCardAccountAsync(card.CardId, s.Id)).IsSuccess);

            Assert.True((await s.Banks.ReplacePaymentAsync(new ReplacePaymentRequest { OldCardId = card.CardId, GlobalPaymentId = 1 }, s.Id)).IsSuccess);
            Assert.Empty((await s.Gateway.GetCardsAsync(s.Id)).Data);
            // A made-up token must not list the resident's cards.
            Assert.False((await fixture.Session("e30.e30.").Gateway.GetCardsAsync(s.Id)).IsSuccess);
        }
    }
}

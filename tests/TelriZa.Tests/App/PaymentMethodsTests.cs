/*
 * Drives the app through the phone harness to test listing, adding, removing and replacing a
 * resident's bank accounts and cards. Each test checks both the screen text and what the backend
 * holds afterwards. Setup seeds methods straight through the API clients: AddBankAsync and
 * AddCardAsync add them, and PlanOnAsync links a lease and saves a plan. The tests then run action
 * scripts built from ToPaymentMethods, BankForm and CardForm through Do. The constructor ignores
 * the shared fixture and passes OwnBackend() with ownBackend set, so PhoneTest.Dispose also shuts
 * that backend down after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelriZa.Library.DTO;
using TelriZa.Tests.Api;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>Jobs 21–26: payment methods, as a resident reaches them from Settings and the plan page.</summary>
    public class PaymentMethodsTests : PhoneTest
    {
        /// <summary>Each test has a backend stand-in of its own, so the seeded lease it links is free.</summary>
        public PaymentMethodsTests(ApiFixture shared) : base(OwnBackend(), true)
        {
        }

        /// <summary>
        /// Opens the payment methods list from the home tabs, and tests append further steps to it.
        /// </summary>
        static readonly string[] ToPaymentMethods = { "tap Settings", "tap Payment Methods" };

        /// <summary>
        /// Fills every bank field and types the same number into both account fields so the
        /// confirmation matches, then taps the form's switch. It does not submit, because callers
        /// add a submit tap whose label differs: Add Bank Account or Replace Bank Account.
        /// </summary>
        static string[] BankForm(string nick, string routing, string number) => new[]
        {
            $"type \"Account Nickname\" {nick}", "type \"Account Holder Name\" Sam Lee", $"type \"Routing Number\" {routing}",
            $"type \"Account Number\" {number}", $"type \"Confirm Account Number\" {number}", "tap switch"
        };

        /// <summary>
        /// Names the card and taps both authorization texts but enters no card number. That is left
        /// to a separate "card" action, so Job23 can first submit the form with the number empty.
        /// </summary>
        static readonly string[] CardForm = { "type \"Card Nickname\" Blue card", "tap I authorize payments from this account for my rent.",
            "tap I authorize payments from this card for my rent." };

        /// <summary>
        /// Adds the account through the backend rather than the app and returns its id, which
        /// PlanOnAsync uses as the plan's payer. The nickname is what the list shows.
        /// </summary>
        async Task<long> AddBankAsync(Session s, string nick) => (await s.Banks.AddBankAccountAsync(new AddBankAccountRequest
        {
            BankAccountNickName = nick, BankAccountHolderName = "Sam Lee", BankAccountType = "C", BankRoutingNumber = "011000015",
            BankAccountNumber = "000123456789", CustomerOrAccount = "C", CustomerOrAccountId = s.Id, PaymentType = 1
        }, s.Id)).BankAccountId;

        async Task<long> AddCardAsync(Session s)
        {
            // A client secret from the gateway client must come first, because the confirm request
            // below carries it.
            string secret = (await s.Gateway.GetClientSecretAsync()).ClientSecret;
            using var http = new HttpClient();
            // These card details set what later checks expect: last four 4444 and year 2040 on the
            // detail page, and "Work card ...4444" on the removal page.
            var body = JsonConvert.SerializeObject(new { clientSecret = secret, cardNumber = "5555555555554444", expMonth = 11, expYear = 2040, cvc = "321", nickName = "Work card" });
            // Posts to the test's own backend address, as the app's card confirmation would.
            Assert.True((await http.PostAsync(Backend.Api.BaseUrl + "/v5/stripe/confirmcard", new StringContent(body, Encoding.UTF8, "application/json"))).IsSuccessStatusCode);
            // Single throws unless the resident has exactly one card, so this helper works once
            // per resident.
            return (await s.Gateway.GetCardsAsync(s.Id)).Data.Single().CardId;
        }

        /// <summary>Links a seeded lease and saves a plan paid by the given bank account; the app restarts to show it.</summary>
        async Task PlanOnAsync(Session s, long bank)
        {
            // The seeded lease id and PIN can be linked to one resident only, which is why each
            // test has a backend of its own; the id is stored on the session for Plan.
            s.LeaseId = await ApiFixture.LinkLeaseAsync(s, "MC7F5J3", "74609");
            // The plan is saved through the API with the given bank account as its payer.
            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(ApiFixture.Plan(s, 11, 1, bank: bank))).IsSuccess);
            // Start restarts the app but keeps the data folder, so the resident stays signed in
            // and the dashboard is loaded anew.
            Start();
        }

        /// <summary>
        /// Returns the first line after the "Payment Method" label, that is, the value shown under
        /// it. For example "Payment Method\n  Work card" gives "Work card". If the label is
        /// missing, First throws and the test fails.
        /// </summary>
        static string DashboardMethod(string screen) => screen.Split('\n').Select(l => l.Trim()).SkipWhile(l => l != "Payment Method").Skip(1).First();

        [Fact]
        public async Task Job21_PaymentMethodsListBanksAndCardsAndOpenTheirDetails()
        {
            var s = await SignInAsync();
            await AddBankAsync(s, "Rent account");
            await AddCardAsync(s);

            var list = Do(ToPaymentMethods);
            Assert.Contains("== PaymentMethodsPage", list);
            // Checks the list order: bank accounts first, then cards, then the Add Method entry.
            Assert.True(list.IndexOf("> Rent account") < list.IndexOf("> Work card") && list.IndexOf("> Work card") < list.IndexOf("> Add Method"), list);
            // The bank's detail page shows the routing number that AddBankAsync saved.
            Assert.Contains("011000015", Do("tap Rent account"));
            // Back returns to the list before the card is opened.
            var card = Do("tap Back", "tap Work card");
            Assert.Contains("== CardDetailsPage", card);
            Assert.Contains("4444", card);
            Assert.Contains("2040", card);
        }

        [Fact]
        public async Task Job22_BankAccountAddedFromSettingsIsSavedAndListed()
        {
            var s = await SignInAsync();
            var form = Do(ToPaymentMethods.Concat(new[] { "tap Add Method", "tap Add Bank Account" }).Concat(BankForm("Rent account", "021000021", "987654321")).ToArray());
            // With every field filled and the confirmation matching, the submit button is enabled.
            Assert.Contains("> [button] Add Bank Account", form);
            Assert.Contains("printed at the bottom of your checks", Do("tap Where do I find my account number?"));
            // A confirmation one digit short disables the button again.
            Assert.Contains("> [button, disabled] Add Bank Account", Do("type \"Confirm Account Number\" 98765432"));

            // Restores the confirmation but sets a routing number the app refuses.
            Do("type \"Confirm Account Number\" 987654321", "type \"Routing Number\" 121000359", "tap Add Bank Account");
            Assert.Contains("The routing number is not valid", Screen());
            // OK closes the alert, and a valid routing number then saves the account and returns
            // to the list.
            var list = Do("answer OK", "type \"Routing Number\" 021000021", "tap Add Bank Account");
            Assert.Contains("== PaymentMethodsPage", list);
            Assert.Contains("> Rent account", list);
            var saved = Assert.Single((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
            // The backend holds one account with the typed routing number and account type "C".
            Assert.Equal(("021000021", "C"), (saved.RoutingNumber, saved.AccountType));
        }

        [Fact]
        public async Task Job22And23_MethodsAddedOnThePlanPageAreSelectedAndTheChosenOneIsSaved()
        {
            var s = await SignInAsync();
            // Links the lease in the app and follows the plan page's own path to adding a method.
            Do("tap Link Lease", "type EntryLeaseID MC7F5J3", "type EntryPin 74609", "tap Next", "tap Confirm Information", "tap Set Up Payment", "tap Add Payment Method", "tap Add Bank Account");
            Assert.Contains("> Rent account", Do(BankForm("Rent account", "011000015", "000123456789").Append("tap Add Bank Account").ToArray()));
            // After the card is saved, the plan page shows the new card as the chosen method.
            Assert.Contains("> Blue card", Do(new[] { "tap Rent account", "tap Add Card" }.Concat(CardForm).Append("card 4242424242424242 12/35 123").Append("tap Continue").ToArray()));
            // Back from the selection page after switching to the bank keeps the bank, with its own id.
            Assert.Contains("> Rent account", Do("tap Blue card", "tap Rent account", "tap Rent account", "tap Back"));
            // Submitting saves the plan with the chosen method.
            Assert.Contains("== AccountSetupSuccessPage", Do("tap Submit"));
            var lease = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].AdditionalDetails;
            // The lease records the bank's id and a CardId of 0, so the plan saved the bank and
            // not the card.
            Assert.Equal((Assert.Single((await s.Banks.GetBankAccountsAsync(s.Id)).Data).BankAccountId, 0L), (lease.BankAccountId, lease.CardId));
        }

        [Fact]
        public async Task Job23_CardFormChecksTheCardThenTheSavedCardIsListed()
        {
            var s = await SignInAsync();
            Do(ToPaymentMethods.Concat(new[] { "tap Add Method", "tap Add Card" }).Concat(CardForm).ToArray());

            // Continue with no number entered raises an alert.
            Assert.Contains("Your card number is empty", Do("tap Continue"));
            // A number one digit off from the accepted one is refused.
            Assert.Contains("Your card number is invalid.", Do("answer OK", "card 4242 4242 4242 4241 12/35 123", "tap Continue"));
            // The refused attempts saved no card.
            Assert.Empty((await s.Gateway.GetCardsAsync(s.Id)).Data);

            // The "card" action takes the number with spaces.
            var list = Do("answer OK", "card 4242 4242 4242 4242 12/35 123", "tap Continue");
            Assert.Contains("== PaymentMethodsPage", list);
            Assert.Contains("> Blue card", list);
            var card = Assert.Single((await s.Gateway.GetCardsAsync(s.Id)).Data);
            // The backend keeps the nickname, last four digits and expiry month.
            Assert.Equal(("Blue card", "4242", "12"), (card.CardNickName, card.CardLast4Digits, card.CardExpiryMonth));
            // Opening the form again starts with an empty number, so the previous card does not
            // carry over.
            Assert.Contains("Your card number is empty", Do(new[] { "tap Add Method", "tap Add Card" }.Concat(CardForm).Append("tap Continue").ToArray()));
        }

        [Fact]
        public async Task Job24_MethodsWithoutScheduledPaymentsAreRemovedAfterAsking()
        {
            var s = await SignInAsync();
            await AddBankAsync(s, "Rent account");
            await AddCardAsync(s);
            Do(ToPaymentMethods);

            // With no plan using it, removing the bank only asks for confirmation.
            Assert.Contains("Remove this bank account?", Do("tap Rent account", "tap Remove Account"));
            // Confirming removes the bank from the list, and the card is removed the same way.
            Assert.DoesNotContain("Rent account", Do("answer Remove Account"));
            Assert.Contains("Remove this card?", Do("tap Work card", "tap Remove Card"));
            var list = Do("answer Remove Card");
            Assert.DoesNotContain("Work card", list);
            Assert.Empty((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
            Assert.Empty((await s.Gateway.GetCardsAsync(s.Id)).Data);
        }

        [Fact]
        public async Task Job25_ScheduledPaymentsMoveToTheChosenMethodAndTheOldOneGoes()
        {
            var s = await SignInAsync();
            var bank = await AddBankAsync(s, "Rent account");
            await AddCardAsync(s);
            await PlanOnAsync(s, bank);
            // The bank pays a plan, so removing it opens a page listing the other methods to move
            // payments to.
            var remove = Do(ToPaymentMethods.Concat(new[] { "tap Rent account", "tap Remove Account" }).ToArray());
            Assert.Contains("== RemoveAccountPage", remove);
            Assert.Contains("> Work card ...4444", remove);
            // Choosing the card moves the payments and returns to the list.
            Assert.Contains("== PaymentMethodsPage", Do("tap Work card ...4444"));
            // The home dashboard now shows the card as the payment method.
            Assert.Equal("Work card", DashboardMethod(Do("tap Home")));
            Assert.Empty((await s.Banks.GetBankAccountsAsync(s.Id)).Data);

            // The card is now the only method, so removing it leads to a replacement bank form,
            // given a routing number the app refuses.
            Do(ToPaymentMethods.Concat(new[] { "tap Work card", "tap Remove Card", "tap Replace Bank Account" }).Concat(BankForm("New account", "121000359", "987654321")).ToArray());
            Assert.Contains("The routing number is not valid", Do("tap Replace Bank Account"));
            // After the corrected number, the new account replaces the card and the app returns to
            // the list.
            Assert.Contains("== PaymentMethodsPage", Do("answer OK", "type \"Routing Number\" 021000021", "tap Replace Bank Account"));
            Assert.Equal("New account", DashboardMethod(Do("tap Home")));
            Assert.Empty((await s.Gateway.GetCardsAsync(s.Id)).Data);
            var now = Assert.Single((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
            Assert.Equal("C", now.AccountType);
            // The lease is now paid from the new account's id.
            Assert.Equal(now.BankAccountId, (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].AdditionalDetails.BankAccountId);
        }

        [Fact]
        public async Task Job26_CheckFreePayTakesOverScheduledPaymentsAndFindsAgents()
        {
            var s = await SignInAsync();
            // The plan is paid from a bank account, so removing it later offers replacements.
            await PlanOnAsync(s, await AddBankAsync(s, "Rent account"));
            var agents = Do(ToPaymentMethods.Concat(new[] { "tap What is CheckFree Pay?" }).ToArray());
            Assert.Contains("Find MoneyGram Agent", agents);
            // The phone writes the links it opens to the console, so console output is captured
            // here. The finally block restores it even when a tap fails.
            var console = Console.Out;
            var opened = new StringWriter();
            Console.SetOut(opened);
            try { Do("tap Find MoneyGram Agent", "tap Support Center"); }
            finally { Console.SetOut(console); }
            // Both entries open in the browser and none goes to the launcher.
            Assert.Contains("[browser] https://www.moneygram.com", opened.ToString());
            Assert.Contains("[browser] https://support.example/", opened.ToString());
            Assert.DoesNotContain("[launcher]", opened.ToString());

            // The white chevron leads back to the list, and the bank's removal page offers the
            // global payment option as a replacement.
            Assert.Contains("> CheckFree Pay", Do("tap chevron_left_white.png", "tap Rent account", "tap Remove Account"));
            Do("tap CheckFree Pay");
            Assert.Equal("CheckFree Pay", DashboardMethod(Do("tap Home")));
            var lease = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].AdditionalDetails;
            // Bank and card ids are 0 and GlobalPaymentId is 1, so the plan now uses the global
            // option.
            Assert.Equal((0L, 0L, 1L), (lease.BankAccountId, lease.CardId, lease.GlobalPaymentId));
            Assert.Empty((await s.Banks.GetBankAccountsAsync(s.Id)).Data);
        }
    }
}

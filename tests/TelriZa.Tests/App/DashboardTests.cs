/*
 * Checks the resident's home tab on the simulated phone: the dashboard and its paging, payment
 * details, the help flow, late and failed payments, history and the invoice. ResidentAsync builds
 * the resident through the backend: it can link a seeded lease, add a bank account and save a plan
 * while the backend's PaymentOutcome setting is set, then signs in on the phone. Tests then
 * compare the screen text with dashboard data read through the API with LeaseAsync. Day and Rows
 * put dates and screen lines into the form the screen uses. xUnit calls DisposeAsync after each
 * test, through IAsyncLifetime, to delete the resident and free the lease.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Tests.Api;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>Jobs 15–20: the home tab, payment details, the help flow, late and failed payments, history, the invoice.</summary>
    public class DashboardTests : PhoneTest, IAsyncLifetime
    {
        /// <summary>
        /// The address the seeded lease MC4K7Q2 shows on screen.
        /// </summary>
        const string Unit = "100 Maple Avenue, Unit 101";
        /// <summary>
        /// Fixed to en-US so month names and number formats match the screen on any machine.
        /// </summary>
        static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");
        /// <summary>
        /// Set by ResidentAsync. A test that deletes the account itself sets this back to null, so
        /// DisposeAsync does not delete twice.
        /// </summary>
        Session resident;

        public DashboardTests(ApiFixture backend) : base(backend)
        {
        }

        /// <summary>
        /// No set-up is needed before a test. ResidentAsync does it inside each test.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>Deleting the resident frees the seeded lease for the next test.</summary>
        public async Task DisposeAsync()
        {
            // Skipped when the test made no resident or already deleted it.
            if (resident != null)
                await resident.Users.DeleteAccount(ApiFixture.Password);
        }

        /// <summary>A resident with the lease linked (code given) and a plan paid by CheckFree Pay (plan given), signed in on the phone.</summary>
        async Task<Session> ResidentAsync(string code = "MC4K7Q2", string pin = "48213", long plan = 11, string outcome = null, bool bank = false)
        {
            var email = $"home{Guid.NewGuid():N}@example.com";
            // With a null code the resident signs up without any lease.
            resident = code == null ? await Backend.SignUpAsync(true, email) : await Backend.SignUpWithLeaseAsync(code, pin, email);
            // The fixed bank details are saved through the API. The account's nickname, "Rent
            // account", is what the help-flow test taps.
            if (bank)
                Assert.True((await resident.Banks.AddBankAccountAsync(new AddBankAccountRequest
                {
                    BankAccountNickName = "Rent account", BankAccountHolderName = "Sam Lee", BankAccountType = "C", BankRoutingNumber = "011000015",
                    BankAccountNumber = "000123456789", CustomerOrAccount = "C", CustomerOrAccountId = resident.Id, PaymentType = 1
                }, resident.Id)).IsSuccess);
            // A plan of 0 saves no plan, so the lease stays without one.
            if (plan != 0)
            {
                // Plan 11 is saved with date1 1, and any other plan with 0. Plan 41 also gets
                // Dayofweek 5.
                var request = ApiFixture.Plan(resident, plan, plan == 11 ? 1 : 0, global: 1);
                request.PlanJsonObject.Dayofweek = plan == 41 ? 5 : 0;
                // The outcome is set only around this save and reset in finally, so the "late" and
                // "failed" tests find such payments while later saves are unaffected.
                Backend.Api.Settings.PaymentOutcome = outcome;
                try
                {
                    Assert.True((await resident.Contracts.UpdatePaymentOptionsAsync(request)).IsSuccess);
                }
                finally
                {
                    Backend.Api.Settings.PaymentOutcome = null;
                }
            }
            SignInOnPhone(email);
            return resident;
        }

        async Task<LeaseInformationDTO> LeaseAsync(Session s)
        {
            var dashboard = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard;
            // Single throws unless the resident has exactly one lease among the current and failed
            // ones.
            return dashboard.CurrentLeases.Concat(dashboard.FailedLeases).Single();
        }

        /// <summary>
        /// Example: 1 May becomes "May 1", the label the screen's payment rows and calendar use.
        /// </summary>
        static string Day(DateTime date) => date.ToString("MMM d", Us);

        /// <summary>
        /// Counts lines that are exactly "&gt; " followed by a dollar amount with cents, such as
        /// "&gt; $1,250.00", allowing a trailing \r. Each one is a payment row.
        /// </summary>
        static int Rows(string screen) => Regex.Matches(screen, @"^> \$[\d,]+\.\d\d\r?$", RegexOptions.Multiline).Count;

        [Theory]
        [InlineData(null, null, "== HomePage")]
        [InlineData("MC4K7Q2", "48213", "== HomePage")]
        [InlineData("MC9P1L8", "37450", "== NoLeasesPage")]
        public async Task HomeTabShowsTheWelcomeOrNoLeasesPageWithoutACurrentLease(string code, string pin, string page)
        {
            // With no plan saved, a resident without a lease and one with MC4K7Q2 both see
            // HomePage, while MC9P1L8 gives NoLeasesPage.
            await ResidentAsync(code, pin, plan: 0);

            Assert.Contains(page, Screen());
        }

        [Fact]
        public async Task DashboardShowsTheLeaseAndPagesItsUpcomingPayments()
        {
            var s = await ResidentAsync(plan: 41);
            int all = (await LeaseAsync(s)).Upcomingpayments.Length;
            // More than six payments are needed for See All to show more rows than See More.
            Assert.True(all > 6);

            var screen = Screen();
            Assert.Contains("== DashboardPage", screen);
            Assert.Contains(Unit, screen);
            Assert.Matches(@"\| (\d+ days?|Due today)", screen);
            Assert.Contains("fourpay", screen);
            Assert.Contains("CheckFree Pay", screen);
            // The list starts at 2 rows, See More shows 6, See All shows every payment, and Hide
            // goes back to 2.
            Assert.Equal(2, Rows(screen));
            Assert.Equal(6, Rows(screen = Do("tap See More")));
            Assert.Equal(all, Rows(screen = Do("tap See All")));
            Assert.Contains("Hide", screen);
            Assert.Equal(2, Rows(screen = Do("tap Hide")));
            Assert.Contains("See More", screen);
        }

        [Fact]
        public async Task LatePaymentDetailsTakeTheArrearsPathAndOthersTheRegularOne()
        {
            var s = await ResidentAsync(outcome: "late");
            var rows = (await LeaseAsync(s)).Upcomingpayments;

            // The first payment is the late one: $1,250.00 rent plus a $25.00 fee gives $1,275.00.
            var late = Do($"tap {Day(rows[0].PaymentDate)}");
            Assert.Contains("== PaymentDetailsPage", late);
            Assert.Contains("Late Fee", late);
            Assert.Contains("$25.00", late);
            Assert.Contains("$1,275.00", late);
            Assert.Contains("A late payment cannot be rescheduled.", late);

            Do("back");
            // The second payment is regular: the plain amount, the option to adjust it and no fee.
            var regular = Do($"tap {Day(rows[1].PaymentDate)}");
            Assert.Contains("One Pay", regular);
            Assert.Contains("$1,250.00", regular);
            Assert.Contains("Adjust This Month", regular);
            Assert.DoesNotContain("Late Fee", regular);
        }

        [Fact]
        public async Task HelpFlowChangesTheMethodOfThisPayment()
        {
            var s = await ResidentAsync(bank: true);
            var next = (await LeaseAsync(s)).Upcomingpayments[0];

            var help = Do("tap Need help with this payment?");
            Assert.Contains("== PanicFlowPage", help);
            Assert.Contains("Pay Late", help);
            Assert.Contains("you have options", Do("tap What can I do?"));
            Assert.Contains("== PaymentMethodSelectionPage", Do("tap Change Payment Method"));
            // Picks Rent account. Add Card followed by back leaves that choice, and Save returns
            // to the dashboard.
            Assert.Contains("== DashboardPage", Do("tap Rent account", "tap Add Card", "back", "tap Save"));

            // The backend now holds the new method for this one payment.
            Assert.Equal("Rent account", (await s.Contracts.GetPaymentDetailsAsync(s.Id, next.PaymentId, false)).Data.PaymentMethodName);
            Assert.Contains("Rent account", Do($"tap {Day(next.PaymentDate)}"));
        }

        [Fact]
        public async Task PayingLateOnADayNotOfferedShowsTheBackendsAnswerAndOnAnOfferedOneItsLateFee()
        {
            var s = await ResidentAsync();
            var next = (await LeaseAsync(s)).Upcomingpayments[0];
            var day = (await s.Contracts.GetFailedLatePaymentDetailsAsync(s.Id, next.PaymentId)).Data.AvailableDates[0];
            Do("tap Need help with this payment?", "tap Pay Late");

            // Submitting before a date is chosen shows the backend's refusal in an alert.
            Assert.Contains("Choose one of the offered payment dates", Do("tap Submit"));
            Assert.Contains("== LatePaymentPage", Do("answer OK"));
            // Opens the calendar at the payment's date, taps the day number of the first offered
            // date, closes it and submits.
            Do($"tap {Day(next.PaymentDate)}", $"tap {day.Day}", "back", "tap Submit");
            // The payment moved to the offered day now carries a late fee.
            Assert.Contains("Late Fee", Do($"tap {Day(day)}"));
        }

        [Theory]
        [InlineData("failed", "$1,250.00")]
        [InlineData("late", "$1,275.00")]
        public async Task FailedOrLatePaymentIsPaidOnAChosenDayAndTheDashboardRefreshes(string outcome, string amount)
        {
            var s = await ResidentAsync(outcome: outcome);
            // Single requires exactly one failed payment on the lease.
            var failed = (await LeaseAsync(s)).Failedpayments.Single();
            var day = (await s.Contracts.GetFailedLatePaymentDetailsAsync(s.Id, failed.PaymentId)).Data.AvailableDates[0];

            var home = Screen();
            Assert.Contains("Failed Payments", home);
            // Failed rows are labelled "amount - date". The late case includes the $25 fee.
            var page = Do($"tap {amount} - {Day(failed.PaymentDate)}");
            Assert.Contains("== LatePaymentPage", page);
            Assert.Contains("Your payment failed", page);
            Assert.Contains("== PaymentDetailsPage", Do("tap View Payment Details"));
            Assert.Contains("== PaymentMethodSelectionPage", Do("back", "tap CheckFree Pay"));

            Do("back", $"tap {Day(failed.PaymentDate)}", $"tap {day.Day}", "back");
            home = Do("tap Submit");
            Assert.Contains("== DashboardPage", home);
            // After Submit the dashboard reloads: the failed section and old date are gone, and
            // the new date is listed.
            Assert.DoesNotContain("Failed Payments", home);
            Assert.DoesNotContain(Day(failed.PaymentDate), home);
            Assert.Contains(Day(day), home);
        }

        [Fact]
        public async Task HistoryListsTheLeasesPaymentsByMonthAndOpensOne()
        {
            var s = await ResidentAsync();
            var first = (await LeaseAsync(s)).Upcomingpayments[0];

            // History opens from its tab and then the unit.
            var history = Do("tap LeaseHistoryPage", $"tap {Unit}");
            Assert.Contains("== PaymentHistoryPage", history);
            Assert.Contains(first.PaymentDate.ToString("MMMM yyyy", Us), history);
            var details = Do($"tap {first.PaymentDate.ToString("MMM d, yyyy", Us)}");
            Assert.Contains("== PaymentDetailsPage", details);
            Assert.Contains("One Pay", details);

            Do("back", "back");
            // The account is deleted behind the phone's back, so tapping the unit again can only
            // end in an alert.
            await s.Users.DeleteAccount(ApiFixture.Password);
            resident = null;
            Assert.Contains("== alert", Do($"tap {Unit}"));
        }

        [Fact]
        public async Task HistoryWithoutLeasesSaysThereAreNoPayments()
        {
            await ResidentAsync(code: null, plan: 0);

            Assert.Contains("You do not have any past payments.", Do("tap LeaseHistoryPage"));
        }

        [Fact]
        public async Task InvoiceShowsTheCashPaymentTheDashboardHandsOn()
        {
            var s = await ResidentAsync();
            var next = (await LeaseAsync(s)).AdditionalDetails.PaymentId;

            var invoice = Do("tap View Invoice");
            Assert.Contains("== PdfViewPage", invoice);
            Assert.Contains("[image] Cash payment invoice", invoice);
            // The trailing space stops a shorter id from matching the start of a longer one.
            Assert.Contains($"Payment {next} ", invoice);
        }
    }
}

/*
 * Checks linking leases and choosing, adjusting and rescheduling payment plans on the simulated
 * phone. Each test gets a backend of its own. Residents are created through the backend with
 * SignUpWithLeaseAsync and, if a plan id is given, planned with Planned before signing in on the
 * phone. Tests then drive the screens and read the saved plans back through the API with Plans.
 * The calendar test also reads the live Xamarin.Forms page tree to check cell colours, and the
 * last test calls GetPlanTypes directly on server data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Services;
using TelriZa.Tests.Api;
using TelriZa.Views.Common;
using Xamarin.Forms;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>Issue 8, jobs 9–14: leases and payment plans. Each test has a backend of its own, as a seeded lease links to one resident only.</summary>
    public class LeasesAndPlansTests : PhoneTest
    {
        /// <summary>
        /// The shared fixture is ignored, and OwnBackend() gives this test its own backend.
        /// </summary>
        public LeasesAndPlansTests(ApiFixture shared) : base(OwnBackend(), true)
        {
        }

        /// <summary>A resident whose leases (code, PIN) are linked and, given a plan id, planned through the backend, signed in on the phone.</summary>
        async Task<Session> SignInWithLeaseAsync(string code, string pin, long plan = 0, int date1 = 0, int dayofweek = 0)
        {
            // A fresh address per resident, so sign-up never meets an existing account.
            var email = $"lease{Guid.NewGuid():N}@example.com";
            var s = await Backend.SignUpWithLeaseAsync(code, pin, email);
            // A plan of 0 leaves the lease without a plan, and the save must succeed otherwise.
            if (plan != 0)
                Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(Planned(s, plan, date1, dayofweek))).IsSuccess);
            SignInOnPhone(email);
            return s;
        }

        static UpdatePaymentOptionsRequest Planned(Session s, long plan, int date1 = 0, int dayofweek = 0)
        {
            // Dayofweek is changed after the request is built, so PlanJson is serialised again to
            // carry the new value as well.
            var request = ApiFixture.Plan(s, plan, date1, global: 1);
            request.PlanJsonObject.Dayofweek = dayofweek;
            request.PlanJson = Newtonsoft.Json.JsonConvert.SerializeObject(request.PlanJsonObject);
            return request;
        }

        /// <summary>
        /// Reads the plans for s.LeaseId, so the session must hold the lease in question.
        /// </summary>
        async Task<TelrizaPlanTypeDto[]> Plans(Session s) => (await s.Contracts.GetContractAvailablePlansAsync(s.Id, s.LeaseId)).Data;

        [Fact]
        public async Task Job9_LinkLeaseFromSettingsShowsItsDetailsThenThePlan()
        {
            await SignInAsync();
            // The wrong PIN 11111 comes first to show the backend's message. OK then keeps the
            // form, so only the PIN is retyped.
            Do("tap Settings", "tap Leases", "tap Link Lease", "type EntryLeaseID MC4K7Q2", "type EntryPin 11111", "tap Next");
            Assert.Contains("No lease matches this account code and PIN", Screen());

            var details = Do("answer OK", "type EntryPin 48213", "tap Next");
            Assert.Contains("== LeaseDetailsPage: 100 Maple Avenue, Unit 101, Maple Court", details);
            // Each label and its value sit on consecutive screen lines.
            Assert.Contains("State" + Environment.NewLine + "IL", details);
            Assert.Contains("$1,250.00", details);

            Assert.Contains("Step 1: Choose your payment plan", Do("tap CONFIRM INFORMATION"));
        }

        [Fact]
        public async Task Job10_LeasesListIncompleteAndPreviousLeasesAndOpenTheirDetails()
        {
            var s = await SignInWithLeaseAsync("MC4K7Q2", "48213");
            // A second lease is linked through the API. It appears under Previous Leases, not
            // Incomplete.
            await ApiFixture.LinkLeaseAsync(s, "MC9P1L8", "37450");

            var list = Do("tap Settings", "tap Leases");
            Assert.Contains("Incomplete Leases" + Environment.NewLine + "> 100 Maple Avenue, Unit 101", list);
            // Previous leases are drawn indented with a "- " before the address.
            Assert.Contains("Previous Leases" + Environment.NewLine + "  > - 100 Maple Avenue, Unit 202", list);

            var past = Do("tap 100 Maple Avenue, Unit 202");
            Assert.Contains("$1,525.00", past);
            // A past lease offers no Complete Setup.
            Assert.DoesNotContain("Complete Setup", past);

            Assert.Contains("Step 1: Choose your payment plan", Do("back", "tap 100 Maple Avenue, Unit 101", "tap COMPLETE SETUP"));
        }

        [Fact]
        public async Task Job11_PlanDayAndMethodChosenFromHomeAreSaved()
        {
            var s = await SignInAsync();
            // The lease is linked on the phone, and Start reloads home so Set Up Payment appears.
            Do("tap Link Lease", "type EntryLeaseID MC8T3W9", "type EntryPin 51736", "tap Next", "tap CONFIRM INFORMATION");
            Start();
            Assert.Contains("$1,400.00", Do("tap Set Up Payment"));
            // Tapping Friday opens DaySelectionPage, where Monday replaces it.
            Do("tap Four Pay", "tap Friday");
            Assert.Contains("== DaySelectionPage", Screen());
            var plan = Do("tap Monday", "tap Add Payment Method", "tap CheckFree Pay", "back", "back");
            Assert.Contains("> Monday", plan);
            Assert.Contains("[button] Submit", plan);

            Assert.Contains("Discard your changes", Do("tap Cancel"));
            // Answering Cancel keeps the unsaved plan, so Submit still saves it.
            Assert.Contains("== AccountSetupSuccessPage", Do("answer Cancel", "tap Submit"));
            Assert.Contains("fourpay", Do("tap GO TO HOME PAGE"));

            // The lease was linked on the phone, so its id is set on the session by hand before
            // the plans are read.
            s.LeaseId = 1002;
            var fourPay = (await Plans(s)).Single(p => p.IsSelected);
            // The chosen Monday is stored as day of week 1.
            Assert.Equal(("Four Pay", 1), (fourPay.PlanTypeName, fourPay.TelrizaPlans[0].Defaultdayoftheweek));
        }

        [Fact]
        public async Task Job12_AdjustPlanFromDashboardSavesOnlyAChange()
        {
            var s = await SignInWithLeaseAsync("MC2H6R5", "60924", 41, dayofweek: 3);
            Assert.Contains("fourpay", Screen());

            // Save stays disabled until something on the plan changes.
            Assert.Contains("[button, disabled] Save", Do("tap Adjust Plan"));
            Assert.Contains("[button] Save", Do("tap Two Pay", "tap First and third week"));
            Assert.Contains("Change your payment plan for this lease?", Do("tap Save"));
            Assert.Contains("firstandthirdweek", Do("answer Change Plan"));

            var twoPay = (await Plans(s)).Single(p => p.IsSelected);
            Assert.Equal("firstandthirdweek", twoPay.TelrizaPlans.Single(p => p.IsSelected).Plan);
        }

        [Fact]
        public async Task Job13_RescheduleChangesOneMonthOnlyAndPaymentDetailsOfferIt()
        {
            var s = await SignInWithLeaseAsync("MC3B8V4", "19582", 11, date1: 1);
            var next = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].Upcomingpayments[0].PaymentDate;
            var month = next.ToString("MMM yyyy");

            // On a payment's details, ADJUST THIS MONTH also opens with Save disabled.
            Assert.Contains("[button, disabled] Save", Do($"tap {next:MMM d}", "tap ADJUST THIS MONTH"));
            Do("back", "back", "tap Reschedule", "tap Four Pay", "tap Save");
            // Saving a reschedule asks whether it covers only that month or that month and the
            // ones after.
            Assert.Contains($"[{month} and the months after] [{month} only]", Screen());
            // With "only", the lease keeps its One Pay plan.
            Assert.Contains("onepay", Do($"answer {month} only"));

            var payments = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases[0].Upcomingpayments;
            // Payments in the month of the next payment are 341.25 each, and all others stay at
            // 1350.
            Assert.All(payments, p => Assert.Equal(p.PaymentDate.Month == next.Month ? 341.25 : 1350, p.Amount));
        }

        [Fact]
        public async Task Job14_CalendarPreviewMarksTheBackendsPaymentDates()
        {
            var s = await SignInWithLeaseAsync("MC7F5J3", "74609", 21, date1: 12);
            var preview = Do("tap Calendar Preview");
            Assert.Contains("== CalendarPreviewView", preview);

            var dates = (await s.Users.GetCalendarLeasePreviewDetailsAsync(new GetCalendarPreviewRequest { ResidentId = s.Id, ContractId = s.LeaseId })).Data;
            var year = dates.StartDate.Year;
            // Payment days of the first shown year are the cells in #1E0B66, in the order the
            // backend lists them.
            Assert.Equal(dates.PaymentDates.Where(d => d.Year == year).Select(d => d.Day.ToString()), Marked("#1E0B66"));
            // Grey cells are weekend or holiday days in the range and year that are not payment
            // days.
            var grey = Enumerable.Range(0, (dates.EndDate - dates.StartDate).Days + 1).Select(i => dates.StartDate.AddDays(i)).Where(d => d.Year == year
                && !dates.PaymentDates.Contains(d) && (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday || dates.Holidays.Contains(d)));
            Assert.Equal(grey.Select(d => d.Day.ToString()), Marked("#979294"));

            // If the range crosses into the next year, the right chevron shows that year and its
            // screen is added to the preview.
            if (dates.EndDate.Year > year)
                Assert.Contains((year + 1).ToString(), preview += Do("tap right_chevron.png"));
            // The screen marks the payment days (drawn on a coloured background) of both years shown.
            Assert.Equal(dates.PaymentDates.Where(d => d.Year <= year + 1).Select(d => $"*{d.Day}*"), preview.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("*")));
        }

        /// <summary>The day numbers of the calendar's cells drawn on (or written in) the given colour.</summary>
        List<string> Marked(string colour) => Phone.Loop.Invoke(() =>
        {
            // Runs inside Phone.Loop.Invoke so the page tree is read on the app's loop. The cast
            // throws unless MainPage is a NavigationPage.
            var page = ((NavigationPage)Phone.App.MainPage).CurrentPage;
            // Calendar cells are Frames holding a Label. A cell counts if either the frame's
            // background or the label's text has the colour.
            return Descendants(page).OfType<Frame>().Where(f => f.Content is Label l && (f.BackgroundColor == Color.FromHex(colour) || l.TextColor == Color.FromHex(colour)))
                .Select(f => ((Label)f.Content).Text).ToList();
        });

        /// <summary>
        /// Lists every logical descendant depth-first, each element before its own children.
        /// </summary>
        static IEnumerable<Element> Descendants(Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public async Task PlanSaveFailureShowsTheBackendsMessageAndStays()
        {
            var s = await SignInWithLeaseAsync("MC4K7Q2", "48213");
            var bank = await s.Banks.AddBankAccountAsync(new AddBankAccountRequest
            {
                BankAccountNickName = "Rent account", BankAccountHolderName = "Sam Lee", BankAccountType = "C", BankRoutingNumber = "011000015",
                BankAccountNumber = "000123456789", CustomerOrAccount = "C", CustomerOrAccountId = s.Id, PaymentType = 1
            }, s.Id);
            Do("tap Settings", "tap Leases", "tap 100 Maple Avenue, Unit 101", "tap COMPLETE SETUP", "tap Add Payment Method", "tap Rent account");
            // The account is deleted through the API after the phone has chosen it, so the save
            // below fails on the backend.
            Assert.True((await s.Banks.DeleteBankAccountAsync(new DeleteBankAccountRequest { ResidentId = s.Id, BankAccountId = bank.BankAccountId })).IsSuccess);

            Assert.Contains("Bank account not found", Do("tap Submit"));
            // After OK the app stays on the plan page instead of moving on.
            Assert.Contains("Step 1: Choose your payment plan", Do("answer OK"));
        }

        [Fact]
        public async Task PlanMappingSelectsTheSavedTypeAndSubPlanAndNeedsATwoPaySelection()
        {
            var s = await Backend.SignUpWithLeaseAsync("MC5D2N6", "82061");
            var fresh = (await s.Contracts.GetPlansAsync(s.Id, s.LeaseId)).Data;
            var types = fresh.GetPlanTypes();
            // On a fresh lease only One Pay is selected, while the third type, Two Pay, already
            // has twodate as its selected sub-plan.
            Assert.Equal(new[] { "One Pay" }, types.Where(t => t.IsSelected).Select(t => t.Title));
            Assert.Equal("twodate", types[2].Plans.Single(p => p.IsSelected).PlanName);

            // Saving plan 34 with day of week 2 selects Two Pay with secondandfourthweek.
            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(Planned(s, 34, dayofweek: 2))).IsSuccess);
            types = (await Plans(s)).GetPlanTypes();
            Assert.Equal("Two Pay", types.Single(t => t.IsSelected).Title);
            Assert.Equal("secondandfourthweek", types[2].Plans.Single(p => p.IsSelected).PlanName);

            // With no Two Pay sub-plan selected, mapping throws even though One Pay is the
            // selected type.
            Array.ForEach(fresh[2].TelrizaPlans, p => p.IsSelected = false);
            Assert.Throws<DataMisalignedException>(() => fresh.GetPlanTypes());
        }
    }
}

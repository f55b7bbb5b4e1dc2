/*
 * Xunit tests of lease lookup and linking, plan choice and the resident dashboard against the
 * shared test server. Each test signs up a fresh resident and uses its own lease code and PIN from
 * the server's data, since a lease that one resident has linked can no longer be found by another.
 * The expected rents, amounts and dates come from that data and are traced below. One test forces
 * failed payments for a single call and resets the setting in finally, because the server and its
 * settings are shared by the whole collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using Xunit;

namespace TelriZa.Tests.Api
{
    [Collection("api")]
    public class LeaseTests
    {
        readonly ApiFixture fixture;

        public LeaseTests(ApiFixture fixture) => this.fixture = fixture;

        static GetUserContractRequest Lookup(Session s, string code, string pin) =>
            new GetUserContractRequest { ResidentId = s.Id, UniqueAccountCode = code, Pincode = pin };

        [Fact]
        public async Task LeaseIsFoundByCodeAndPinThenLinked()
        {
            var s = await fixture.SignUpAsync();
            // A wrong PIN must fail with a message, and linking lease 1005 before it has been
            // found by code and PIN must fail too.
            var wrong = await s.Contracts.GetLeaseDetailsByUniqueandPinCode(Lookup(s, "MC9P1L8", "00000"));
            Assert.False(wrong.IsSuccess);
            Assert.NotNull(wrong.Message);
            Assert.False((await s.Contracts.LinkContractAsync(new LinkContractRequest { LeaseId = 1005, ResidentId = s.Id })).IsSuccess);

            // The right PIN finds lease 1005, with rent 1525 for unit 202. After that the link
            // succeeds, and the lease can be read alone and in the resident's list.
            var found = await s.Contracts.GetLeaseDetailsByUniqueandPinCode(Lookup(s, "MC9P1L8", "37450"));
            Assert.Equal((1005L, 1525.0, "202"), (found.Data.LeaseId, found.Data.Rent, found.Data.UnitName));
            Assert.True((await s.Contracts.LinkContractAsync(new LinkContractRequest { LeaseId = 1005, ResidentId = s.Id })).IsSuccess);
            Assert.Equal(1005, (await s.Contracts.GetUserContractAsync(new GetUserContractRequest { ResidentId = s.Id, LeaseId = 1005 })).Data.LeaseId);
            // The lease is listed under PastLease, not among current leases.
            Assert.Equal(1005, Assert.Single((await s.Contracts.GetUserContractsAsync(s.Id)).Data.PastLease).LeaseId);

            // An ended lease alone: the dashboard has past leases only (the app's no-leases page).
            var dashboard = (await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard;
            Assert.Empty(dashboard.CurrentLeases.Concat(dashboard.FailedLeases));
            Assert.Single(dashboard.PastLeases);

            // Once linked, the lease can't be found with the same code and PIN by a second
            // resident.
            var other = await fixture.SignUpAsync();
            Assert.False((await other.Contracts.GetLeaseDetailsByUniqueandPinCode(Lookup(other, "MC9P1L8", "37450"))).IsSuccess);
        }

        [Fact]
        public async Task PlansComeFromTheRentAndASavedPlanIsSelected()
        {
            var s = await fixture.SignUpWithLeaseAsync("MC4K7Q2", "48213");
            // The plan types come in this order, and plans[2], Two Pay, holds four variants,
            // exactly one of them preselected. With One Pay at 1250, Two Pay is 1250 / 2 = 625 and
            // Four Pay is 1250 / 4 = 312.5, shown as 313.
            var plans = (await s.Contracts.GetPlansAsync(s.Id, s.LeaseId)).Data;
            Assert.Equal(new[] { "One Pay", "One Pay Deferred", "Two Pay", "Four Pay" }, plans.Select(p => p.PlanTypeName));
            Assert.Equal(new[] { "twodate", "alternating", "firstandthirdweek", "secondandfourthweek" }, plans[2].TelrizaPlans.Select(p => p.Plan));
            Assert.Single(plans[2].TelrizaPlans, p => p.IsSelected);
            Assert.Equal(new long[] { 1250, 1250, 625, 313 }, plans.Select(p => p.TelrizaPlans[0].AmountPerPayment));

            // Chooses Two Pay's first variant (twodate) on days 5 and 20. With no payment source
            // the server must refuse it, and it must accept once global payment 1 is set.
            var request = ApiFixture.Plan(s, long.Parse(plans[2].TelrizaPlans[0].PlanId), 5, 20);
            Assert.False((await s.Contracts.UpdatePaymentOptionsAsync(request)).IsSuccess);
            request.GlobalPaymentId = 1;
            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(request)).IsSuccess);

            // Read back, the saved type and variant are the selected ones and carry the chosen
            // days as Defaultdate1 and Defaultdate2.
            var twoPay = (await s.Contracts.GetContractAvailablePlansAsync(s.Id, s.LeaseId)).Data.Single(p => p.IsSelected);
            var twoDate = twoPay.TelrizaPlans.Single(p => p.IsSelected);
            Assert.Equal(("Two Pay", "twodate", 5, 20), (twoPay.PlanTypeName, twoDate.Plan, twoDate.Defaultdate1, twoDate.Defaultdate2));

            var preview = (await s.Users.GetCalendarLeasePreviewDetailsAsync(new GetCalendarPreviewRequest { ResidentId = s.Id, ContractId = s.LeaseId })).Data;
            Assert.NotEmpty(preview.PaymentDates);
            // Each preview date must fall on day 5 to 7 or day 20 to 22, up to two days after a
            // chosen day. The date itself is the failure message.
            Assert.All(preview.PaymentDates, d => Assert.True(d.Day >= 5 && d.Day <= 7 || d.Day >= 20 && d.Day <= 22, d.ToString()));
        }

        [Fact]
        public async Task DashboardShowsScheduledAndFailedPayments()
        {
            var s = await fixture.SignUpWithLeaseAsync("MC8T3W9", "51736");
            // The lease starts out pending. Plan 11 on day 3 with global payment 1 makes it
            // current, and its payment details later name it One Pay.
            Assert.Single((await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.PendingLeases);
            Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(ApiFixture.Plan(s, 11, 3, global: 1))).IsSuccess);

            var lease = Assert.Single((await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases);
            // The summary's next amount, 1400, and its payment id must match the first upcoming
            // payment. That payment must also be in the history, while an id 1000 higher must not
            // be found.
            var next = lease.Upcomingpayments[0];
            Assert.Equal((1400.0, next.PaymentId), (lease.AdditionalDetails.AmountForNextPayment, lease.AdditionalDetails.PaymentId));
            var details = (await s.Contracts.GetPaymentDetailsAsync(s.Id, next.PaymentId, false)).Data;
            Assert.Equal(("One Pay", 1400.0, next.PaymentDate), (details.PlanType, details.Total, details.PaymentDate));
            Assert.Contains((await s.Contracts.GetPaymentHistoryAsync(s.LeaseId)).Data.SelectMany(m => m.Payments), p => p.PaymentId == next.PaymentId);
            Assert.False((await s.Contracts.GetPaymentDetailsAsync(s.Id, next.PaymentId + 1000, false)).IsSuccess);

            // The setting belongs to the shared server, so it is reset in finally even if the call
            // throws. Otherwise the failed outcome would stay in force for the rest of the
            // collection.
            fixture.Api.Settings.PaymentOutcome = "failed";
            try
            {
                // The plan change itself succeeds; the forced outcome shows up as one failed
                // payment on a lease under FailedLeases.
                Assert.True((await s.Contracts.ApplyPlanChangeAsync(ApiFixture.Plan(s, 11, 4, global: 1))).IsSuccess);
            }
            finally
            {
                fixture.Api.Settings.PaymentOutcome = null;
            }
            var failedLease = Assert.Single((await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.FailedLeases);
            var failed = Assert.Single(failedLease.Failedpayments);
            // The failed payment must leave a positive number of days to act, and its late details
            // must ask for 1400, the One Pay amount.
            Assert.True(failed.DaysToActForFailedpayment > 0);
            var late = (await s.Contracts.GetFailedLatePaymentDetailsAsync(s.Id, failed.PaymentId)).Data;
            Assert.Equal(1400, late.DueAmount);

            // A date a year ahead must be refused and the first of the offered AvailableDates
            // accepted, after which the lease is current again.
            var submit = new SubmitFailedLatePaymentRequest { ResidentId = s.Id, CustomerPaymentId = failed.PaymentId, GlobalPaymentId = 1, PaymentDate = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd") };
            Assert.False((await s.Contracts.SubmitFailedLatePaymentAsync(submit)).IsSuccess);
            submit.PaymentDate = late.AvailableDates[0].ToString("yyyy-MM-dd");
            Assert.True((await s.Contracts.SubmitFailedLatePaymentAsync(submit)).IsSuccess);
            Assert.Single((await s.Users.GetDashboardForResidentAsync(s.Id)).Dashboard.CurrentLeases);
        }
    }
}

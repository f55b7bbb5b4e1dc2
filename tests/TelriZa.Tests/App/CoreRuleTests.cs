/*
 * Checks rules of the app's own helpers and models without a phone or backend: Utility's
 * conversions and formatting, the success and message rule of the app's APIResponse wrapper,
 * equality of notification preferences and payment options, and how GetPlanTypes maps server plan
 * types. Each test calls the code directly and compares the result with fixed values.
 */
using System;
using TelriZa.Common;
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Services;
using Xunit;
using LibraryResponse = TelriZa.Library.Common.APIResponse;

namespace TelriZa.Tests.App
{
    /// <summary>
    /// Rules of the app's own models and helpers that the jobs rest on.
    /// </summary>
    public class CoreRuleTests
    {
        [Theory]
        [InlineData("Checking", "C")]
        [InlineData("Savings", "S")]
        public void AccountTypeGoesToTheServerCodeAndBack(string shown, string code)
        {
            // The conversion goes both ways, so each display name must come back from its code.
            Assert.Equal(code, Utility.GetAccountType(shown));
            Assert.Equal(shown, Utility.GetDisplayAccountType(code));
        }

        [Fact]
        public void PhoneNumberLosesTheCountryCodeThatIsAddedBeforeSending()
        {
            // A leading "+1" is removed, and a number without it comes back unchanged.
            Assert.Equal("5550100123", Utility.GetPhoneNumberWithoutCode("+15550100123"));
            Assert.Equal("5550100123", Utility.GetPhoneNumberWithoutCode("5550100123"));
        }

        [Theory]
        [InlineData(1, "st")]
        [InlineData(2, "nd")]
        [InlineData(3, "rd")]
        [InlineData(4, "th")]
        [InlineData(11, "th")]
        [InlineData(12, "th")]
        [InlineData(13, "th")]
        [InlineData(21, "st")]
        [InlineData(22, "nd")]
        [InlineData(23, "rd")]
        public void PlanDatesGetTheirOrdinalSuffix(int date, string suffix)
        {
            // 11, 12 and 13 take "th" even though they end in 1, 2 and 3, while 21 to 23 follow
            // their last digit again.
            Assert.Equal(suffix, Utility.GetDateSupersript(date));
        }

        [Fact]
        public void WeekDaysAreNumberedFromSundayBothWays()
        {
            // Days are numbered from 0 for Sunday to 6 for Saturday. GetWeekDay and GetWeekDayInt
            // undo each other, so 3 comes back as 3.
            Assert.Equal(new[] { "Sunday", "Wednesday", "Saturday" }, Utility.GetWeekDays(new[] { 0, 3, 6 }));
            Assert.Equal(3, Utility.GetWeekDayInt(Utility.GetWeekDay(3)));
        }

        [Fact]
        public void AmountsShowAsDollars()
        {
            // A dollar sign, thousands separator and two decimals: 1146.62 becomes "$1,146.62".
            Assert.Equal("$1,146.62", Utility.GetDisplayAmount(1146.62));
        }

        [Theory]
        [InlineData("success", 0, true)]
        [InlineData("true", 0, true)]
        [InlineData("failed", 0, false)]
        [InlineData("success", 429, false)]
        public void AppResponseSucceedsOnTheStatusUnlessRateLimited(string status, int code, bool expected)
        {
            // The library response is wrapped in the app's generic APIResponse. Status "success"
            // or "true" counts as success, but code 429 makes it fail whatever the status and
            // replaces the message with the fixed rate-limit text.
            var response = new APIResponse<bool>(new LibraryResponse { Status = status, Code = code, Message = "text" });

            Assert.Equal(expected, response.IsSuccess);
            Assert.Equal(code == 429 ? "Your request cannot be processed currently due to repeated attempts. Please try again after some time." : "text", response.Message);
        }

        [Fact]
        public void NotificationPreferencesCompareByTheirChannels()
        {
            var preferences = new NotifPreferences { Email = true, Push = false, Text = true };
            // Changing Push afterwards makes the two unequal, which shows the clone is not reached
            // by that change.
            var existing = (NotifPreferences)preferences.Clone();

            Assert.True(preferences.Equals(existing));
            preferences.Push = true;
            Assert.False(preferences.Equals(existing));
        }

        [Fact]
        public void PaymentOptionsCompareByPlanDatesAndAccount()
        {
            // Each call builds a new, equal option, so one changed field is compared against an
            // untouched copy. Date2 and BankAccountId each take part in Equals.
            Func<UserPaymentOption> option = () => new UserPaymentOption { Plan = "twodate", Date1 = 1, Date2 = 15, BankAccountId = 7, Date = DateTime.Today };

            Assert.True(option().Equals(option()));
            var other = option();
            other.Date2 = 16;
            Assert.False(option().Equals(other));
            other = option();
            other.BankAccountId = 8;
            Assert.False(option().Equals(other));
        }

        [Fact]
        public void PlansMapFromTheServerAndTheFirstTypeIsChosenWhenNoneIs()
        {
            var dtos = new[]
            {
                new TelrizaPlanTypeDto
                {
                    // Server ids and dates are strings: "11" becomes the long 11 and "2024-05-01"
                    // becomes a DateTime. The Four Pay type with no plans still maps to a type.
                    PlanTypeId = "1", PlanTypeName = "One Pay", Fee = 5,
                    TelrizaPlans = new[] { new TelrizaPlan { PlanId = "11", PlanName = "One Pay", Plan = "onepay", Date1 = new[] { 1, 2 }, Defaultdate1 = 2, AmountPerPayment = 1200, DefaultPaymentStartDate = "2024-05-01" } }
                },
                new TelrizaPlanTypeDto { PlanTypeId = "4", PlanTypeName = "Four Pay", TelrizaPlans = new TelrizaPlan[0] }
            };

            PlanTypes planTypes = dtos.GetPlanTypes();

            Assert.Equal(new[] { "One Pay", "Four Pay" }, planTypes.ConvertAll(i => i.Title));
            // No type is marked IsSelected, so the first one is selected.
            Assert.True(planTypes[0].IsSelected);
            Plan plan = Assert.Single(planTypes[0].Plans);
            // Defaultdate1 maps to DefaultDate1 and AmountPerPayment to Amount.
            Assert.Equal((11L, "onepay", 2, 1200d, new DateTime(2024, 5, 1)), (plan.Id, plan.PlanName, plan.DefaultDate1, plan.Amount, plan.Date));
        }

        [Fact]
        public void TwoPayWithoutAChosenPlanIsRefused()
        {
            var dtos = new[]
            {
                new TelrizaPlanTypeDto { PlanTypeId = "3", PlanTypeName = "Two Pay", IsSelected = true, TelrizaPlans = new[] { new TelrizaPlan { PlanId = "31", Plan = "twodate" } } }
            };

            // A selected Two Pay type whose plans have none selected makes GetPlanTypes throw
            // DataMisalignedException.
            Assert.Throws<DataMisalignedException>(() => dtos.GetPlanTypes());
        }
    }
}

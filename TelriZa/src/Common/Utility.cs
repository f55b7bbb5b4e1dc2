using System;
using System.Globalization;
using System.Linq;
using TelriZa.Models;
using TelriZa.Resources;

namespace TelriZa.Common
{
    /// <summary>
    /// Conversions between what the server sends and what the screens show.
    /// </summary>
    public static class Utility
    {
        private const string PHONE_COUNTRY_CODE = "+1";
        private const string ACCOUNT_TYPE_CHECKING_CODE = "C";
        private const string ACCOUNT_TYPE_SAVINGS_CODE = "S";

        /// <summary>
        /// The server's account type code for a shown account type ("Checking" is "C", "Savings" is "S").
        /// </summary>
        public static string GetAccountType(string displayAccountType)
        {
            return displayAccountType == StringResources.ACCOUNT_TYPE_CHECKING ? ACCOUNT_TYPE_CHECKING_CODE : ACCOUNT_TYPE_SAVINGS_CODE;
        }

        /// <summary>
        /// The shown account type for the server's code: "C" is Checking, any other code Savings.
        /// </summary>
        public static string GetDisplayAccountType(string accountType)
        {
            return accountType == ACCOUNT_TYPE_CHECKING_CODE ? StringResources.ACCOUNT_TYPE_CHECKING : StringResources.ACCOUNT_TYPE_SAVINGS;
        }

        /// <summary>
        /// The phone number without the "+1" that is added before it is sent.
        /// </summary>
        public static string GetPhoneNumberWithoutCode(string phoneNumber)
        {
            if (phoneNumber != null && phoneNumber.StartsWith(PHONE_COUNTRY_CODE))
            {
                return phoneNumber.Substring(PHONE_COUNTRY_CODE.Length);
            }
            return phoneNumber;
        }

        public static string GetDisplayAmount(double amount)
        {
            return amount.ToString("C2", CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// The ordinal suffix of a day of the month: "st", "nd", "rd" or "th".
        /// </summary>
        public static string GetDateSupersript(int date)
        {
            if (date % 100 >= 11 && date % 100 <= 13)
            {
                return "th";
            }

            switch (date % 10)
            {
                case 1:
                    return "st";
                case 2:
                    return "nd";
                case 3:
                    return "rd";
                default:
                    return "th";
            }
        }

        public static string GetLeaseHeader(LeaseDetails leaseDetails)
        {
            return string.Join(", ", new[] { leaseDetails.DisplayName, leaseDetails.MainDisplayName }
                .Where(i => !string.IsNullOrEmpty(i)));
        }

        /// <summary>
        /// The name of a week day as the server numbers them (0 is Sunday).
        /// </summary>
        public static string GetWeekDay(int day)
        {
            return ((DayOfWeek)day).ToString();
        }

        public static string[] GetWeekDays(int[] days)
        {
            return days == null ? new string[0] : days.Select(GetWeekDay).ToArray();
        }

        public static int GetWeekDayInt(string day)
        {
            return (int)(DayOfWeek)Enum.Parse(typeof(DayOfWeek), day);
        }
    }
}

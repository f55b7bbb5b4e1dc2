/*
 * Holds plain lease data whose display properties are computed again on every read, so they follow
 * the raw values without notifications.
 */
using System;
using TelriZa.Common;

namespace TelriZa.Models
{
    public class LeaseDetails
    {
        public long Id { get; set; }
        public string Unit { get; set; }
        public string CommunityName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public double Rent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string DisplayName { get; set; }
        public string MainDisplayName { get; set; }
        public LeaseState LeaseState { get; set; }
        public string LeaseDocumentLocation { get; set; }

        /// <summary>
        /// The rent is formatted as en-US currency with two decimals, for example 1250.5 becomes
        /// "$1,250.50".
        /// </summary>
        public string DisplayRent { get { return Utility.GetDisplayAmount(Rent); } }
        public string DispayStartDate { get { return StartDate.ToShortDateString(); } }
        /// <summary>
        /// This is null when EndDate has no value.
        /// </summary>
        public string DisplayEndDate { get { return EndDate?.ToShortDateString(); } }
        /// <summary>
        /// This is true for any non-empty location string.
        /// </summary>
        public bool HasLeaseAgreement { get { return !string.IsNullOrEmpty(LeaseDocumentLocation); } }
    }
}

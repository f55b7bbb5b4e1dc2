/*
 * Models for choosing a payment plan: a PlanTypes list holds PlanType entries, each with a fee and
 * its own list of Plan options. Only IsSelected and Icon go through SetProperty of the
 * NotifyPropertyChanged base. The other properties are plain auto-properties that raise no change
 * notification, so changing them after binding does not refresh a bound view.
 */
using System;
using System.Collections.Generic;
using TelriZa.Common;

namespace TelriZa.Models
{
    public class PlanTypes : List<PlanType>
    {
    }

    /// <summary>
    /// A kind of payment plan (One Pay, Two Pay, ...) with the plans it offers.
    /// </summary>
    public class PlanType : NotifyPropertyChanged
    {
        private bool isSelected;
        private string icon;

        public long Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public double Fee { get; set; }
        public bool IsApplicable { get; set; }
        public List<Plan> Plans { get; set; }
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
        public string Icon { get => icon; set => SetProperty(ref icon, value); }

        /// <summary>
        /// Computed from Fee through Utility.GetDisplayAmount on each read. It raises no
        /// notification of its own, so a new Fee does not update a bound DisplayFee.
        /// </summary>
        public string DisplayFee { get { return Utility.GetDisplayAmount(Fee); } }
    }

    public class Plan : NotifyPropertyChanged
    {
        private bool isSelected;
        private string icon;

        public long Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PlanName { get; set; }
        public double Amount { get; set; }
        public int[] Date1 { get; set; }
        public int[] Date2 { get; set; }
        public int DefaultDate1 { get; set; }
        public int DefaultDate2 { get; set; }
        public int[] Days { get; set; }
        public int DefaultDay { get; set; }
        public int[] Dates { get; set; }
        public DateTime Date { get; set; }
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
        public string Icon { get => icon; set => SetProperty(ref icon, value); }
    }
}

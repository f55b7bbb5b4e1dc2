/*
 * Holds plain payment models. Only PaymentPlan derives from NotifyPropertyChanged, so its setters
 * raise PropertyChanged on a new value; the other classes only hold values.
 */
using System;
using TelriZa.Common;
using TelriZa.Library.DTO;

namespace TelriZa.Models
{
    public class UpcomingPayment
    {
        public long LeaseId { get; set; }
        public long PaymentId { get; set; }
        public long ArrearsPaymentId { get; set; }
        public long BankAccountId { get; set; }
        public long GlobalPaymentId { get; set; }
        public long ContractPaymentId { get; set; }
        public bool IsLatePayment { get; set; }
        public string Plan { get; set; }
        public DateTime PaymentDate { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// This is a whole number of days, used as the name states.
        /// </summary>
        public int DaysToActForFailedpayment { get; set; }
    }

    public class FailedPayment
    {
        public long PaymentId { get; set; }
        public DateTime PaymentDate { get; set; }
        public double Amount { get; set; }
        public int DaysToActForFailedpayment { get; set; }
    }

    /// <summary>
    /// The plan and payment method of the lease shown on the dashboard.
    /// </summary>
    public class PaymentPlan : NotifyPropertyChanged
    {
        private string title;
        private string paymentMethodIcon;
        private string paymentMethod;
        private bool isCheckFreePay;

        /// <summary>
        /// These setters go through SetProperty, so a bound dashboard view updates only when a
        /// value actually changes.
        /// </summary>
        public string Title { get => title; set => SetProperty(ref title, value); }
        public string PaymentMethodIcon { get => paymentMethodIcon; set => SetProperty(ref paymentMethodIcon, value); }
        public string PaymentMethod { get => paymentMethod; set => SetProperty(ref paymentMethod, value); }
        public bool IsCheckFreePay { get => isCheckFreePay; set => SetProperty(ref isCheckFreePay, value); }
    }

    public class CalenderPreviewDetails
    {
        /// <summary>
        /// This wraps the calendar preview request DTO in a model class.
        /// </summary>
        public GetCalendarPreviewRequest getCalendarPreview { get; set; }
    }

    /// <summary>
    /// PlanDates declares no members.
    /// </summary>
    public class PlanDates
    {
    }
}

/*
 * Dashboard reply: under "data", four arrays split contracts into upcoming, failed, pending and
 * paused. Each ContractPaymentDetailsDTO carries the contract's ids, amounts, plan text and action
 * flags, plus nested UpcomingPaymentDTO and FailedPaymentDTO arrays for single payments. Several
 * id fields are read through ParseStringConverter, while BankAccountId, PlanId and PaymentStatus
 * use Newtonsoft's default long handling. Missing arrays stay null and missing numbers stay 0, so
 * callers must guard before iterating.
 */
using System;
using Newtonsoft.Json;
using TelriZa.Library.Common;

namespace TelriZa.Library.DTO
{
    public class GetDashboardDetailsResponse : APIResponse
         {
        [JsonProperty("data")]
        public DashboardDetailsDTO Data { get; set; }
    }
    public class DashboardDetailsDTO
    {
        /// <summary>
        /// Any of these four keys absent from the JSON leaves its array null rather than empty.
        /// </summary>
        [JsonProperty("upcoming_contracts")]
        public  ContractPaymentDetailsDTO[] UpcomingContracts { get; set; }

        [JsonProperty("failed_contracts")]
        public ContractPaymentDetailsDTO[] FailedContracts { get; set; }

        [JsonProperty("pending_contracts")]
        public ContractPaymentDetailsDTO[] PendingContracts { get; set; }


        [JsonProperty("paused_contracts")]
        public ContractPaymentDetailsDTO[] PausedContracts { get; set; }

      
    }

    public class ContractPaymentDetailsDTO
    { 
        [JsonProperty("contract_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long ContractId { get; set; }

        [JsonProperty("main_display_name")]
        public string MainDisplayName { get; set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; set; }
      
        [JsonProperty("payment_amount")]
        public double PaymentAmount { get; set; }

        [JsonProperty("customer_payment_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long CustomerPaymentId { get; set; }

        /// <summary>
        /// Plan dates arrive as one string and are not parsed into DateTime here.
        /// </summary>
        [JsonProperty("plan_dates")]
        public  string  PlanDates { get; set; }

        [JsonProperty("plan_name")]
        public  string PlanName { get; set; }

        [JsonProperty("plan_id")]
        public long PlanId { get; set; }

        [JsonProperty("plan")]
        public  string Plan { get; set; }

        [JsonProperty("amount_due")]
        public double AmountDue{ get; set; }

        [JsonProperty("recent_due")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long RecentDue { get; set; }

        [JsonProperty("bank_account_name")]
        public string BankAccountName { get; set; }

        /// <summary>
        /// Kept as text; compare UpcomingPaymentDTO.PaymentDate, which is parsed as a DateTime.
        /// </summary>
        [JsonProperty("my_payment_plan_date")]
        public string MyPaymentPlanDate { get; set; }

        [JsonProperty("my_payment_plan_type")]
        public string MyPaymentPlanType { get; set; }

        [JsonProperty("global_payment_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long GlobalPaymentId { get; set; }

        [JsonProperty("bank_account_id")]
        public long BankAccountId { get; set; }

        /// <summary>
        /// These flags default to false when their keys are missing; their keys use camel case
        /// unlike the snake-case keys around them.
        /// </summary>
        [JsonProperty("isDisplayInvoice")]
        public bool IsDisplayInvoice { get; set; }

        [JsonProperty("isMakeLastMinuteChange")]
        public bool IsMakeLastMinuteChange { get; set; }

        [JsonProperty("isReschedulePayment")]
        public bool IsReschedulePayment { get; set; }

        [JsonProperty("adjustment_plan")]
        public bool AdjustmentPlan { get; set; }

        [JsonProperty("upcoming_payments")]
        public UpcomingPaymentDTO[] UpcomingPayments { get; set; }

        [JsonProperty("failed_payments")]
        public FailedPaymentDTO[] FailedPayments { get; set; }
    }

    public class UpcomingPaymentDTO
    {
        [JsonProperty("payment_date")]
        public DateTime PaymentDate { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }
        /// <summary>
        /// The key starts with a capital letter; Newtonsoft falls back to case-insensitive matching
        /// on read, but serializing writes "IsLatePayment" exactly.
        /// </summary>
        [JsonProperty("IsLatePayment")]
        public bool IsLatePayment { get; set; }

        [JsonProperty("customer_payment_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long CustomerPaymentId { get; set; }

        /// <summary>
        /// FailedPaymentId is filled from "customer_payment_arrear_id" through ParseStringConverter
        /// and is 0 when the key is missing.
        /// </summary>
        [JsonProperty("customer_payment_arrear_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long FailedPaymentId { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        /// <summary>
        /// Numeric status code sent alongside StatusText; neither is derived from the other here.
        /// </summary>
        [JsonProperty("payment_status")]
        public long PaymentStatus { get; set; }

        [JsonProperty("status_text")]
        public string StatusText { get; set; }
    }

    public class FailedPaymentDTO
    {
        [JsonProperty("payment_date")]
        public DateTime PaymentDate { get; set; }

        [JsonProperty("customer_payment_id")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long CustomerPaymentId { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        /// <summary>
        /// An int read from "FailedPaymentToActDay"; 0 when the key is absent.
        /// </summary>
        [JsonProperty("FailedPaymentToActDay")]
        public int FailedPaymentToActDay { get; set; }

        [JsonProperty("payment_status")]
        public long PaymentStatus {get; set;}

        /// <summary>
        /// The blank line after the attribute does not detach it; JsonProperty still maps
        /// StatusText to "status_text".
        /// </summary>
        [JsonProperty("status_text")]

        public string StatusText { get; set; }

    }

}

/*
 * Payment detail reply read from "paymentItemDetailObject". PaymentDetailsDTO holds the payment's
 * ids, status, method, plan, date, an amount breakdown and flags for the actions on offer.
 * LeaseId, CustomerPaymentId and CustomerArrearPaymentId go through ParseStringConverter;
 * BankAccountId, CardId and PlanId do not.
 */
using System;
using TelriZa.Library.Common;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    public class GetPaymentDetailsResponse : APIResponse
    {
        [JsonProperty("paymentItemDetailObject")]
        public  PaymentDetailsDTO  Data { get; set; }
    }
    public class PaymentDetailsDTO
    {
        [JsonProperty("leaseId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long LeaseId { get; set; }

        [JsonProperty("paymentHeader")]
        public string PaymentHeader { get; set; }

        [JsonProperty("paymentType")]
        public string PaymentType { get; set; }

        [JsonProperty("paymentStatusText")]
        public string PaymentStatusText {get; set;}

        /// <summary>
        /// Numeric status paired with PaymentStatusText; neither is derived from the other here.
        /// </summary>
        [JsonProperty("paymentStatus")]
        public long PaymentStatus { get; set; }

        [JsonProperty("isLatePayment")]
        public bool IsLatePayment {get; set;}

        [JsonProperty("bankAccountId")]
        public long BankAccountId { get; set; }

        [JsonProperty("cardId")]
        public long CardId { get; set; }

        [JsonProperty("planId")]
        public long PlanId { get; set; }

        [JsonProperty("paymentMethodName")]
        public string PaymentMethodName { get; set; }

        [JsonProperty("paymentMethodType")]
        public long PaymentMethodType { get; set; }

        [JsonProperty("planType")]
        public string PlanType { get; set;}

        [JsonProperty("plan")]
        public string Plan { get; set; }

        /// <summary>
        /// Non-nullable, unlike PreviousPaymentDate, which stays a string; a JSON null here throws
        /// and a missing key gives DateTime.MinValue.
        /// </summary>
        [JsonProperty("paymentDate")]
        public DateTime PaymentDate { get; set; }

        [JsonProperty("customerPaymentId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long CustomerPaymentId { get; set; }

        /// <summary>
        /// Rent, Fee, CardProcessingFee, Adjustments and Total are read as given; Total is not
        /// recomputed from the parts here, so changing one part does not update it.
        /// </summary>
        [JsonProperty("rent")]
        public double Rent { get; set; }

        [JsonProperty("fee")]
        public double Fee { get; set; }

        [JsonProperty("cardProcessingFee")]
        public double CardProcessingFee { get; set; }

        [JsonProperty("adjustments")]
        public double Adjustments { get; set; }

        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("adjustmentsComments")]
        public string AdjustmentsComments {get; set; }

        /// <summary>
        /// The key starts with a capital S unlike its neighbours; reading tolerates this through
        /// Newtonsoft's case-insensitive fallback, but serialization writes it exactly as shown.
        /// </summary>
        [JsonProperty("ShowAdjustmentPlan")]
        public bool ShowAdjustmentPlan {get; set; }

        [JsonProperty("showMakeALastMinuteChange")]
        public bool ShowMakeALastMinuteChange { get; set; }

        [JsonProperty("showLatePaymentOption")]
        public bool ShowLatePaymentOption { get; set; }

        [JsonProperty("showChangePaymentOption")]
        public bool ShowChangePaymentOption { get; set; }

        [JsonProperty("previousPaymentDate")]
        public string PreviousPaymentDate {get; set; }

        /// <summary>
        /// The blank line below does not detach this attribute; it still applies to
        /// CustomerArrearPaymentId.
        /// </summary>
        [JsonProperty("customerArrearPaymentId")]
        [JsonConverter(typeof(ParseStringConverter))]

        public long CustomerArrearPaymentId { get; set; }

        /// <summary>
        /// LatePayment and LateFee are separate doubles, both 0 when their keys are absent.
        /// </summary>
        [JsonProperty("latePayment")]
        public double LatePayment { get; set; }

        [JsonProperty("lateFee")]
        public double LateFee { get; set; }

    }
}

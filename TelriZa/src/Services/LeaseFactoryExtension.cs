/*
 * Maps service DTOs onto the app's lease and payment models through static extension methods that
 * keep no state. The dashboard mapping drives the rest: it converts each of its five lease lists
 * to LeaseInformation tagged with a LeaseStatus. That step copies the optional additional details,
 * maps each upcoming and failed payment, and derives the payment method type from the global
 * payment id. The combined list is then re-sorted by each item's Order. A single lease DTO maps
 * separately to LeaseDetails, with a state chosen by the caller.
 */
using TelriZa.Library.DTO;
using TelriZa.Models;
using System.Collections.Generic;
using System.Linq;

namespace TelriZa.Services
{
    public static class LeaseFactoryExtension
    {
        /// <summary>
        /// Copies fields one to one and stamps the caller's state. contract is read without a null
        /// check, so calling this on a null DTO throws NullReferenceException.
        /// </summary>
        public static LeaseDetails GetLeaseDetails(this LeaseDetailsDTO contract, LeaseState leaseState)
        {
            return new LeaseDetails
            {
                Id = contract.LeaseId,
                Unit = contract.UnitName,
                CommunityName = contract.CommunityName,
                Address = contract.AddressLine1,
                City = contract.City,
                State = contract.State,
                ZipCode = contract.ZipCode,
                Rent = contract.Rent,
                StartDate = contract.StartDate,
                EndDate = contract.EndDate,
                DisplayName = contract.DisplayName,
                MainDisplayName = contract.MainDisplayName,
                LeaseState = leaseState,
                LeaseDocumentLocation = contract.LeaseDocumentLocation,
            };
        }

        public static TelriZa.Models.UpcomingPayment GetUpcomingPayment(this PaymentInformationDTO dto)
        {
            // Null in gives null out. A null entry in a payment array therefore becomes a null
            // element of the mapped array instead of being skipped.
            if (dto == null)
                return null;

            return new TelriZa.Models.UpcomingPayment
            {
                LeaseId = dto.LeaseId,
                PaymentId = dto.PaymentId,
                ArrearsPaymentId = dto.ArrearsPaymentId,
                BankAccountId = dto.BankAccountId,
                GlobalPaymentId = dto.GlobalPaymentId,
                IsLatePayment = dto.IsLatePayment,
                Plan = dto.Plan,
                PaymentDate = dto.PaymentDate,
                Amount = dto.Amount,
                DaysToActForFailedpayment = dto.DaysToActForFailedpayment,
                ContractPaymentId = dto.ContractPaymentId,
            };
        }

        /// <summary>
        /// Keeps only the id, date, days to act and amount. The plan, bank account and lease ids of
        /// the DTO are not carried into a failed payment.
        /// </summary>
        public static TelriZa.Models.FailedPayment GetFailedPayment(this PaymentInformationDTO dto)
        {
            if (dto == null)
                return null;

            return new TelriZa.Models.FailedPayment
            {
                PaymentId = dto.PaymentId,
                PaymentDate = dto.PaymentDate,
                DaysToActForFailedpayment = dto.DaysToActForFailedpayment,
                Amount = dto.Amount,
            };
        }

        /// <summary>
        /// Priority takes the numeric value of leaseStatus, so ranking follows the values declared
        /// in that enum. dto itself must not be null.
        /// </summary>
        public static LeaseInformation GetLeaseDetails(this LeaseInformationDTO dto, LeaseStatus leaseStatus)
        {
            var info = new LeaseInformation
            {
                Priority = (int)leaseStatus,
                LeaseStatus = leaseStatus,
                LeaseId = dto.LeaseId,
                UnitDisplayName = dto.UnitDisplayName,
                UnitPrimaryDisplayName = dto.UnitPrimaryDisplayName,
            };

            // With no AdditionalDetails, the plan, account, card and next-payment fields keep
            // their defaults, and PaymentMethodType is not derived at all.
            if (dto.AdditionalDetails != null)
            {
                info.DefaultPaymentDateForDisplay = dto.AdditionalDetails.DefaultPaymentDateForDisplay;
                info.DefaultPaymentPlanForDisplay = dto.AdditionalDetails.DefaultPaymentPlanForDisplay;
                info.Plan = dto.AdditionalDetails.Plan;
                info.BankAccountId = dto.AdditionalDetails.BankAccountId;
                info.BankAccountName = dto.AdditionalDetails.BankAccountName;
                info.CardId = dto.AdditionalDetails.CardId;
                info.CardName = dto.AdditionalDetails.CardName;
                info.GlobalPaymentId = dto.AdditionalDetails.GlobalPaymentId;
                info.IsReschedulePayment = dto.AdditionalDetails.IsReschedulePayment;
                info.IsLastMinuteChange = dto.AdditionalDetails.IsLastMinuteChange;
                info.IsAdjustPaymentPlan = dto.AdditionalDetails.IsAdjustPaymentPlan;
                info.IsLatePayment = dto.AdditionalDetails.IsLatePayment;
                info.DaysForNextPayment = dto.AdditionalDetails.DaysForNextPayment;
                info.DaysForNextPaymentText = dto.AdditionalDetails.DaysForNextPaymentText;
                info.AmountForNextPayment = dto.AdditionalDetails.AmountForNextPayment;
                info.PaymentId = dto.AdditionalDetails.PaymentId;
                info.ArrearsPaymentId = dto.AdditionalDetails.ArrearsPaymentId;
                // Derived from GlobalPaymentId rather than copied, and only inside this block.
                info.PaymentMethodType = GetPaymentMethodType(dto.AdditionalDetails.GlobalPaymentId);
            }

            // Null and empty arrays are handled alike: in both cases UpcomingPayments is left at
            // its initial value instead of being set to an empty array.
            if (dto.Upcomingpayments != null && dto.Upcomingpayments.Length > 0)
            {
                var upcomingPayments = new List<UpcomingPayment>();
                foreach (var payment in dto.Upcomingpayments)
                {
                    upcomingPayments.Add(payment.GetUpcomingPayment());
                }
                info.UpcomingPayments = upcomingPayments.ToArray();
            }

            if (dto.Failedpayments != null && dto.Failedpayments.Length > 0)
            {
                var failedPayments = new List<FailedPayment>();
                foreach (var payment in dto.Failedpayments)
                {
                    failedPayments.Add(payment.GetFailedPayment());
                }
                info.FailedPayments = failedPayments.ToArray();
            }

            return info;
        }

        /// <summary>
        /// The DTO and all five of its lease lists must be non-null, since each loop enumerates
        /// without a check. An empty list simply adds nothing.
        /// </summary>
        public static LeaseCollectionDetails GetLeaseDetails(this ResidentDashboardDTO dto)
        {
            var collection = new LeaseCollectionDetails();
            // Lists are added in the order failed, pending, current, paused, past. Because OrderBy
            // is a stable sort, that order survives only among items whose Order is equal.
            foreach (var dtoFailedLease in dto.FailedLeases)
            {
                collection.Add(dtoFailedLease.GetLeaseDetails(LeaseStatus.Failed));
            }

            foreach (var dtoPendingLease in dto.PendingLeases)
            {
                collection.Add(dtoPendingLease.GetLeaseDetails(LeaseStatus.Pending));
            }

            foreach (var dtoCurrentLease in dto.CurrentLeases)
            {
                collection.Add(dtoCurrentLease.GetLeaseDetails(LeaseStatus.Current));
            }

            foreach (var dtoPausedLease in dto.PausedLeases)
            {
                collection.Add(dtoPausedLease.GetLeaseDetails(LeaseStatus.Paused));
            }

            foreach (var dtoPastLease in dto.PastLeases)
            {
                collection.Add(dtoPastLease.GetLeaseDetails(LeaseStatus.Past));
            }

            // OrderBy yields a new sequence, so the sorted items are copied into a fresh
            // LeaseCollectionDetails to return the collection type.
            var sortedCollection = collection.OrderBy(i => i.Order).ToList();
            var sortedLeaseCollectionDetails = new LeaseCollectionDetails();
            sortedLeaseCollectionDetails.AddRange(sortedCollection);

            return sortedLeaseCollectionDetails;
        }

        public static PaymentMethodType GetPaymentMethodType(long globalpaymentid)
        {
            // Any id other than 1, such as 0 or 7, falls to BankAccount, so these two are the only
            // types this method can return.
            return globalpaymentid == 1 ? PaymentMethodType.CheckFreePay : PaymentMethodType.BankAccount;
        }
    }
}

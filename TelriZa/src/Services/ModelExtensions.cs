/*
 * Converts library DTOs into the app's models, plus one mapping from notification preferences back
 * to a DTO, as stateless extension methods. GetPlanTypes builds each PlanType through GetPlanType
 * and its plans through GetPlan. It then enforces the selection rules across the whole set.
 * GetPaymentMethodType derives a method type from a global payment id and a bank account id, and
 * GetGlobalPaymentId maps a type back to that id. Parse calls (long.Parse, DateTime.Parse) throw
 * straight to the caller on bad text.
 */
using TelriZa.Common;
using TelriZa.Library.DTO;
using TelriZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelriZa.Services
{
    public static class ModelExtensions
    {
        /// <summary>
        /// leaseState comes from the caller, not from the DTO, so every lease in one call gets the
        /// same state. A null contract throws NullReferenceException.
        /// </summary>
        public static LeaseDetails GetResidentLeaseDetails(this ResidentLeaseDTO contract, LeaseState leaseState)
        {
            return new LeaseDetails
            {
                DisplayName = contract.UnitDisplayName,
                MainDisplayName = contract.UnitPrimaryDisplayName,
                LeaseState = leaseState,
                Id = contract.LeaseId,
            };
        }

        /// <summary>
        /// A null or empty array gives an empty list, never null; otherwise there is one entry per
        /// contract, in input order.
        /// </summary>
        public static List<LeaseDetails> GetLeases(this ResidentLeaseDTO[] contracts, LeaseState leaseState)
        {
            var leaseContracts = new List<LeaseDetails>();
            if (contracts != null && contracts.Length > 0)
            {
                foreach (var contract in contracts)
                {
                    leaseContracts.Add(contract.GetResidentLeaseDetails(leaseState));
                }
            }
            return leaseContracts;
        }

        /// <summary>
        /// A null planDtos throws at the foreach. Any exception from parsing or the selection check
        /// aborts the whole conversion, and no partial result is returned.
        /// </summary>
        public static PlanTypes GetPlanTypes(this TelrizaPlanTypeDto[] planDtos)
        {
            var planTypes = new PlanTypes();
            foreach (var planDto in planDtos)
            {
                var planType = planDto.GetPlanType();

                var planlist = new List<Plan>();

                // A plan type with null or no plans still gets an empty Plans list rather than
                // null.
                if (planDto.TelrizaPlans != null && planDto.TelrizaPlans.Length > 0)
                {
                    foreach (var plan in planDto.TelrizaPlans)
                    {
                        planlist.Add(plan.GetPlan());
                    }
                }

                // A plan type with Id 3 must contain at least one selected plan. For example, Id 3
                // with plans [unselected, unselected] throws DataMisalignedException, while the
                // same plans under any other Id pass.
                if (planType.Id == 3)
                {
                    if (planlist.FirstOrDefault(i => i.IsSelected) == null)
                    {
                        throw new DataMisalignedException("At least a Plan should be selected in Two Pay Plan Type");
                    }
                }

                planType.Plans = planlist;

                planTypes.Add(planType);
            }

            // When no type arrives selected, the first one is selected by default. For example, [A
            // unselected, B unselected] becomes A selected. An empty input stays empty, because
            // FirstOrDefault returns null.
            if (planTypes.FirstOrDefault(i => i.IsSelected) == null)
            {
                var firstPlanType = planTypes.FirstOrDefault();
                if (firstPlanType != null)
                    firstPlanType.IsSelected = true;
            }

            return planTypes;
        }

        /// <summary>
        /// PlanTypeId arrives as text. long.Parse throws FormatException on non-numeric text and
        /// ArgumentNullException on null.
        /// </summary>
        public static PlanType GetPlanType(this TelrizaPlanTypeDto epPlanType)
        {
            return new PlanType
            {
                Id = long.Parse(epPlanType.PlanTypeId),
                Title = epPlanType.PlanTypeName,
                Description = epPlanType.PlanTypeDescription,
                Fee = epPlanType.Fee,
                IsSelected = epPlanType.IsSelected,
                IsApplicable = epPlanType.IsApplicable
            };
        }

        /// <summary>
        /// PlanId is parsed the same way and can throw the same exceptions. Dates carries
        /// PaymentStartDate as is, while DefaultPaymentStartDate fills Date below.
        /// </summary>
        public static Plan GetPlan(this TelriZa.Library.DTO.TelrizaPlan epPlan)
        {
            var plan = new Plan
            {
                Id = long.Parse(epPlan.PlanId),
                Title = epPlan.PlanName,
                Description = epPlan.PlanDescription,
                IsSelected = epPlan.IsSelected,
                Date1 = epPlan.Date1,
                Date2 = epPlan.Date2,
                DefaultDate1 = epPlan.Defaultdate1,
                DefaultDate2 = epPlan.Defaultdate2,
                Days = epPlan.Dayoftheweek,
                DefaultDay = epPlan.Defaultdayoftheweek,
                Dates = epPlan.PaymentStartDate,
                Amount = epPlan.AmountPerPayment,
                PlanName = epPlan.Plan
            };
            // Date is set only when a default start date is present; otherwise it keeps the
            // property's default. DateTime.Parse uses the current culture, so the same text can
            // parse differently per device locale.
            if (epPlan.DefaultPaymentStartDate != null)
            {
				plan.Date = DateTime.Parse(epPlan.DefaultPaymentStartDate);
			}

            return plan;
        }

        /// <summary>
        /// Straight field copy. PaymentMethodType and PaymentStatus are explicit enum casts, so
        /// they rely on the DTO's codes matching those enums' underlying values. LatePayment and
        /// LateFee land in the differently named LatePaymentAmount and LatePaymentFee.
        /// </summary>
        public static PaymentDetails GetPaymentDetails(this PaymentDetailsDTO dto)
        {
            return new PaymentDetails
            {
                Adjustments = dto.Adjustments,
                AdjustmentsComments = dto.AdjustmentsComments,
                LeaseId = dto.LeaseId,
                CustomerArrearPaymentId = dto.CustomerArrearPaymentId,
                Fee = dto.Fee,
                CardProcessingFee = dto.CardProcessingFee,
                PaymentHeader = dto.PaymentHeader,
                IsLatePayment = dto.IsLatePayment,
                PaymentDate = dto.PaymentDate,
                PaymentMethodName = dto.PaymentMethodName,
                PaymentMethodType = (PaymentMethodType)dto.PaymentMethodType,
                BankAccountId = dto.BankAccountId,
                CardId = dto.CardId,
                PaymentType = dto.PaymentType,
                CustomerPaymentId = dto.CustomerPaymentId,
                Rent = dto.Rent,
                ShowAdjustmentPlan = dto.ShowAdjustmentPlan,
                PaymentStatusText = dto.PaymentStatusText,
                PaymentStatus = (PaymentStatus)dto.PaymentStatus,
                Total = dto.Total,
                PlanType = dto.PlanType,
                Plan = dto.Plan,
                LatePaymentAmount = dto.LatePayment,
                LatePaymentFee = dto.LateFee,
                ShowChangePaymentOption = dto.ShowChangePaymentOption,
                ShowLatePaymentOption = dto.ShowLatePaymentOption,
                ShowMakeALastMinuteChange = dto.ShowMakeALastMinuteChange                         
            };
        }

        public static User GetUserData(this UserDTO dto)
        { 

            return new User
            {
                Id = dto.Id,
                FirstName = dto.FirstName,
                LastName = dto.LastName,
                PrimaryPhoneNumber = dto.PrimaryPhoneNumber,
                SecondaryPhoneNumber = dto.SecondaryPhoneNumber,
                EmailId = dto.EmailId
            };
        }

        /// <summary>
        /// Checks run in priority order: global payment id 1 wins over a bank account, then any
        /// nonzero bank account id, else card. (1, 42) gives CheckFreePay, (0, 42) gives
        /// BankAccount, and (0, 0) gives Card.
        /// </summary>
        public static PaymentMethodType GetPaymentMethodType(long globalPaymentId, long bankAccountId)
        {
            if(globalPaymentId == 1)
			{
                return PaymentMethodType.CheckFreePay;
            }
            if(bankAccountId != 0)
			{
                return PaymentMethodType.BankAccount;
			}
            return PaymentMethodType.Card;
        }

        /// <summary>
        /// The inverse of the first branch only: CheckFreePay maps to 1 and every other type to 0.
        /// Rebuilding BankAccount versus Card therefore also needs the bank account id.
        /// </summary>
        public static long GetGlobalPaymentId(this PaymentMethodType paymentMethodType)
		{
            return (paymentMethodType == PaymentMethodType.CheckFreePay) ? 1 : 0;
		}

        public static BankAccountDetailViewObject GetBankAccountDetail(this BankInformation dto)
        {
            return new BankAccountDetailViewObject
            {
                CustomerOrAccountId = dto.Id,
                BankAccountNickName = dto.NickName,
                BankAccountNumber = dto.AccountNo,
                BankAccountType = dto.AccountType,
                BankAccountHolderName = dto.Name,
                RoutingNumber = dto.RoutingNo,
            };
        }

        /// <summary>
        /// AccountType goes through Utility.GetDisplayAccountType, so BankInformation holds the
        /// display form rather than the raw value.
        /// </summary>
        public static BankInformation GetBankInformation(this AddBankAccountResponse dto)
        {
            return new BankInformation
            {
                Id = dto.BankAccountId,
                NickName = dto.BankAccountNickName,
                AccountNo = dto.BankAccountNumber,
                AccountType = Utility.GetDisplayAccountType(dto.AccountType),
                Name = dto.BankAccountHolderName,
                RoutingNo = dto.RoutingNumber,
            };
        }

        /// <summary>
        /// Same mapping as the AddBankAccountResponse overload, including the display conversion of
        /// AccountType.
        /// </summary>
        public static BankInformation GetBankInformation(this BankAccountDTO dto)
        {
            return new BankInformation
            {
                Id = dto.BankAccountId,
                NickName = dto.BankAccountNickName,
                AccountNo = dto.BankAccountNumber,
                AccountType = Utility.GetDisplayAccountType(dto.AccountType),
                Name = dto.BankAccountHolderName,
                RoutingNo = dto.RoutingNumber,
            };
        }

        public static CardInformation GetCardInformation(this CardDTO dto)
        {
            return new CardInformation
            {
                Id = dto.CardId,
                NickName = dto.CardNickName,
                Last4Digits = dto.CardLast4Digits,
                ExpirationMonth = dto.CardExpiryMonth,
                ExpirationYear = dto.CardExpiryYear,
            };
        }

        /// <summary>
        /// The start date is today unless Plan is exactly "alternating", which is compared
        /// case-sensitively; in that case option.Date is used. The "yyyy-MM-dd" format zero-pads
        /// single-digit months and days.
        /// </summary>
        public static PlanJsonObject GetCustomerPreferredPlanDatesJson(this UserPaymentOption option)
        {
            var rawSetPaymentPlan = new PlanJsonObject
            {
                Date1 = option.Date1,
                Date2 = option.Date2,
                Dayofweek = option.Dayofweek,
            };

            var paymentStartDate = DateTime.Today;
            if(option.Plan == "alternating")
			{
                paymentStartDate = option.Date;
			}
            rawSetPaymentPlan.Paymentstartdate = paymentStartDate.ToString("yyyy-MM-dd");

            return rawSetPaymentPlan;
        }

        /// <summary>
        /// AvailableDates keeps only each entry's Day value; a null AvailableDates makes Select
        /// throw ArgumentNullException. The method type is derived through GetPaymentMethodType,
        /// and Rent takes DueAmount.
        /// </summary>
        public static LatePaymentDetails GetLatePaymentDetails(this FailedLatePaymentDetails dto)
        {
            return new LatePaymentDetails
            {
                PaymentId = dto.PaymentId,
                AvailableDates = dto.AvailableDates.Select(i => i.Day).ToArray(),
                BankAccountId = dto.BankAccountId,
                CardId = dto.CardId,
                DisplayName = dto.DisplayName,
                DueDate = dto.DueDate,
                OriginalPaymentDate = dto.OriginalPaymentDate,
                LateFailedFees = dto.LateFailedFees,
                MainDisplayName = dto.MainDisplayName,
                PaymentMethod = dto.BankAccountNickName,
                PaymentMethodType = GetPaymentMethodType(dto.GlobalPaymentId, dto.BankAccountId),
                Rent = dto.DueAmount
            };
        }

        /// <summary>
        /// Produces one PaymentHistory per month entry, in input order. A null Payments gives that
        /// month an empty list, but a null history array throws at the foreach.
        /// </summary>
        public static PaymentHistories GetPaymentHistories(this PaymentHistoryDTO[] history)
        {
            var paymentHistories = new PaymentHistories();
            foreach (var item in history)
            {
                var paymentHistory = new PaymentHistory
                {
                    DisplayMonth = item.PaymentMonth,
                    Payments = new List<PaymentHistoryItem>()
                };

                if (item.Payments != null)
                {
                    foreach (var inner in item.Payments)
                    {
                        var payment = new PaymentHistoryItem
                        {
                            Amount = inner.Amount,
                            PaymentId = inner.PaymentId,
                            DisplayPaymentDate = inner.FormattedPaymentDate,
                            PaymentStatus = (PaymentStatus)inner.Status,
                            IsLatePayment = inner.IsLatePayment
                        };
                        // Late entries expose ArrearsPaymentId in place of the regular payment id,
                        // so lookups that use PaymentId reach the arrears record.
                        if (inner.IsLatePayment)
                        {
                            payment.PaymentId = inner.ArrearsPaymentId;
                        }

                        paymentHistory.Payments.Add(payment);
                    }
                }

                paymentHistories.Add(paymentHistory);
            }
            return paymentHistories;
        }

        public static NotifPreferences GetNotifPreferences(this NotificationPreferencesDTO dto)
        {
            return new NotifPreferences()
            {
                Email = dto.EmailPref,
                Push = dto.PushPref,
                Text = dto.TextPref,
            };
        }

        /// <summary>
        /// Mirror of the overload above, so a round trip through both keeps all three channel
        /// flags.
        /// </summary>
        public static NotificationPreferencesDTO GetNotifPreferences(this NotifPreferences dto)
        {
            return new NotificationPreferencesDTO
            {
                EmailPref = dto.Email,
                PushPref = dto.Push,
                TextPref = dto.Text,
            };
        }
    }
}

/*
 * Four payment-plan page modes; New is the zero value, so an unset field reads as New.
 */
namespace TelriZa.ViewModels
{
  public enum PaymentPlanPageMode { New, AdjustPlan , AdjustThisMonthPlan , Reschedule }
}

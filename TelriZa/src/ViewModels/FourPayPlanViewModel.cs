/*
 * Sets the step-two title and the four-payment time description from string resources, leaving
 * plan data to the day-based base class.
 */
using TelriZa.Resources;
using TelriZa.ViewModels.Plans;

namespace TelriZa.ViewModels
{
    public class FourPayPlanViewModel : DayBasedPlanViewModel
    {
        public FourPayPlanViewModel(int[] days, int defaultDay, double amount) : base(days, defaultDay, amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_DAY, StringResources.STEP2);
            TimeDescription = StringResources.TIME_DESCRIPTION_FOUR_PAY;
        }
    }
}

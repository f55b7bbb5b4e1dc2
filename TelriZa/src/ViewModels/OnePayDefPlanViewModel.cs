/*
 * Adds nothing to the date-based plan, passing its dates, default date and amount straight to the
 * base.
 */
using TelriZa.ViewModels.Plans;

namespace TelriZa.ViewModels
{
    public class OnePayDefPlanViewModel : DateBasedPlanViewModel
    {
        public OnePayDefPlanViewModel(int[] date1Dates, int defaultDate1, double amount) 
            : base(date1Dates, defaultDate1, amount)
        {
        }
    }
}

/*
 * Payment-plan view models for plans with two payments a month. The alternating plan picks a start
 * date from a calendar page limited to the given dates. The first-and-third and second-and-fourth
 * plans reuse the weekday picker, and the two-date plan adds a second monthly date to the
 * single-date plan. Each sets its step titles one step later than the single-payment screens,
 * formatting step 2 with STEP3 and step 3 with STEP4.
 */
using System;
using TelriZa.Resources;
using TelriZa.Common;
using Xamarin.Forms;
using TelriZa.Views;
using TelriZa.Models;
using TelriZa.ViewModels.Plans;

namespace TelriZa.ViewModels
{
    public class TwoPayAlterntingPlanViewModel: PlanViewModelBase
    {
        /// <summary>
        /// Passed unchanged to the calendar page as its AvailableDates.
        /// </summary>
        private int[] dates;

        public TwoPayAlterntingPlanViewModel(DateTime date, int[] dates, double amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_START_DATE, StringResources.STEP3);
            Step3Title = string.Format(StringResources.STEP3_PAYMENT_PLAN, StringResources.STEP4);

            this.Preposition = StringResources.PREP_ON;
            this.TimeDescription = StringResources.TIME_DESCRIPTION_TWO_ALERNATING;
            this.IsDate1Visible = false;
            this.IsDate2Visible = false;
            this.IsDayVisible = true; 
            this.Rent = amount;
            this.dates = dates;
            // Unlike the other plans, this constructor does not raise DateSelectionChanged,
            // because this class's UpdateDay never calls OnDateSelected.
            this.UpdateDay(date);
        }

        protected override async void ExecuteDayClicked(object e)
        {
            var calendarSelectionPage = new CalendarDateSelectionPage();
            calendarSelectionPage.SelectedDate = this.Date;
            calendarSelectionPage.AvailableDates = dates;
            calendarSelectionPage.DateSelected += OnDateSelected;

            NavigationPage.SetHasNavigationBar(calendarSelectionPage, false);
            await this.Navigation.PushAsync(calendarSelectionPage);
        }

        /// <summary>
        /// Day takes the English DayOfWeek name, which UpdateDayFontSize compares with Wednesday.
        /// DayTitle takes the full month name and day number in the current culture's 'MMMM d'
        /// format.
        /// </summary>
        private void UpdateDay(DateTime date)
        {
            this.Date = date;
            this.Day = date.DayOfWeek.ToString();
            this.DayTitle = date.ToString("MMMM d");
            this.UpdateDayFontSize();
        }

        /// <summary>
        /// Only updates the shown day; the calendar page is not popped here and
        /// DateSelectionChanged is not raised.
        /// </summary>
        private void OnDateSelected(object sender, DateTime e)
        {
            this.UpdateDay(e);
        }
    }

    /// <summary>
    /// Reuses the weekday plan unchanged except for the titles and the time description.
    /// </summary>
    public class TwoPayFirstThirdPlanViewModel : DayBasedPlanViewModel
    {
        public TwoPayFirstThirdPlanViewModel(int[] days, int defaultDay, double amount)
            : base(days, defaultDay, amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_DAY, StringResources.STEP3);
            Step3Title = string.Format(StringResources.STEP3_PAYMENT_PLAN, StringResources.STEP4);
            this.TimeDescription = StringResources.TIME_DESCRIPTION_TWO_13;
        }
    }

    public class TwoPaySecondFourthPlanViewModel : DayBasedPlanViewModel
    {
        public TwoPaySecondFourthPlanViewModel(int[] days, int defaultDay, double amount)
            : base(days, defaultDay, amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_DAY, StringResources.STEP3);
            Step3Title = string.Format(StringResources.STEP3_PAYMENT_PLAN, StringResources.STEP4);
            this.TimeDescription = StringResources.TIME_DESCRIPTION_TWO_24;
        }
    }

    public class TwoPayTwoDatePlanViewModel : DateBasedPlanViewModel
    {
        public TwoPayTwoDatePlanViewModel(int[] date1Dates, int defaultDate1, double amount, int[] date2Dates, int defaultDate2)
            : base(date1Dates, defaultDate1, amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_DATE, StringResources.STEP3);
            Step3Title = string.Format(StringResources.STEP3_PAYMENT_PLAN, StringResources.STEP4);
            this.TimeDescription = StringResources.TIME_DESCRIPTION_TWO_DATE;
            // The base constructor already ran UpdateDate1 while IsDate2Visible was false, so the
            // font was sized for one date. UpdateDate2 below resizes it now that both dates are
            // visible.
            this.IsDate2Visible = true;
            this.Date2Dates = date2Dates;
            this.UpdateDate2(defaultDate2);
        }

        protected int[] Date2Dates { get; set; }

        /// <summary>
        /// Mirrors UpdateDate1 for the second date, so on phones the font becomes the reduced size
        /// while both dates show.
        /// </summary>
        protected void UpdateDate2(int date)
        {
            this.Date2 = date;
            this.Date2Superscript = Common.Utility.GetDateSupersript(this.Date2);
            this.Date2Title = this.Date2.ToString()
                + this.Date2Superscript
                + " " + StringResources.OF_EVERY_MONTH;
            this.UpdateDateFontSize();
            this.OnDateSelected();
        }

        protected override async void ExecuteDate2Clicked(object e)
        {
            var dateSelectionPage = new DateSelectionPage();
            dateSelectionPage.Dates = this.Date2Dates;
            dateSelectionPage.SelectedDate = this.Date2;
            // The second picker uses the same title as the first, PAYMENT_DATE.
            dateSelectionPage.Title = Date1SelectionPageTitle;
            dateSelectionPage.DateSelected += OnDate2Selected;

            NavigationPage.SetHasNavigationBar(dateSelectionPage, false);

            await this.Navigation.PushAsync(dateSelectionPage);
        }

        private async void OnDate2Selected(object sender, int e)
        {
            this.UpdateDate2(e);
            await this.Navigation.PopAsync();
        }
    }

}

/*
 * View model for a plan paid on a weekday. The constructor turns the allowed day numbers and the
 * default into weekday names with Utility.GetWeekDays and GetWeekDay. Tapping the day pushes a
 * DaySelectionPage, and its choice is applied through UpdateDay before the page is popped.
 */
using System;
using TelriZa.Resources;
using TelriZa.Views;
using Xamarin.Forms;

namespace TelriZa.ViewModels.Plans
{
    public class DayBasedPlanViewModel : PlanViewModelBase
    {
        public DayBasedPlanViewModel(int[] days,int defaultDay,double amount)
        {
            this.IsDate1Visible = false;
            this.IsDate2Visible = false;
            this.IsDayVisible = true;
            this.Preposition = StringResources.PREP_ON;
            this.Rent = amount;

            this.Days = TelriZa.Common.Utility.GetWeekDays(days);
            this.UpdateDay(TelriZa.Common.Utility.GetWeekDay(defaultDay));
        }

        protected string[] Days { get; set; }

        /// <summary>
        /// Day and DayTitle hold the same name. When called from the constructor, the event is
        /// raised before any handler can be attached.
        /// </summary>
        protected void UpdateDay(string day)
        {
            this.Day = day;
            this.DayTitle = this.Day;
            this.UpdateDayFontSize();
            this.OnDateSelected();
        }

        protected override async void ExecuteDayClicked(object e)
        {
            var daySelectionPage = new DaySelectionPage();
            daySelectionPage.Days = this.Days;
            daySelectionPage.SelectedDay = this.Day;
            daySelectionPage.Title = StringResources.PAYMENT_DAY;
            daySelectionPage.DaySelected += OnDaySelected;

            NavigationPage.SetHasNavigationBar(daySelectionPage, false);

            await this.Navigation.PushAsync(daySelectionPage);
        }

        private async void OnDaySelected(object sender, string e)
        {
            this.UpdateDay(e);
            await this.Navigation.PopAsync();
        }
    }
}

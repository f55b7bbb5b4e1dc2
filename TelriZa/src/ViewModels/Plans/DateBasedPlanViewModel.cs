/*
 * View model for a plan paid on one chosen day of the month. The constructor shows only the first
 * date, stores the allowed dates and applies the default through UpdateDate1. Tapping the date
 * pushes a DateSelectionPage, and its selection runs UpdateDate1 again and pops the page.
 */
using System;
using TelriZa.Resources;
using TelriZa.Views;
using Xamarin.Forms;

namespace TelriZa.ViewModels.Plans
{
    public class DateBasedPlanViewModel:PlanViewModelBase
    {
        public DateBasedPlanViewModel(int[] date1Dates,int defaultDate1,double amount)
        {
            Step2Title = string.Format(StringResources.STEP2_PAYMENT_PLAN_DATE, StringResources.STEP2);

            this.IsDate1Visible = true;
            this.IsDate2Visible = false;
            this.IsDayVisible = false;
            this.Preposition = StringResources.PREP_ON_THE;
            this.TimeDescription = StringResources.TIME_DESCRIPTION_DATE;
            this.Date1SelectionPageTitle = StringResources.PAYMENT_DATE;

            this.Rent = amount;
            this.Date1Dates = date1Dates;
            this.UpdateDate1(defaultDate1);
        }

        protected int[] Date1Dates { get; set; }

        protected string Date1SelectionPageTitle { get; set; }

        /// <summary>
        /// Builds Date1Title from the number, the suffix from Utility.GetDateSupersript and the
        /// OF_EVERY_MONTH text. It then resizes the font and raises DateSelectionChanged through
        /// the base's parameterless OnDateSelected.
        /// </summary>
        protected void UpdateDate1(int date)
        {
            this.Date1 = date;
            this.Date1Superscript = Common.Utility.GetDateSupersript(this.Date1);
            this.Date1Title = this.Date1.ToString()
                + this.Date1Superscript
                + " " + StringResources.OF_EVERY_MONTH;
            this.UpdateDateFontSize();
            this.OnDateSelected();
        }

        protected override async void ExecuteDate1Clicked(object e)
        {
            var dateSelectionPage = new DateSelectionPage();
            dateSelectionPage.Dates = this.Date1Dates;
            dateSelectionPage.SelectedDate = this.Date1;
            dateSelectionPage.Title = Date1SelectionPageTitle;
            // This binds to the private two-argument OnDateSelected overload below, not to the
            // base method.
            dateSelectionPage.DateSelected += OnDateSelected;

            NavigationPage.SetHasNavigationBar(dateSelectionPage, false);

            await this.Navigation.PushAsync(dateSelectionPage);
        }

        private async void OnDateSelected(object sender, int e)
        {
            this.UpdateDate1(e);
            await this.Navigation.PopAsync();
        }
    }
}

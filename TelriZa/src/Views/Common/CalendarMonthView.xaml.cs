/*
 * Shows one month as a grid of day cells. Assigning SelectedDate builds the grid for that date's
 * month, placing blank padding cells before day 1. AvailableDates enables or disables cells by
 * day-of-month number. Clicking a cell deselects the previous cell, sets SelectedDate and raises
 * DateSelected. Each cell's width is bound to DayViewWidth, which is recomputed whenever the
 * view's size changes.
 */
using System;
using System.Linq;
using Xamarin.Forms.Xaml;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalendarMonthView : ContentView
	{
        /// <summary>
        /// This default width applies until OnSizeChanged recomputes it as one seventh of the
        /// container width.
        /// </summary>
        public static readonly BindableProperty DayViewWidthProperty = BindableProperty.Create("DayViewWidth", typeof(double), typeof(CalendarMonthView), ViewMeasurements.CAL_DAY_VIEW_WIDTH);

        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create("SelectedDate", typeof(DateTime), typeof(CalendarMonthView), default(DateTime), propertyChanged: OnSelectedDateChanged);

        /// <summary>
        /// Holds day-of-month numbers rather than full dates; for example, {3, 10} enables only the
        /// cells for the 3rd and the 10th.
        /// </summary>
        public static readonly BindableProperty AvailableDatesProperty = BindableProperty.Create("AvailableDates", typeof(int[]), typeof(CalendarMonthView), default(int[]), propertyChanged: OnDatesChanged);

        public event EventHandler<DateTime> DateSelected;

        /// <summary>
        /// The cell currently marked as selected; InitializeView sets it while building the grid,
        /// and each click replaces it.
        /// </summary>
        CalendarDayView selectedDayView;
        /// <summary>
        /// Number of blank leading cells, equal to the weekday index of the month's first day
        /// (Sunday = 0). OnSizeChanged also uses it to offset GridMonth.
        /// </summary>
        int emptyViewsCount;

        public double DayViewWidth
        {
            get { return (double)GetValue(DayViewWidthProperty); }
            set { SetValue(DayViewWidthProperty, value); }
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Once cells exist, InitializeView only updates the month label, so later date changes do
        /// not rebuild the grid.
        /// </summary>
        static void OnSelectedDateChanged(BindableObject bindable, object oldValue, object newValue)
        {

            if (bindable != null)
            {
                if (newValue != null)
                {
                    var calendar = (CalendarMonthView)bindable;
                    var date = (DateTime)newValue;
                    calendar.InitializeView(date);
                }
            }
        }

        public int[] AvailableDates
        {
            get { return (int[])GetValue(AvailableDatesProperty); }
            set { SetValue(AvailableDatesProperty, value); }
        }

        /// <summary>
        /// Null assignments are ignored, so the cells keep their previous enabled state.
        /// </summary>
        static void OnDatesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable != null)
            {
                if (newValue != null)
                {
                    var calendarView = (CalendarMonthView)bindable;
                    calendarView.UpdateAvailableDates();
                }
            }
        }

        public CalendarMonthView()
		{
			InitializeComponent ();
            SizeChanged += OnSizeChanged;
        }

        void OnSizeChanged(object sender, EventArgs e)
        {
            if (DaysContainer.Width > 0)
            {
                // The cast truncates to a whole number. For example, a width of 350 gives 50 per
                // cell, and with 3 blank cells GridMonth gets a left margin of 150.
                DayViewWidth = (int)(DaysContainer.Width / 7);
                var emptySpace = emptyViewsCount * DayViewWidth;
                GridMonth.Margin = new Thickness(emptySpace, 0, 0, 0);
            }
        }

        void InitializeView(DateTime date)
        {
            LabelDate.Text = date.ToString("MMM");
            // Cells are built only when the container is empty, so the grid reflects the first
            // date assigned; a later date in another month keeps the existing cells.
            if (DaysContainer.Children.Count <= 0)
            {
                var firstDayOfMonth = new DateTime(date.Year, date.Month, 1);
                var lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
                // For example, a month that starts on a Wednesday gets 3 blank cells before day 1.
                emptyViewsCount = (int)firstDayOfMonth.DayOfWeek;
                for (int i = 0; i < emptyViewsCount; i++)
                {
                    var dayView = new CalendarDayView();

                    SetViewSize(dayView);

                    DaysContainer.Children.Add(dayView);
                }

                for (int i = firstDayOfMonth.Day; i <= lastDayOfMonth.Day; i++)
                {
                    var day = new DateTime(firstDayOfMonth.Year, firstDayOfMonth.Month, i);

                    var dayView = new CalendarDayView
                    {
                        BindingContext = day
                    };

                    dayView.Clicked += OnCalendarDayViewClicked;

                    SetViewSize(dayView);

                    // Compares only the day number, not the month or year.
                    if (day.Day == SelectedDate.Day)
                    {
                        dayView.IsSelected = true;
                        selectedDayView = dayView;
                    }

                    // When the list is null or empty, the enabled state is not set here.
                    if(AvailableDates != null && AvailableDates.Length > 0)
                    {
                        dayView.IsEnabled = AvailableDates.Contains(day.Day);
                    }

                    DaysContainer.Children.Add(dayView);
                }
            }
        }

        void UpdateAvailableDates()
        {
            if(AvailableDates != null && AvailableDates.Length > 0 && DaysContainer.Children.Count > 0)
            {
                foreach (View view in DaysContainer.Children)
                {
                    // Blank padding cells have no DateTime binding context, so they are skipped.
                    if (view.BindingContext != null && view.BindingContext is DateTime)
                    {
                        DateTime day = (DateTime)view.BindingContext;
                        view.IsEnabled = AvailableDates.Contains(day.Day);
                    }
                }
            }
        }

        void OnCalendarDayViewClicked(object sender, EventArgs e)
        {
            var calendarViewClicked = (CalendarDayView)sender;

            // The previous cell is cleared before SelectedDate is reassigned. That assignment runs
            // OnSelectedDateChanged, which only relabels because the cells already exist.
            selectedDayView.IsSelected = false;

            var date = (DateTime)calendarViewClicked.BindingContext;
            SelectedDate = date;

            DateSelected?.Invoke(this, date);

            selectedDayView = calendarViewClicked;
        }

        void SetViewSize(View view)
        {
            view.HeightRequest = ViewMeasurements.CAL_ROW_HEIGHT;
            // The two-way binding ties every cell's WidthRequest to DayViewWidth, so one
            // assignment in OnSizeChanged resizes all cells.
            view.SetBinding(WidthRequestProperty, new Binding { Source = this, Path = "DayViewWidth", Mode = BindingMode.TwoWay });
        }

    }
}

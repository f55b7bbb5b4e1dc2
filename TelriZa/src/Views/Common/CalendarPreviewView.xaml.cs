/*
 * Shows a scrollable calendar of a lease's date range, fetched through the user service each time
 * the page appears, and marks payment dates, weekends and holidays. The load step stores the full
 * day-by-day range and the payment and holiday lists in fields, then draws only the start year.
 * The next and previous handlers read the shown year back from YearLabel, redraw that year from
 * the stored fields and toggle the two navigation buttons. Each draw builds a fresh seven-column
 * grid and replaces the scroll view's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Services;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;
namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPreviewView : ContentPage
    {
        /// <summary>
        /// Every day from lease start to end, both included, filled by the load step; the year
        /// handlers filter this list instead of fetching again.
        /// </summary>
        List<DateTime> monthDate = new List<DateTime>();
        /// <summary>
        /// Payment dates from the response; when cells are painted they are matched by calendar
        /// date only.
        /// </summary>
        List<DateTime> selectedDate = new List<DateTime>();
        /// <summary>
        /// Holiday dates get the same text color as weekends unless the day is also a payment date.
        /// </summary>
        List<DateTime> holidays = new List<DateTime>();
        IUIUserService _UserService;
        CalenderPreviewDetails _viewModel;
        /// <summary>
        /// Only stores the view model and the service; nothing is fetched until OnAppearing.
        /// </summary>
        public CalendarPreviewView(CalenderPreviewDetails _viewModel, IUIUserService UserService)
        {
            _UserService = UserService;
            this._viewModel = _viewModel;
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Runs on every appearance, so coming back to the page fetches and redraws again; the
        /// navigation bar and status bar are set only after the load finishes, and base.OnAppearing
        /// runs last.
        /// </summary>
        protected async override void OnAppearing()
        {
            await IntializeLoad(_viewModel);
            NavigationPage.SetHasNavigationBar(this, false);
            Color color = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);
            base.OnAppearing();
        }
        /// <summary>
        /// Raised by OnTapped with the original sender, so a host can handle back taps instead of
        /// this page navigating itself.
        /// </summary>
        public event EventHandler<EventArgs> BackClicked;
        void OnTapped(object sender, EventArgs e)
        {
            BackClicked?.Invoke(sender, e);
        }
        /// <summary>
        /// The progress indicator is hidden at the end on both the success and the error path; with
        /// a null view model it is shown and hidden with nothing loaded.
        /// </summary>
        async Task IntializeLoad(CalenderPreviewDetails viewModel)
        {
            var displayService = Startup.Instance.Container.Resolve<IDisplayService>();
            displayService.ShowProgress();
            if (viewModel !=null)
            {
            
                var response = await _UserService.GetCalendarLeasePreviewDetailsAsync(viewModel.getCalendarPreview);
                if (response.IsSuccess)
                {
                    
                    DateTime year=response.Data.StartDate;
                    selectedDate = response.Data.PaymentDates;
                    // The first year shown is the start year, so only that year's dates go to the
                    // renderer.
                    monthDate = calendarDates(response.Data.StartDate,response.Data.EndDate);
                    holidays = response.Data.Holidays;
                    var yearDates = monthDate.Where(x => x.Year == response.Data.StartDate.Year).ToList();
                    YearLabel.Text = year.Date.Year.ToString();
                    // The range begins at StartDate, so no earlier year exists and the previous
                    // button starts hidden; next is shown only when EndDate falls in a later year.
                    if(monthDate.Any(x=>x.Year< year.Date.Year))
                        PreviousDate.IsVisible =true;
                    else
                        PreviousDate.IsVisible = false;
                    if (monthDate.Any(x=>x.Year > year.Date.Year))
                        NextDate.IsVisible = true;
                    else
                        NextDate.IsVisible = false;
                    intializedLoadDate(selectedDate, yearDates, holidays);
                }
                else
                {
                    // On failure the message is shown and the fields keep whatever they held
                    // before.
                    await displayService.ShowError(response.Message);
                }
            }          
            displayService.HideProgress();
        }
        /// <summary>
        /// Draws one block per month; the monthDate parameter hides the field and holds only the
        /// dates to draw, normally one year's worth.
        /// </summary>
        void intializedLoadDate(List<DateTime> selectedDate, List<DateTime> monthDate, List<DateTime> holidays)
        {

            Grid _grid = new Grid();
            _grid.ColumnSpacing = 0;
            _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

            // Seven equal star columns, one per weekday; a cell's column is (int)DayOfWeek, so
            // Sunday is column 0 and Saturday column 6.
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(14.28, GridUnitType.Star) });

            int rowIndex = 0;
            // Years and months come out in the order the dates appear, which is ascending because
            // calendarDates builds the list day by day.
            foreach (var yearGroup in monthDate.Select(x => x.Year).Distinct())
            {
                foreach (var monthGroup in monthDate.Where(x => x.Year == yearGroup).Select(x => x.Month).Distinct())
                {
                    var FirstDate = monthDate.Where(x => x.Year == yearGroup && x.Month == monthGroup).Select(x => x.Date).Min();
                    var LastDate = monthDate.Where(x => x.Year == yearGroup && x.Month == monthGroup).Select(x => x.Date).Max();

                    string month = FirstDate.ToString("MMM");
                    // The month abbreviation is placed in the column of the month's first day and
                    // takes a row to itself.
                    _grid.Children.Add(HeaderLabelAdded(month, (Color)Application.Current.Resources["Midnight"], Color.Transparent, 16), (int)FirstDate.DayOfWeek, rowIndex);
                    rowIndex++;
                    foreach (var item in monthDate.Where(x => x.Year == yearGroup && x.Month == monthGroup))
                    {
                        // The payment check comes first, so a payment on a weekend or holiday
                        // still gets the payment colors.
                        if (selectedDate.Any(x => x.Date == item))
                        {
                            _grid.Children.Add(BodyLabelAdded(item.Day.ToString(), Color.FromHex("#F4F5FA"), Color.FromHex("#1E0B66")), (int)item.DayOfWeek, rowIndex);
                        }
                        else if (item.DayOfWeek == DayOfWeek.Saturday || item.DayOfWeek == DayOfWeek.Sunday || holidays.Any(x => x.Date == item))
                        {
                            _grid.Children.Add(BodyLabelAdded(item.Day.ToString(), Color.FromHex("#979294"), Color.Transparent), (int)item.DayOfWeek, rowIndex);
                        }
                        else
                        {
                            _grid.Children.Add(BodyLabelAdded(item.Day.ToString(), Color.FromHex("#1C1C1D"), Color.Transparent), (int)item.DayOfWeek, rowIndex);
                        }
                        // The row advances after each Saturday and after the month's last day.
                        // Example: a month whose 1st is a Wednesday puts its header in column 3,
                        // days 1 to 4 in columns 3 to 6 of the next row, then day 5, a Sunday,
                        // starts column 0 on the row below; after the last day the next month's
                        // header gets a new row.
                        if (LastDate == item || item.DayOfWeek == DayOfWeek.Saturday)
                            rowIndex++;
                    }
                }
            }
            // Setting the content drops the grid from any earlier draw.
            TableDataScrollView.Content = _grid;
        }
        /// <summary>
        /// Wraps a centered label in a padding-free frame sized from ViewMeasurements; the border
        /// uses the background color, so only the fill shows, and fontSize is applied over
        /// TableHeadingStyle.
        /// </summary>
        View HeaderLabelAdded(string text, Color color, Color backcolor, int fontSize = 13)
        {
            Frame frame = new Frame();
            frame.BackgroundColor = backcolor;
            frame.BorderColor = backcolor;
            frame.WidthRequest = ViewMeasurements.CAL_DAY_HEIGHT;
            frame.HeightRequest = ViewMeasurements.CAL_DAY_WIDTH;

            frame.VerticalOptions = LayoutOptions.Center;
            frame.HorizontalOptions = LayoutOptions.Center;
            frame.CornerRadius = ViewMeasurements.CAL_DAY_COR_RADIUS;
            frame.Padding = 0;
            Label _label = new Label
            {
                Style = (Style)Application.Current.Resources["TableHeadingStyle"],
                Text = text,
                TextColor = color,
                FontSize = fontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            frame.Content = _label;
            return frame;
        }
        /// <summary>
        /// Builds the same frame as the header, but the label uses CalendarLabelStyle and the
        /// fontSize argument is never applied.
        /// </summary>
        View BodyLabelAdded(string text, Color color, Color backcolor, int fontSize = 13)
        {
            Frame frame = new Frame();
            frame.BackgroundColor = backcolor;
            frame.BorderColor = backcolor;
            frame.WidthRequest = ViewMeasurements.CAL_DAY_HEIGHT;
            frame.HeightRequest = ViewMeasurements.CAL_DAY_WIDTH;

            frame.VerticalOptions = LayoutOptions.Center;
            frame.HorizontalOptions = LayoutOptions.Center;
            frame.CornerRadius = ViewMeasurements.CAL_DAY_COR_RADIUS;
            frame.Padding = 0;

            Label _label = new Label
            {
                Style = (Style)Application.Current.Resources["CalendarLabelStyle"],
                Text = text,
                TextColor = color,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            frame.Content = _label;
            return frame;
        }
        View BorderAdded(string text, Color color, Color backcolor)
        {
            Color SEP = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            return new BoxView { HeightRequest = 0.1, HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(0, 0, 0, 60), BackgroundColor = SEP };
        }

        /// <summary>
        /// Steps one day at a time from start to end, both included; if start is after end the list
        /// is empty. Example: 30 January to 2 February gives four entries, each keeping the start's
        /// time of day.
        /// </summary>
        List<DateTime> calendarDates(DateTime startDate, DateTime endDate)
        {
            List<DateTime> dates = new List<DateTime>();

            while (startDate <= endDate)
            {
                dates.Add(startDate);
                startDate = startDate.AddDays(1);
            }
            return dates;
        }
        /// <summary>
        /// Sets the status bar back to the Rhino resource color after OnAppearing had set it to
        /// Midnight.
        /// </summary>
        protected override void OnDisappearing()
        {
            Color SEP = (Color)Xamarin.Forms.Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(SEP);
            base.OnDisappearing();
        }
        /// <summary>
        /// Pops this page from the navigation stack.
        /// </summary>
        async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(YearLabel.Text))
            {
                int Year = Convert.ToInt32(YearLabel.Text);
                var previousdates = monthDate.Where(x => !(x.Year == Year)).ToList();
                YearLabel.Text = previousdates.Min(x => x.Year).ToString();
                intializedLoadDate(selectedDate, previousdates, holidays);
            }
        }
        /// <summary>
        /// The year comes from YearLabel, so the label must hold the shown year; the buttons are
        /// toggled for the target year, but the label and grid change only when that year has
        /// dates.
        /// </summary>
        void NextDateButton_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(YearLabel.Text))
            {
                int Year = Convert.ToInt32(YearLabel.Text) + 1;
                if (monthDate.Any(x => x.Year < Year))
                    PreviousDate.IsVisible = true;
                else
                    PreviousDate.IsVisible = false;
                if (monthDate.Any(x => x.Year > Year))
                    NextDate.IsVisible = true;
                else
                    NextDate.IsVisible = false;
                var yearDates = monthDate.Where(x => x.Year == Year).ToList();

                if (yearDates.Count() > 0)
                {
                    YearLabel.Text =Year.ToString();
                    intializedLoadDate(selectedDate, yearDates, holidays);
                }
            }
        }
        /// <summary>
        /// Same steps as the next handler, moving back one year.
        /// </summary>
        void PreviousDateButton_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(YearLabel.Text))
            {
                int Year = Convert.ToInt32(YearLabel.Text) - 1;
                if (monthDate.Any(x => x.Year < Year))
                    PreviousDate.IsVisible = true;
                else
                    PreviousDate.IsVisible = false;
                if (monthDate.Any(x => x.Year > Year))
                    NextDate.IsVisible = true;
                else
                    NextDate.IsVisible = false;
                var yearDates = monthDate.Where(x => x.Year == Year).ToList();
                if (yearDates.Count() > 0)
                {
                    YearLabel.Text = Year.ToString();
                    intializedLoadDate(selectedDate, yearDates, holidays);
                }
            }
        }
    }
}

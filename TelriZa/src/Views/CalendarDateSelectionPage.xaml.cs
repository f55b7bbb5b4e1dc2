/*
 * Lets the user pick a date from a calendar control, then passes that date on to both bindings and
 * event listeners. A date coming from CalendarView is stored in the two-way SelectedDate property,
 * and the page then raises its own DateSelected event. Each time the page appears it hides the
 * navigation bar and sets the status bar colour through a platform service.
 */
using TelriZa.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarDateSelectionPage : ContentPage
    {
        public CalendarDateSelectionPage()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            // Subscribed after InitializeComponent, because CalendarView only exists once the XAML
            // has been loaded.
            CalendarView.DateSelected += OnDateSelected;
        }

        /// <summary>
        /// Two-way, so a picked date also flows back to whatever the page's SelectedDate is bound
        /// to.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
            nameof(SelectedDate),
            typeof(DateTime),
            typeof(CalendarDateSelectionPage),
            default(DateTime),
            BindingMode.TwoWay);

        public static readonly BindableProperty AvailableDatesProperty = BindableProperty.Create(
            nameof(AvailableDates),
            typeof(int[]),
            typeof(CalendarDateSelectionPage),
            null,
            BindingMode.TwoWay);

        public event EventHandler<DateTime> DateSelected;

        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public int[] AvailableDates
        {
            get => (int[])GetValue(AvailableDatesProperty);
            set => SetValue(AvailableDatesProperty, value);
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The indexer throws if the "Rhino" key is missing, and the cast throws if that value
            // is not a Color.
            var statusBarColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarColor);

            base.OnAppearing();
        }

        private void OnDateSelected(object sender, DateTime e)
        {
            // The property is set first, so bound values are already updated when DateSelected
            // listeners run.
            SelectedDate = e;
            DateSelected?.Invoke(this, e);
        }

        private async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}

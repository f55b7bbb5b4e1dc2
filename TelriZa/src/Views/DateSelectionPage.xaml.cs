/*
 * Shows a list of integer dates, sizes the list container to fit them and reports the tapped date
 * to subscribers through DateSelected. Assigning Dates runs OnDatesChanged, which sets the
 * container height from the number of entries. When the page appears it hides the navigation bar
 * and sets the status bar colour through a dependency service. The back button pops the page off
 * the navigation stack.
 */
using TelriZa.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateSelectionPage : ContentPage
    {
        #region Bindable Properties

        /// <summary>
        /// Changes call OnDatesChanged; a null or empty array leaves the previous height in place.
        /// </summary>
        public static readonly BindableProperty DatesProperty =
            BindableProperty.Create(nameof(Dates), typeof(int[]), typeof(DateSelectionPage), propertyChanged: OnDatesChanged);


        /// <summary>
        /// Defaults to 0; OnItemTapped reports a selection through DateSelected and does not set
        /// this property.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(int), typeof(DateSelectionPage), defaultValue: 0);

        #endregion

        public DateSelectionPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        #region Events

        public event EventHandler<int> DateSelected;

        #endregion

        static void OnDatesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = (DateSelectionPage)bindable;

            if (newValue is int[])
            {
                var dates = (int[])newValue;
                if (dates != null && dates.Length > 0)
                {
                    // For example, 5 dates give a height of 5 × INFO_ROW_HEIGHT.
                    page.ListViewDatesContainer.HeightRequest = dates.Length * Common.ViewMeasurements.INFO_ROW_HEIGHT;
                }
            }
        }

        #region Public Members

        public int[] Dates
        {
            get { return (int[])GetValue(DatesProperty); }
            set { SetValue(DatesProperty, value); }
        }

        public int SelectedDate
        {
            get { return (int)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        #endregion

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The "Rhino" resource must exist and hold a Color, or the lookup or cast throws.
            var statusBarLightColor = (Color)Application.Current.Resources["Rhino"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarLightColor);
            base.OnAppearing();
        }

        private void OnItemTapped(object sender, SelectionChangedEventArgs e)
        {
            // Requires at least one selected item whose first entry is a boxed int; the cast
            // unboxes it.
            int selectedDate = (int)e.CurrentSelection[0];
            DateSelected?.Invoke(this, selectedDate); ;
        }

        private async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}

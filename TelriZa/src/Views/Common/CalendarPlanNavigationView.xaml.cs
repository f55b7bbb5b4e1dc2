/*
 * A content view that holds a bindable Title, shows or hides an info grid on each info tap, and
 * passes back taps to the hosting page through BackClicked, which then decides what to do.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPlanNavigationView : ContentView {

        /// <summary>
        /// Title is a bindable property so XAML bindings can set it.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CalendarPlanNavigationView), default(string));

        public event EventHandler<EventArgs> BackClicked;

        public CalendarPlanNavigationView() {
            InitializeComponent();
        }

        public string Title {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        private void OnInfoClicked(object sender, EventArgs e) {
            // Each tap flips the grid's current visibility.
            GridInfo.IsVisible = !GridInfo.IsVisible;
        }

        private void OnBackClicked(object sender, EventArgs e) {
            // With no subscriber, a back tap does nothing. Handlers receive this view as the
            // sender, not the tapped button.
            BackClicked?.Invoke(this, e);
        }
    }
}

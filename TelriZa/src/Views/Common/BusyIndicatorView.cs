/*
 * Covers its area with a transparent layer holding a centred activity indicator. Setting IsBusy
 * shows the view and spins the indicator together, and clearing it hides both.
 */
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A full-page overlay with an activity indicator, shown while IsBusy is true.
    /// </summary>
    public class BusyIndicatorView : ContentView
    {
        /// <summary>
        /// The default is false, and the change handler runs only when the value actually changes.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(BusyIndicatorView), false, propertyChanged: OnIsBusyChanged);

        readonly ActivityIndicator indicator;

        public BusyIndicatorView()
        {
            indicator = new ActivityIndicator
            {
                HeightRequest = ViewMeasurements.ACTIVITY_INDIC_SIZE,
                WidthRequest = ViewMeasurements.ACTIVITY_INDIC_SIZE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "White");

            BackgroundColor = Color.Transparent;
            // Starts hidden to match the false default, since no change handler runs for the
            // default value.
            IsVisible = false;
            Content = indicator;
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        static void OnIsBusyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (BusyIndicatorView)bindable;
            // Visibility and spinning always follow the same value, so the indicator never spins
            // while hidden.
            view.IsVisible = (bool)newValue;
            view.indicator.IsRunning = (bool)newValue;
        }
    }
}

/*
 * Draws one round day cell whose label shows the Day of its BindingContext. A tap on an enabled
 * cell bound to a DateTime marks it selected and raises Clicked. Selection only restyles the cell,
 * and the cell never deselects itself; IsSelected must be set back to false from outside.
 */
using System;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A round day cell of the month view. It shows the day of the DateTime it is bound to (an empty cell has none);
    /// a tap selects it and raises Clicked.
    /// </summary>
    public class CalendarDayView : ContentView
    {
        /// <summary>
        /// The change handler swaps the colours between selected and plain.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CalendarDayView), false, propertyChanged: OnIsSelectedChanged);

        readonly Frame dayFrame;
        readonly Label dayLabel;

        public event EventHandler<EventArgs> Clicked;

        public CalendarDayView()
        {
            dayLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            dayLabel.SetDynamicResource(StyleProperty, "CalendarLabelStyle");
            dayLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            // With a DateTime context this shows its day number, for example 14 for the 14th.
            dayLabel.SetBinding(Label.TextProperty, "Day");
            // The label follows the view's own IsEnabled, so a disabled cell's label is disabled
            // too.
            dayLabel.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += OnTapped;
            dayLabel.GestureRecognizers.Add(tap);

            dayFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = ViewMeasurements.CAL_DAY_COR_RADIUS,
                HeightRequest = ViewMeasurements.CAL_DAY_HEIGHT,
                WidthRequest = ViewMeasurements.CAL_DAY_WIDTH,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Content = dayLabel
            };

            Content = dayFrame;
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        void OnTapped(object sender, EventArgs e)
        {
            // Taps are ignored when the cell has no DateTime context or is disabled, so an empty
            // cell is never selected.
            if (BindingContext is DateTime && IsEnabled)
            {
                IsSelected = true;
                Clicked?.Invoke(this, e);
            }
        }

        static void OnIsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CalendarDayView)bindable;
            if ((bool)newValue)
            {
                view.dayFrame.SetDynamicResource(BackgroundColorProperty, "Midnight");
                view.dayLabel.SetDynamicResource(Label.TextColorProperty, "White");
            }
            else
            {
                // Deselecting makes the frame transparent again and restores the "Carbon" text
                // colour resource.
                view.dayFrame.BackgroundColor = Color.Transparent;
                view.dayLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            }
        }
    }
}

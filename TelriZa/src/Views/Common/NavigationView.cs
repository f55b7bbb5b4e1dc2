/*
 * Builds a page header in code. A back button, a centred title and an info button overlap in one
 * grid cell, and their horizontal options place them at the start, centre and end. Both buttons
 * come from CreateButton, whose tap handler raises BackClicked or ViewInfoClicked again with this
 * view as sender. The visibility of the buttons binds to HasBackButton and HasInfoButton.
 */
using System;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// The page header: back arrow, centred title and an optional info button.
    /// </summary>
    public class NavigationView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationView), null);
        /// <summary>
        /// Defaults to true, so pages show the back arrow unless they set this false.
        /// </summary>
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(NavigationView), true);
        /// <summary>
        /// Defaults to false, so the info button stays hidden unless a page turns it on.
        /// </summary>
        public static readonly BindableProperty HasInfoButtonProperty = BindableProperty.Create(nameof(HasInfoButton), typeof(bool), typeof(NavigationView), false);

        public event EventHandler<EventArgs> BackClicked;
        public event EventHandler<EventArgs> ViewInfoClicked;

        public NavigationView()
        {
            // The lambda raises the event with this as sender, so subscribers see the
            // NavigationView rather than the tapped image.
            var backButton = CreateButton("left_chevron.png", "Back", LayoutOptions.Start, (s, e) => BackClicked?.Invoke(this, e));
            backButton.SetBinding(IsVisibleProperty, new Binding(nameof(HasBackButton), source: this));

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(StyleProperty, "PageTitleStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var infoButton = CreateButton("info.png", "Info", LayoutOptions.End, (s, e) => ViewInfoClicked?.Invoke(this, e));
            infoButton.SetBinding(IsVisibleProperty, new Binding(nameof(HasInfoButton), source: this));

            Content = new Grid
            {
                HeightRequest = ViewMeasurements.NAV_BAR_HEIGTH,
                Margin = new Thickness(ViewMeasurements.PAGE_MARGIN, 0),
                Children = { backButton, titleLabel, infoButton }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool HasBackButton
        {
            get => (bool)GetValue(HasBackButtonProperty);
            set => SetValue(HasBackButtonProperty, value);
        }

        public bool HasInfoButton
        {
            get => (bool)GetValue(HasInfoButtonProperty);
            set => SetValue(HasInfoButtonProperty, value);
        }

        /// <summary>
        /// Wraps an image in a fixed-size grid, with the tap gesture attached to the image itself.
        /// The same options place the image inside the grid and the grid inside the header.
        /// </summary>
        static Grid CreateButton(string icon, string name, LayoutOptions options, EventHandler tapped)
        {
            // StyleId and AutomationId both carry the name, Back or Info, which gives UI tests a
            // stable identifier for each button.
            var image = new Image
            {
                Source = icon,
                HeightRequest = ViewMeasurements.LEFT_IMG_SIZE,
                WidthRequest = ViewMeasurements.LEFT_IMG_SIZE,
                HorizontalOptions = options,
                VerticalOptions = LayoutOptions.Center,
                StyleId = name,
                AutomationId = name
            };
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += tapped;
            image.GestureRecognizers.Add(tap);

            var button = new Grid
            {
                HeightRequest = ViewMeasurements.BACK_BUTTON_SIZE,
                WidthRequest = ViewMeasurements.BACK_BUTTON_SIZE,
                HorizontalOptions = options
            };
            button.Children.Add(image);
            return button;
        }
    }
}

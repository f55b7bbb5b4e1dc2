/*
 * Builds one key/value row in code. Two labels and a separator share a single grid cell, and their
 * layout options push them apart: the key to the left, the value to the right and the separator to
 * the bottom. Each part binds to this view's own properties with the view as source, so the row
 * works whatever its BindingContext is. Styles come from dynamic resources and follow later
 * changes to those resources.
 */
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A table row: the key on the left, the value on the right and a separator below unless HasBorder is false.
    /// </summary>
    public class KeyValueView : ContentView
    {
        public static readonly BindableProperty KeyProperty = BindableProperty.Create(nameof(Key), typeof(string), typeof(KeyValueView), null);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(KeyValueView), null);
        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(KeyValueView), true);

        public KeyValueView()
        {
            var keyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            keyLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            keyLabel.SetBinding(Label.TextProperty, new Binding(nameof(Key), source: this));

            var valueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            valueLabel.SetDynamicResource(StyleProperty, "TableEntryBoldStyle");
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));

            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.End
            };
            separator.SetDynamicResource(StyleProperty, "SeperatorStyle");
            // HasBorder defaults to true, so the separator shows unless a row sets it to false,
            // for example the last row of a table.
            separator.SetBinding(IsVisibleProperty, new Binding(nameof(HasBorder), source: this));

            // No rows or columns are defined, so all three children overlap in one cell of fixed
            // height.
            Content = new Grid
            {
                HeightRequest = ViewMeasurements.INFO_ROW_HEIGHT,
                Children = { keyLabel, valueLabel, separator }
            };
        }

        public string Key
        {
            get => (string)GetValue(KeyProperty);
            set => SetValue(KeyProperty, value);
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
        }
    }
}

/*
 * Shows a list of string choices, sizes its container to fit them, and reports the chosen string.
 * A new Items array triggers a resize through OnItemsChanged, while a selection made in the list
 * passes through OnItemTapped into SelectedItem and then the ItemSelected event.
 */
using TelriZa.Views.Converters;
using TelriZa.Views.Effects;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionView : ContentView
    {
        /// <summary>
        /// Each assignment, including one that arrives through a binding, runs OnItemsChanged to
        /// resize the list.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
                 BindableProperty.Create(nameof(Items), typeof(string[]), typeof(SelectionView), default(string[]), BindingMode.TwoWay, propertyChanged: OnItemsChanged);

        public static readonly BindableProperty SelectedItemProperty =
                 BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(SelectionView), default(string), BindingMode.TwoWay);

        public event EventHandler<string> ItemSelected;
        public SelectionView()
        {
            InitializeComponent();
        }

        static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SelectionView)bindable;

            if (newValue != null && newValue is string[])
            {
                var items = (string[])newValue;

                if (items != null && items.Length > 0)
                {
                    // Gives each item one fixed row, so 4 items request 4 × INFO_ROW_HEIGHT; a
                    // null or empty array leaves the previous height in place.
                    view.ListViewContainer.HeightRequest = (items.Length * ViewMeasurements.INFO_ROW_HEIGHT);
                }
            }
        }

        public string[] Items
        {
            get => (string[])GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public string SelectedItem
        {
            get => (string)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        void OnItemTapped(object sender, SelectionChangedEventArgs e)
        {
            // Only the first entry of the current selection is read.
            var itemSelected = (string)e.CurrentSelection[0];
            // SelectedItem is set before the event fires, so handlers that read SelectedItem
            // already see the new choice.
            SelectedItem = itemSelected;
            ItemSelected?.Invoke(this, itemSelected);
        }
    }
}

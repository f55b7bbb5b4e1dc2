/*
 * Splits a PIN across four entry fields, moving focus forward when a field gets text and back when
 * one is cleared. After each change it rebuilds the bindable Pin string from all fields. The
 * constructor fills the ordered list that the handler uses to find neighbouring fields.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinEntryView : ContentView
    {
        /// <summary>
        /// List order decides focus order, since neighbours are found by index.
        /// </summary>
        List<Entry> entries;
        int lastIndex;

        public PinEntryView()
        {
            InitializeComponent();

            entries = new List<Entry>();

            entries.Add(Pin1);
            entries.Add(Pin2);
            entries.Add(Pin3);
            entries.Add(Pin4);

            // For four entries this is 3, where forward focus stops.
            lastIndex = entries.Count - 1;

            Pin1.TextChanged += OnPinTextChanged;
            Pin2.TextChanged += OnPinTextChanged;
            Pin3.TextChanged += OnPinTextChanged;
            Pin4.TextChanged += OnPinTextChanged;
        }

        /// <summary>
        /// TwoWay lets edits to Pin flow back to the bound source.
        /// </summary>
        public static BindableProperty PinProperty = BindableProperty.Create(
                propertyName: "Pin",
                returnType: typeof(string),
                declaringType: typeof(PinEntryView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: null);

        public string Pin
        {
            get => (string)GetValue(PinProperty);
            set => SetValue(PinProperty, value);
        }

        void OnPinTextChanged(object sender, TextChangedEventArgs e)
        {
            var current = (Entry)sender;
            var index = entries.IndexOf(current);

            if (current.Text.Length > 0)
            {
                current.Unfocus();
                if (index < lastIndex)
                {
                    entries[index + 1].Focus();
                }
            }
            else
            {
                // Clearing the first field leaves focus unchanged.
                if (index > 0)
                {
                    entries[index - 1].Focus();
                }
            }

            // Each += sets the property again, so "1","2","","" passes through "1" before ending
            // as "12".
            Pin = string.Empty;
            entries.ForEach(i => Pin += i.Text);
        }
    }
}

/*
 * Collects a seven-character code from seven single-character Entry boxes and exposes their joined
 * text as the bindable LeaseID. A shared TextChanged handler checks each box's first character,
 * moves focus forward on input or back on deletion, then rebuilds LeaseID from all boxes in list
 * order.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeaseIDEntryView : ContentView
	{
		/// <summary>
		/// With OneWayToSource, the view pushes LeaseID out to the binding source, and source
		/// changes are not written back into the boxes.
		/// </summary>
		public static BindableProperty LeaseIDProperty = BindableProperty.Create(propertyName: "LeaseID",
																				 returnType: typeof(string),
																				 declaringType: typeof(LeaseIDEntryView),
																				 defaultValue: default(string),
																				 defaultBindingMode: BindingMode.OneWayToSource);
		List<Entry> entries;
		int lastIndex;
		public LeaseIDEntryView()
		{
			InitializeComponent();
			entries = new List<Entry>();
			entries.Add(Pin1);
			entries.Add(Pin2);
			entries.Add(Pin3);
			entries.Add(Pin4);
			entries.Add(Pin5);
			entries.Add(Pin6);
			entries.Add(Pin7);
			// With seven boxes this is 6, so the last box gets no forward focus.
			lastIndex = entries.Count - 1;
			Pin1.TextChanged += OnPinTextChanged;
			Pin2.TextChanged += OnPinTextChanged;
			Pin3.TextChanged += OnPinTextChanged;
			Pin4.TextChanged += OnPinTextChanged;
			Pin5.TextChanged += OnPinTextChanged;
			Pin6.TextChanged += OnPinTextChanged;
			Pin7.TextChanged += OnPinTextChanged;
		}

		public string LeaseID
		{
			get { return (string)GetValue(LeaseIDProperty); }
			set { SetValue(LeaseIDProperty, value); }
		}

		void OnPinTextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;
			var entryIndex = entries.IndexOf(entry);
			if (!string.IsNullOrWhiteSpace(entry.Text) && entry.Text.Length > 0)
			{
				if (!IsAlphaNumericCharacter(entry.Text))
				{
					// Unhook first so that clearing the text does not re-enter this handler.
					entry.TextChanged -= OnPinTextChanged;
					entry.Text = string.Empty;
					entry.TextChanged += OnPinTextChanged;
					return;
				}
				entry.Unfocus();
				if (entryIndex < lastIndex)
				{
					entries[entryIndex + 1].Focus();
				}
			}
			else if (IsAlphaNumericCharacter(e.OldTextValue) && entryIndex > 0)
			{
				// Deleting a letter or digit moves focus back one box, so clearing Pin3 focuses
				// Pin2.
				entries[entryIndex - 1].Focus();
			}
			LeaseID = string.Empty;
			// Empty boxes add nothing, so "A" in Pin1 and "7" in Pin3 give "A7". Each += sets the
			// property, so the source also sees the partial strings.
			entries.ForEach(i => LeaseID += i.Text);
		}

		bool IsAlphaNumericCharacter(string input)
		{
			if (string.IsNullOrEmpty(input))
				return false;
			// Only the first character is tested, so "A!" passes.
			var charac = input.ToCharArray()[0];
			return (Char.IsLetter(charac) || Char.IsDigit(charac));
		}
	}
}

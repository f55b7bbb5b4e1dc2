/*
 * Shows a list of day strings and reports the one the user picks. Picking an item stores it in
 * SelectedDay, whose two-way binding passes it back to a bound source, then raises DaySelected
 * with that value. On appearing, the page hides the navigation bar and tints the status bar from
 * an app resource; the back button pops the page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

using TelriZa.Resources;
using TelriZa.Services;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DaySelectionPage : ContentPage
	{
		#region Bindable Properties

		public static readonly BindableProperty DaysProperty = BindableProperty.Create(
			propertyName: "Days",
			returnType: typeof(string[]),
			declaringType: typeof(DaySelectionPage),
			defaultValue: default(string[]),
			defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty SelectedDayProperty = BindableProperty.Create(
			propertyName: "SelectedDay",
			returnType: typeof(string),
			declaringType: typeof(DaySelectionPage),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.TwoWay);

		#endregion

		#region Events

		public event EventHandler<string> DaySelected;

		#endregion

		#region Constructors

		public DaySelectionPage()
		{
			InitializeComponent();

			// Keeps the content inside the iOS safe area, clear of the notch and home indicator.
			On<iOS>().SetUseSafeArea(true);
		}

		#endregion

		#region Properties

		public string[] Days
		{
			get { return (string[])GetValue(DaysProperty); }
			set { SetValue(DaysProperty, value); }
		}

		public string SelectedDay
		{
			get { return (string)GetValue(SelectedDayProperty); }
			set { SetValue(SelectedDayProperty, value); }
		}

		#endregion

		#region Overridden Methods

		protected override void OnAppearing()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			// The cast expects the application resources to hold a Color under this key; a missing
			// key throws.
			Color colorRhino = (Color)Application.Current.Resources["Rhino"];
			DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(colorRhino);

			base.OnAppearing();
		}

		#endregion

		#region Action Handlers

		private void OnItemSelected(object sender, string e)
		{
			// Set first so DaySelected handlers that read SelectedDay already see the new value.
			this.SelectedDay = e;
			this.DaySelected?.Invoke(this, this.SelectedDay);
		}

		private async void OnBackClicked(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		#endregion
	}
}

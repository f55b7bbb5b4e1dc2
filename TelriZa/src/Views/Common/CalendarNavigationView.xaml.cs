/*
 * Serves as a calendar header control that shows a bindable title, opens and closes an info panel
 * on tap, and passes back-button taps on to whatever page hosts it through the BackClicked event.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationView : ContentView
    {
        /// <summary>
        /// The default binding mode is one-way, so a bound source sets the title but changes made
        /// inside the control do not flow back.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(CalendarNavigationView),
                defaultValue: default(string),
                defaultBindingMode: BindingMode.OneWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public event EventHandler<EventArgs> BackClicked;
        public CalendarNavigationView()
        {
            InitializeComponent();
        }

        private void OnInfoClicked(object sender, EventArgs e)
        {
            // Each tap flips the current visibility, so a second tap hides the panel again.
            GridInfo.IsVisible = !GridInfo.IsVisible;
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            // With no subscriber the tap does nothing; otherwise the control passes itself as
            // sender along with the incoming event args.
            BackClicked?.Invoke(this, e);
        }
    }
}

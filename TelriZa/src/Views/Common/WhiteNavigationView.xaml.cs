/*
 * Holds a title and a back-button flag as bindable properties and re-raises taps handled by
 * OnTapped as the BackClicked event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// The page header of the dark pages: a white back arrow and a white centred title.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhiteNavigationView : ContentView
    {
        /// <summary>
        /// Defaults to null and binds two-way, so a bound source also receives values set on the
        /// view.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(WhiteNavigationView), null, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so the flag stays on unless a page sets it false.
        /// </summary>
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(WhiteNavigationView), true, BindingMode.TwoWay);
        public event EventHandler<EventArgs> BackClicked;

        public WhiteNavigationView()
        {
            InitializeComponent();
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

        private void OnTapped(object sender, EventArgs e)
        {
            // With no subscribers a tap does nothing; handlers receive the tapped element as
            // sender, not this view.
            BackClicked?.Invoke(sender, e);
        }
    }
}

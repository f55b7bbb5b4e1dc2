using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationView2 : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationView2), null, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so pages show the back arrow unless they set this false.
        /// </summary>
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(NavigationView2), true, BindingMode.TwoWay);
        public event EventHandler<EventArgs> BackClicked;

        public NavigationView2()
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

        /// <summary>
        /// Taps arrive here only while HasBackButton keeps the arrow's grid visible.
        /// </summary>
        private void OnTapped(object sender, EventArgs e)
        {
            // Passes the gesture's sender on, so handlers receive the back-arrow grid, not this
            // view.
            BackClicked?.Invoke(sender, e);
        }
    }
}

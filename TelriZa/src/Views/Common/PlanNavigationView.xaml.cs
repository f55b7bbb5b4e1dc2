/*
 * Provides a plan header with a bindable Title, an info panel toggled in place, and a BackClicked
 * event that hands back navigation to its subscribers.
 */
using TelriZa.Resources;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanNavigationView : ContentView
    {
        /// <summary>
        /// One-way with a null default: the binding source updates Title, never the reverse.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(PlanNavigationView), null, BindingMode.OneWay);
        public event EventHandler<EventArgs> BackClicked;
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public PlanNavigationView()
        {
            InitializeComponent();
        }

        private void OnInfoClicked(object sender, System.EventArgs e)
        {
            GridInfo.IsVisible = !GridInfo.IsVisible;
        }

        private void OnBackClicked(object sender, System.EventArgs e)
        {
            // Does nothing when no handler is attached; otherwise the original event args pass
            // through with this view as sender.
            BackClicked?.Invoke(this, e);
        }
    }
}

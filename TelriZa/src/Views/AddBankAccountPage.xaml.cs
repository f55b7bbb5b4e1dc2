/*
 * A Xamarin.Forms page that binds the supplied view model, gives it this page's navigation, fills
 * the help title per device type, and sets a white status bar each time it appears.
 */
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBankAccountPage : ContentPage
    {
        public AddBankAccountPage(AddBankAccountPageViewModel viewModel)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            this.BindingContext = viewModel;

            viewModel.Navigation = Navigation;

            // On phones the format placeholder in the help text is filled with a newline, so the
            // title wraps; other idioms fill it with an empty string.
            if (Device.Idiom == TargetIdiom.Phone)
                AccordianHelp.Title = string.Format(TelriZa.Resources.StringResources.CALLOUT_HELP_ACCOUNT_NO, System.Environment.NewLine);
            else
                AccordianHelp.Title = string.Format(TelriZa.Resources.StringResources.CALLOUT_HELP_ACCOUNT_NO, string.Empty);
        }

        protected override void OnAppearing()
        {
            // Setting light background for status bar..
            var backgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            // This runs on every appearance, not just the first, so the colour is set again
            // whenever the page is shown.
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(backgroundColor);

            base.OnAppearing();
        }
    }
}

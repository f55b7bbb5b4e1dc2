/*
 * Shows a mostly transparent page that displays one of several layouts, picked by a string key,
 * inside the snackContent container. The constructor binds the given view model, inverts its
 * IsPasswordShow flag and clears CanExecuteNext. Callers then call InitializeSnack with a key to
 * choose which layout appears.
 */
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SnackBar : ContentPage
    {
        /// <summary>
        /// Holds the same instance that is set as BindingContext, so changes made through this
        /// field reach the bindings.
        /// </summary>
        public SnackBarViewModel viewModel;

        public SnackBar(SnackBarViewModel viewModel)
        {
            InitializeComponent();
            // On iOS, keeps the page content inside the safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            BindingContext = viewModel;
            // Black at 20% opacity.
            BackgroundColor = new Color(0, 0, 0, 0.2);
            this.viewModel = viewModel;
            // This inverts the flag rather than setting it, so building a second page with the
            // same view model puts the flag back to its earlier value.
            this.viewModel.IsPasswordShow = !this.viewModel.IsPasswordShow;
            this.viewModel.CanExecuteNext = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void InitializeSnack(string key)
        {
            // Clearing first means each call shows at most one layout and replaces whatever an
            // earlier call added.
            snackContent.Children.Clear();
            // Keys are matched case by case, so a key such as "paymentsettings" does not match. An
            // unknown key leaves the container empty.
            switch (key)
            {
                // These three keys all show the same welcome layout.
                case "CashPayment":
                case "Welcome":
                case "PaymentCalendar":
                    snackContent.Children.Add(welcomeLayout);
                    break;
                case "ReportERROR":
                    snackContent.Children.Add(ReportErrorLayout);
                    break;
                case "PaymentMethod":
                    snackContent.Children.Add(paymentMethodLayout);
                    break;
                case "AccountNumber":
                    snackContent.Children.Add(accountNo);
                    break;
                case "RoutingNumber":
                    snackContent.Children.Add(routingNo);
                    break;
                case "paymentSettings":
                    snackContent.Children.Add(paymentSettingsLayout);
                    break;
                case "PaymentMethodHelp":
                    snackContent.Children.Add(paymentHelpLayout);
                    break;
                case "LeaseIDPIN":
                    snackContent.Children.Add(leaseIDPINLayout);
                    break;
                case "cardInfo":
                    snackContent.Children.Add(cardInfoLayout);
                    break;
                case "OTP":
                    snackContent.Children.Add(oTPLayout);
                    break;
                case "VerificationEmail":
                    snackContent.Children.Add(emailHelpLayout);
                    break;
                case "paymentSchedule":
                    snackContent.Children.Add(paymentScheduleLayout);
                    break;
                case "deleteAccount":
                    snackContent.Children.Add(deleteAccountLayout);
                    break;
                default:
                    break;
            }
        }
    }
}

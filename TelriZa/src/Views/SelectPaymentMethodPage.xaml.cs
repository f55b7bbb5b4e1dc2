/*
 * Code-behind for a page that builds its compiled XAML layout, keeps content inside the iOS safe
 * area, and shares the given view model as binding context and navigation holder.
 */
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPaymentMethodPage : ContentPage
    {
        private PaymentMethodsPageViewModel viewModel;

        public SelectPaymentMethodPage(PaymentMethodsPageViewModel viewModel)
        {
            InitializeComponent();
            // Platform-specific call that affects iOS only; other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);

            this.viewModel = viewModel;
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }
    }
}

using TelriZa.ViewModels.Pdf;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Settings
{
    /// <summary>
    /// Shows the invoice of a cash payment.
    /// </summary>
    public partial class PdfViewPage : ContentPage
    {
        #region Constructor
        /// <summary>
        /// Builds the page and starts loading the invoice.
        /// </summary>
        /// <param name="viewModel">The page's view model.</param>
        [InjectionConstructor]
        public PdfViewPage(PdfViewPageViewModel viewModel)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;

            // The view model pops this page through the caller's navigation stack.
            viewModel.Navigation = Navigation;
            // Nothing else initializes the view model: the page loads the invoice itself.
            PdfGeneration(viewModel);
        }
        #endregion

        private async void PdfGeneration(PdfViewPageViewModel viewModel)
        {
            // The view model turns the invoice it loads into InvoiceImage.
            xfImage.SetBinding(Image.SourceProperty, "InvoiceImage");
            viewModel.IsBusy = true;
            await viewModel.InitializeAsync();
            viewModel.IsBusy = false;
        }
    }
}

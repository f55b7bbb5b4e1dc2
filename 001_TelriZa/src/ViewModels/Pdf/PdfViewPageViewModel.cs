using System;
using System.Threading.Tasks;
using TelriZa.Library.DTO;

using Xamarin.Forms;
namespace TelriZa.ViewModels.Pdf
{
    public class PdfViewPageViewModel : ViewModelBase
    {
        public PdfViewPageViewModel ( ) : base ( )
        {
            FooterMode = FooterMode.Hide;
        }

        private FooterMode footerMode;
        public FooterMode FooterMode
        {
            get => footerMode; set
            {
                SetProperty ( ref footerMode , value );
            }
        }

        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            var data = new GetInvoiceRequest()
            {
                CustomerPaymentId = 4539
            };

            var IsSuccessful = true;
            var response = await ContractService.GetInvoiceDetailsAsync(data);
            if (response.IsSuccess && response.Data != null)
            {

                var base64String = response.Data;
                
            }
            else
            {
                await DisplayService.ShowError(response.Message);
                IsSuccessful = false;
            }
            return IsSuccessful;

        }
    }
}

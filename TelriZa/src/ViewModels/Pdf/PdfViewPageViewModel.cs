/*
 * Loads a lease payment's invoice as an image for the PDF view page. InitializeAsync builds a
 * request from LeaseInformation, which must be assigned before the call, and asks ContractService
 * for the invoice details. On success it decodes the first returned entry from Base64 into
 * InvoiceImage; otherwise it shows the service message and returns false.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Models;

using Xamarin.Forms;
namespace TelriZa.ViewModels.Pdf
{
    public class PdfViewPageViewModel : ViewModelBase
    {
        public PdfViewPageViewModel ( ) : base ( )
        {
            // The page starts with its footer hidden.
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

        private ImageSource invoiceImage;
        public ImageSource InvoiceImage
        {
            get => invoiceImage; set
            {
                SetProperty ( ref invoiceImage , value );
            }
        }

        /// <summary>The lease whose payment the resident chose on the dashboard.</summary>
        public LeaseInformation LeaseInformation { get; set; }

        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            var data = new GetInvoiceRequest()
            {
                CustomerPaymentId = LeaseInformation.PaymentId,
                CustomerPaymentArrearsId = LeaseInformation.ArrearsPaymentId
            };

            var IsSuccessful = true;
            var response = await ContractService.GetInvoiceDetailsAsync(data);
            if (response.IsSuccess && response.Data != null)
            {

                var base64String = response.Data[0];
                // The Base64 text is decoded inside the stream factory, so decoding happens
                // whenever the image source opens its stream rather than here, and a malformed
                // string fails at that point.
                InvoiceImage = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(base64String)));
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

/*
 * Hosts a card-entry web view whose script reports the card state, and hands that state to the
 * view model for saving. The constructor binds the view model and gives it this page's Navigation.
 * On Continue, the page calls `confirmCardSetup()` in the web view, parses the returned JSON into
 * a `CardResult`, and passes it to `ExecuteSaveCardCommand`.
 */
using System;
using Newtonsoft.Json;
using TelriZa.Services;
using TelriZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddCreditCardPage : ContentPage
	{
		/// <summary>
		/// reference on vm
		/// </summary>
		public AddDebitCreditCardPageViewModel viewModel;

		/// <summary>
		/// Html Source
		/// </summary>
		private HtmlWebViewSource html = new HtmlWebViewSource { };

		/// <summary>
		/// init
		/// </summary>
		public AddCreditCardPage(AddDebitCreditCardPageViewModel viewModel)
		{
			InitializeComponent();
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			this.BindingContext = (viewModel);
			viewModel.Navigation = Navigation;
			// cache vm top
			this.viewModel = viewModel;
			this.viewModel.TextColor = (Color)Application.Current.Resources["SmokeBrd"];
			// The Add action starts disabled on every new page.
			this.viewModel.CanExecuteAdd = false;
		}

		protected override void OnAppearing()
		{
			var statusBarLightColor = (Color)Application.Current.Resources["White"];
			// The status bar colour is set before the base appearing logic runs.
			DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(statusBarLightColor);
			base.OnAppearing();
		}

		private async void OnContinueClicked(object sender, EventArgs e)
		{
			if (webview!=null)
			{
				var cardResult = new CardResult();
				// If the script call or parsing fails (including a JSON `null`, where
				// `result.Brand` throws), the error is swallowed and the empty `CardResult` is
				// kept.
				try
				{
					var jsonResult = await webview.EvaluateJavaScriptAsync("confirmCardSetup()");

					var result = JsonConvert.DeserializeObject<CardResult>(jsonResult);
					// `PostalCode` is not copied, so it stays null here.
					cardResult = new CardResult
					{
						Brand = result.Brand, 
                        Complete = result.Complete,
                        Empty = result.Empty,
                        Error = result.Error
					};					
				}
				catch (Exception)
				{

				}
				
				// This runs even after a failure, so the view model then receives a `CardResult`
				// with a null `Brand`.
				viewModel.ExecuteSaveCardCommand(cardResult);
			}    
		}

		public class CardError
		{
			public string Type { get; set; }
			public string Message { get; set; }
			public string Code { get; set; }
		}

		public class CardResult
		{
			public string Brand { get; set; }
			public bool Complete { get; set; }
			public bool Empty { get; set; }
			public CardError Error { get; set; }
			public string PostalCode { get; set; }
			/// <summary>
			/// Returns null only when `Brand` is set and `Complete` is true. For example, `Brand`
			/// "visa" with `Complete` false and no `Error` gives the fallback text, while a null
			/// `Brand` always gives the empty-number message.
			/// </summary>
			public string GetErrorMessage()
            {
                string ret = null;
                if(this.Brand != null)
                {
                    if (this.Complete)
                    {
                        return null;
                    }else if (this.Error != null)
                    {
                        ret = this.Error.Message;
                    }
                    else
                    {
                        ret = "Unknow card";
                    }
                }
                else
                {
                    ret = "Your card number is empty";
                }
                return ret;
            }
            
        }

		
	}
}

using TelriZa.Resources;
using TelriZa.Views;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

namespace TelriZa.Services
{
    public class DisplayService : IDisplayService
    {
        public void CLoseDisplayAlert()
        {
            Application.Current.MainPage.ForceLayout();
        }
        /// <summary>
        /// Method to stop loader indicator.
        /// </summary>
        
        public void HideProgress()
        {
            Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Method to start Loader indicator
        /// </summary>
        /// <param name="msg">message string</param>
        
        public void ShowProgress(string msg = null)
        {
            if (Application.Current.MainPage == null)
            {
                Application.Current.MainPage = Startup.Instance.Container.Resolve<ActivityIndicatorPage>();
            }
            else
            {
                Application.Current.MainPage.Navigation.PushPopupAsync(new ActivityIndicatorPage(msg));
            }
        }

        public async Task DisplayCFPAlert()
        {
            await Application.Current.MainPage.DisplayAlert(StringResources.CHECK_FREE_PAY_ALERT_TITLE,
                 StringResources.CHECK_FREE_PAY_ALERT,
                 StringResources.OK);
        }

        /// <summary>
        /// Method to display an alert with buttons
        /// </summary>
        /// <param name="Title">title string</param>
        /// <param name="Message">message string</param>
        /// <param name="Accept">accept text</param>
        

        public async Task DisplayAlert(string Title, string Message, string Accept)
        {
                await Application.Current.MainPage.DisplayAlert(Title, Message, Accept);
        }

        /// <summary>
        /// Method to display an alert with buttons
        /// </summary>
        /// <param name="Title">title string</param>
        /// <param name="Message">message string</param>
        /// <param name="Accept">accept text</param>
        /// <param name="Cancel">cancel text</param>
       
        public async Task<bool> DisplayAlert(string Title, string Message, string Accept, string Cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(Title, Message, Accept, Cancel);
        }
       

        /// <summary>
        /// Method to show an alert that has just a title and message or just message
        /// using "Ok" as text for the button.
        /// </summary>
        /// <param name="Message">Message.</param>
        
        public async Task ShowError(string Message)
        {
            if (string.IsNullOrWhiteSpace(Message))
            {
                Message = "An internal error occured, please contact Contoso support.";
            }

            await DisplayAlert(StringResources.TELRIZA, Message, StringResources.OK);
        }

        
        public async Task ShowAlert(string Message)
        {
            await DisplayAlert(StringResources.TELRIZA, Message, StringResources.OK);
        }
    }
}

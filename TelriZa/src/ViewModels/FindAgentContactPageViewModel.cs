/*
 * Exposes a command that opens the URL passed as its parameter in the device browser through
 * Xamarin.Essentials.
 */
using TelriZa.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Windows.Input;


namespace TelriZa.ViewModels
{
    public class FindAgentContactPageViewModel : ViewModelBase
    {
        public ICommand ClickCommand =>
            new Command<string>((url) =>
            {
                Browser.OpenAsync(url);
            });
    }
}

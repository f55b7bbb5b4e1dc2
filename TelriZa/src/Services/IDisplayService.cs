/*
 * Contract for user feedback: a synchronous progress indicator, plus awaitable error, alert and
 * two-button dialogs, the last returning the user's choice.
 */
using System.Threading.Tasks;

namespace TelriZa.Services
{
    public interface IDisplayService
    {
        void ShowProgress(string msg = null);

        void HideProgress();

        Task ShowError(string Message);

        Task ShowAlert(string Message);

        Task DisplayAlert(string Title, string Message, string Accept);

        Task<bool> DisplayAlert(string Title, string Message, string Accept, string Cancel);
    }
}

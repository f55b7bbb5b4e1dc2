/*
 * Loads the user's notification preferences and keeps a cloned snapshot of them. When the user
 * goes back, it saves only if the edited preferences no longer equal the snapshot, then pops the
 * page. If saving fails, the page stays open and shows the error. ExecuteBackCommand relies on
 * InitializeAsync having set both Preferences and the snapshot.
 */
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    public class NotificationSettingsPageViewModel : ViewModelBase
    {
        NotifPreferences existing;
        public NotificationSettingsPageViewModel()
        {
            BackCommand = new Command(ExecuteBackCommand);
        }

        private NotifPreferences preferences;
        public NotifPreferences Preferences
        {
            get { return preferences; }
            set
            {
                SetProperty(ref preferences, value);
            }
        }

        public ICommand BackCommand { get; set; }
        public async override Task<bool> InitializeAsync(params object[] parameters)
        {
            bool success = true;

            APIResponse<NotifPreferences> response = await UserService.GetNotifPreferencesAsync();

            if (response.IsSuccess && response.Data != null)
            {
                Preferences = response.Data;
                // Cloning lets bound edits change Preferences while existing keeps the loaded
                // values; NotifPreferences.Equals then decides whether anything changed.
                existing = (NotifPreferences)Preferences.Clone();
            }
            else
            {
                // A false result reports the failed load; Preferences and the snapshot keep their
                // previous values.
                success = false;
                await DisplayService.ShowError(response.Message);
            }
            return success;
        }

        async void ExecuteBackCommand(object obj)
        {
            if (!Preferences.Equals(existing))
            {
                DisplayService.ShowProgress();
                var response = await UserService.UpdateNotifPreferencesAsync(Mediator.Instance.User.Id, Preferences);
                // Progress is hidden before either the pop or the error dialog, so neither one is
                // covered by it.
                DisplayService.HideProgress();
                if (response.IsSuccess)
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayService.ShowError(response.Message);
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}

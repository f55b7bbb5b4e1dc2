/*
 * Loads the user's profile, keeps the loaded object as ExistingUser, and edits a field-by-field
 * copy in User, so edits leave the loaded object alone until they are saved. Saving sends User
 * and, on success, makes it both ExistingUser and the app-wide Mediator user before popping the
 * page. Cancelling pops without sending anything.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    /// <summary>
    /// The resident's profile: ExistingUser is the saved profile, User the copy being edited.
    /// </summary>
    public class ProfilePageViewModel : ViewModelBase
    {
        private User existingUser;
        private User user;

        public ProfilePageViewModel()
        {
            SaveCommand = new Command(ExecuteSave);
            CancelCommand = new Command(ExecuteCancel);
        }

        public User ExistingUser { get => existingUser; set => SetProperty(ref existingUser, value); }

        public User User { get => user; set => SetProperty(ref user, value); }

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            DisplayService.ShowProgress();
            APIResponse<User> response = await UserService.GetUserAsync();
            DisplayService.HideProgress();

            if (response.IsSuccess && response.Data != null)
            {
                ExistingUser = response.Data;
                // The copy separates edits from the loaded profile, so a cancelled edit leaves
                // ExistingUser as loaded.
                User = Copy(response.Data);
                return true;
            }

            await DisplayService.ShowError(response.Message);
            return false;
        }

        private async void ExecuteSave(object e)
        {
            DisplayService.ShowProgress();
            var response = await UserService.UpdateUserAsync(User);
            DisplayService.HideProgress();

            if (response.IsSuccess)
            {
                // After this, ExistingUser and User refer to the same object.
                ExistingUser = User;
                Mediator.Instance.User = User;
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }
        }

        private async void ExecuteCancel(object e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Copies only the six listed properties; any other property of User keeps its default in
        /// the copy.
        /// </summary>
        private static User Copy(User source)
        {
            return new User
            {
                Id = source.Id,
                FirstName = source.FirstName,
                LastName = source.LastName,
                EmailId = source.EmailId,
                PrimaryPhoneNumber = source.PrimaryPhoneNumber,
                SecondaryPhoneNumber = source.SecondaryPhoneNumber
            };
        }
    }
}

/*
 * Loads the signed-in user's notifications into an observable list and runs a delete mode in which
 * items are selected one by one or all at once and then removed through the user service.
 * Selection is kept on each Notification's IsSelected, and SelectAllToggle records the last
 * select-all choice. After every selection change or removal, UpdateCanDelete recomputes CanDelete
 * and DeleteIcon. Removal drops items from the list only after the server accepts the request.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.ViewModels
{
    /// <summary>
    /// The resident's in-app notifications: open one to read its details, select and delete them.
    /// The item commands receive the item's details frame, whose BindingContext is the notification.
    /// </summary>
    public class NotificationsPageViewModel : ViewModelBase
    {
        private ObservableCollection<Notification> notifications;
        private bool hasNotifications;
        private bool deleteClicked;
        private bool selectAllToggle;
        private bool canDelete;
        private bool deleteIcon;

        public NotificationsPageViewModel()
        {
            DeleteCommand = new Command(ExecuteDelete);
            CancelCommand = new Command(ExecuteCancel);
            SelectAllCommand = new Command(ExecuteSelectAll);
            RemoveCommand = new Command(ExecuteRemove);
            ClickedCommand = new Command(ExecuteClicked);
            SelectItemCommand = new Command(ExecuteSelectItem);
            RemoveItemCommand = new Command(ExecuteRemoveItem);
        }

        public ObservableCollection<Notification> Notifications
        {
            get { return notifications; }
            set
            {
                SetProperty(ref notifications, value);
                // Derived here because the list is replaced through this setter: a null or empty
                // list gives false, a list of three gives true.
                HasNotifications = notifications != null && notifications.Count > 0;
            }
        }

        public bool HasNotifications { get => hasNotifications; set => SetProperty(ref hasNotifications, value); }

        /// <summary>
        /// The page is in delete mode: the items can be selected.
        /// </summary>
        public bool DeleteClicked { get => deleteClicked; set => SetProperty(ref deleteClicked, value); }

        public bool SelectAllToggle { get => selectAllToggle; set => SetProperty(ref selectAllToggle, value); }

        public bool CanDelete { get => canDelete; set => SetProperty(ref canDelete, value); }

        public bool DeleteIcon { get => deleteIcon; set => SetProperty(ref deleteIcon, value); }

        public ICommand DeleteCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
        public ICommand ClickedCommand { get; set; }
        public ICommand SelectItemCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }

        public override async Task<bool> InitializeAsync(params object[] parameters)
        {
            DisplayService.ShowProgress();
            var response = await UserService.GetUserNotificationsAsync(Mediator.Instance.User.Id);
            DisplayService.HideProgress();

            // This leaves delete mode before the new list is assigned, so it clears IsSelected on
            // the previous list, if there is one, and leaves the new items' IsSelected as loaded.
            ExecuteCancel(null);
            if (response.IsSuccess && response.Data != null)
            {
                Notifications = new ObservableCollection<Notification>(response.Data);
            }
            else
            {
                // On failure the list becomes empty rather than null, so HasNotifications is false
                // and the commands that read Notifications still find a list.
                Notifications = new ObservableCollection<Notification>();
                await DisplayService.ShowError(response.Message);
            }

            return response.IsSuccess;
        }

        private void ExecuteDelete(object e)
        {
            DeleteClicked = true;
        }

        private void ExecuteCancel(object e)
        {
            DeleteClicked = false;
            SelectAll(false);
        }

        private void ExecuteSelectAll(object e)
        {
            // Flips the last choice: with SelectAllToggle false every item is selected, and
            // pressing again clears them all.
            SelectAll(!SelectAllToggle);
        }

        private void ExecuteSelectItem(object e)
        {
            // The argument is the item's details frame, and its BindingContext is the
            // notification; any other argument is ignored.
            if ((e as View)?.BindingContext is Notification notification)
            {
                notification.IsSelected = !notification.IsSelected;
                UpdateCanDelete();
            }
        }

        private void ExecuteClicked(object e)
        {
            if (e is View details)
            {
                // This only expands or collapses the item's details view; nothing is sent to the
                // server.
                details.IsVisible = !details.IsVisible;
            }
        }

        private async void ExecuteRemove(object e)
        {
            // ToArray takes a snapshot first, because RemoveNotifications removes from
            // Notifications while it walks the selection, and a lazy Where over the same list
            // would fail mid-walk.
            await RemoveNotifications(Notifications.Where(i => i.IsSelected).ToArray());
            // Delete mode ends whether or not the removal succeeded.
            ExecuteCancel(null);
        }

        private async void ExecuteRemoveItem(object e)
        {
            if ((e as View)?.BindingContext is Notification notification)
            {
                // Removing a single item leaves delete mode and the other selections as they are.
                await RemoveNotifications(new[] { notification });
            }
        }

        private async Task RemoveNotifications(Notification[] selected)
        {
            // With nothing selected, no request is made and no progress is shown.
            if (selected.Length == 0)
            {
                return;
            }

            DisplayService.ShowProgress();
            // All ids go in one request; if it fails, no item is removed locally and the error
            // message is shown.
            var response = await UserService.RemoveUserNotificationsAsync(selected.Select(i => i.Id).ToArray());
            DisplayService.HideProgress();

            if (response.IsSuccess)
            {
                foreach (var notification in selected)
                {
                    Notifications.Remove(notification);
                }
                // Remove does not go through the Notifications setter, so HasNotifications is
                // recomputed here.
                HasNotifications = Notifications.Count > 0;
                UpdateCanDelete();
            }
            else
            {
                await DisplayService.ShowError(response.Message);
            }
        }

        private void SelectAll(bool select)
        {
            SelectAllToggle = select;
            if (Notifications != null)
            {
                foreach (var notification in Notifications)
                {
                    notification.IsSelected = select;
                }
            }
            UpdateCanDelete();
        }

        private void UpdateCanDelete()
        {
            // A null list or one with no selected item gives false; DeleteIcon always mirrors this
            // value.
            CanDelete = Notifications != null && Notifications.Any(i => i.IsSelected);
            DeleteIcon = CanDelete;
        }
    }
}

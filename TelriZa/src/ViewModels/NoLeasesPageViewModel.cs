/*
 * Backs the page shown when the user has no lease: it offers the lease history page and the link
 * lease page, and displays the user's first name.
 */
using System.Windows.Input;
using System;
using Xamarin.Forms;
using TelriZa.Common;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views;
using TelriZa.Views.Common;
using Unity;

using Xamarin.Forms.Internals;

namespace TelriZa.ViewModels
{
    public class NoLeasesPageViewModel : ViewModelBase
    {
        private string user;
        public NoLeasesPageViewModel()
        {
            LeaseDetailsCommand = new Command(ExecuteLeaseDetailsCommand);
            LinkLeaseCommand = new Command(ExecuteLinkLeaseCommand);
        }

        public string User
        {
            get { return user; }
            set
            {
                SetProperty(ref user, value);
            }
        }

        public ICommand LeaseDetailsCommand { get; set; }

        public ICommand LinkLeaseCommand { get; set; }

        /// <summary>
        /// Copies the first name only when a user is present; otherwise User keeps its previous
        /// value.
        /// </summary>
        public void LoadUser()
        {
            if (Mediator.Instance.User != null)
            {
                User = Mediator.Instance.User.FirstName;
            }
        }

        private async void ExecuteLeaseDetailsCommand(object e)
        {
            // Progress stays visible while the mediator opens the history page.
            DisplayService.ShowProgress();
            await Mediator.Instance.ShowLeaseHistoryPage(Navigation);
            DisplayService.HideProgress();
        }

        private async void ExecuteLinkLeaseCommand(object e)
        {
            await Mediator.Instance.ShowLinkLeasePage(Navigation);
        }
    }
}

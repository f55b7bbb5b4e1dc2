/*
 * Starts a password reset through the injected authentication service each time the page appears,
 * then pops the page off the navigation stack on the main thread once the reset task ends.
 */
using System;
using TelriZa.Authentication;
using TelriZa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordResetPage : ContentPage
    {
        IAuthenticaitonService authenticaitonService;

        public PasswordResetPage(IAuthenticaitonService authenticaitonService)
        {
            InitializeComponent();

            this.authenticaitonService = authenticaitonService;
        }

        protected override void OnAppearing()
        {
            // The continuation runs however the reset task ends, so the page closes even if the
            // reset fails.
            authenticaitonService.ResetPassword()
                .ContinueWith(task => {
                    OnResetPasswordCompleted(null);
                });

            base.OnAppearing();
        }

        private void OnResetPasswordCompleted(UserContext userContext)
        {
            // The continuation may run off the UI thread, so navigation is marshalled to the main
            // thread.
            Device.BeginInvokeOnMainThread(async () => {
                await this.Navigation.PopAsync();
            });
        }
    }
}

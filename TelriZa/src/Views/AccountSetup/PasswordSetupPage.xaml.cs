using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using TelriZa.ViewModels.AccountSetup;
using TelriZa.Services;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using TelriZa.Authentication;

namespace TelriZa.Views.AccountSetup
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasswordSetupPage : ContentPage
	{
		[Dependency]
		public IDisplayService DisplayService { get; set; }

		[Dependency]
		public IAuthenticaitonService AuthenticaitonService { get; set; }

		public AccountSetupPageViewModel viewModel;


		public PasswordSetupPage (AccountSetupPageViewModel viewModel)
		{
			InitializeComponent ();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);

            BindingContext = viewModel;
            this.viewModel = viewModel;
            webView2.Navigating += WebView_Navigating;
            viewModel.Navigation = this.Navigation;
        }

        public void WebView_Navigating(object sender, WebNavigatingEventArgs args)
        {
            // Check for termination
            if (args.Url.Contains("settings") || args.Url.Contains("cancelled"))
            {
                // Show progress.
                DisplayService.ShowProgress(string.Empty);

                // Go back to the sign in page.
                viewModel.NavigateToSignInPage();

                // Hide the progress indicator.
                DisplayService.HideProgress();
            }

            // Check if navigation url contains return uri
            if (args.Url.StartsWith("https://" + viewModel.apiSettings.ReturnUri))
            {
                // Get the token
                int tokenIndex = args.Url.IndexOf("#");
                if (tokenIndex > -1)
                {
                    // Check for success token
                    if (args.Url.IndexOf("id_token=", tokenIndex) > -1)
                    {
                        // IF NOT forget password, go back to the signin page
                        if (viewModel.B2cAction != B2CConstants.WebAuthorityPasswordReset)
                        {
                            viewModel.NavigateToSignInPage();
                        }
                        else
                        {
                            // Run the startup flow again.
                            Startup.Instance.Run(false);
                        }
                    }
                }
                else
                {
                    // Navigate to sign in page.
                    viewModel.NavigateToSignInPage();
                }
            }
        }

		protected override void OnAppearing()
		{
            //set the status bar color
            var color = (Color)Xamarin.Forms.Application.Current.Resources["White"];
            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);

            //hide the navigation bar in this page
            NavigationPage.SetHasNavigationBar(this, false);
            base.OnAppearing();
		}
	}
}

/*
 * Routes app start, resume and incoming app links to the shared Startup instance. The constructor
 * sets up logging and wipes secure storage on the first launch ever, then runs startup. Links on
 * either base host or its subdomains are dispatched by path. An email-validation link passes its
 * query to account verification, a sign-up link wipes storage and starts account creation, and any
 * other path opens in the browser. Links from other hosts go to the sign-in page.
 */
using System;
using TelriZa.Common;
using TelriZa.Views;
using Microsoft.Identity.Client;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelriZa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            AppLogger.InitializeLogger();
            // Runs before Startup, so on a first launch startup sees empty secure storage.
            if (VersionTracking.IsFirstLaunchEver)
            {
                ClearLocalStore();
            }
            Startup.Instance.Run(false);
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            string azureBaseHostName = "portal.example";
            string companyBaseHostName = "labs.example";

            if (IsHostOrSubdomainOf(uri.Host, azureBaseHostName) ||
                IsHostOrSubdomainOf(uri.Host, companyBaseHostName))
            {
                if (uri.Segments != null)
                {
                    // Splits only at the first '?', so "/validateemail?abc=1" gives the path
                    // "/validateemail" and passes the whole query "abc=1" on as the token.
                    string[] parts = uri.PathAndQuery.Split(new[] { '?' }, 2);
                    // Every slash is removed, so "/validateemail/" also matches.
                    switch (parts[0].Replace("/", ""))
                    {
                        case "validateemail":
                            if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                            {
                                // The click date is saved before the token is verified.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await SecureStorage.SetAsync("RegisterEmailClicked", DateTime.UtcNow.ToShortDateString());
                                    Startup.Instance.VerifyAccontToken(parts[1]);
                                });
                            }
                            break;
                        case "sign-up":
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Wipes stored values so account creation starts from empty
                                // storage.
                                SecureStorage.RemoveAll();
                                Startup.Instance.CreateAccount();
                            });
                            break;
                        default:
                            await Browser.OpenAsync(uri);
                            break;
                    }
                }
            }
            else
            {
                Startup.Instance.NavigateToSignInPage();
            }
        }
        
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            Startup.Instance.RaiseOnResumed();
        }

        /// <summary>
        /// Handling exceptions
        /// </summary>
        /// <param name="exception">Exception</param>
        public static void HandleException(Exception exception)
        {
            NLog.LogManager.GetLogger(nameof(App), typeof(App)).Error(exception, "Unhandled exception is occurred");
        }

        private void ClearLocalStore()
        {
            SecureStorage.RemoveAll();
        }

        private static bool IsHostOrSubdomainOf(string host, string baseHostName)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            // The leading dot lets "a.labs.example" match but not "xlabs.example".
            return string.Equals(host, baseHostName, StringComparison.OrdinalIgnoreCase) ||
                   host.EndsWith("." + baseHostName, StringComparison.OrdinalIgnoreCase);
        }
    }
}

/*
 * Manages user sign-in state for the app. Interactive sign-in, silent token refresh, sign-out and
 * profile editing go through the B2C authentication singleton, while email/password login and
 * account deletion go through the user service, whose token is wrapped into a UserContext. Every
 * path that yields a context stores it in the shared userContext field, and the sign-in, login,
 * deletion and refresh paths also persist it through UpdateUserStore. Password reset and
 * forgot-password open the system browser on B2C authority URLs built from the API settings'
 * return URI. The constructor hooks the B2C singleton's InteractiveSignIn event so it can be
 * re-raised to this service's subscribers.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using NLog;
using System.Net;
using Microsoft.Identity.Client;
using TelriZa.Library.Common;
using TelriZa.Authentication;
using TelriZa.Library.Services;

namespace TelriZa.Services
{
    public class AuthenticationService : IAuthenticaitonService
    {
        private readonly IUserService userService;
        private readonly ILocalStorageService localStorageService;
        public APISettings apiSettings;
        private readonly static ILogger logger = LogManager.GetLogger("AuthenticationService");
        /// <summary>
        /// Last known context, shared by all methods; a failed call leaves it unchanged, so callers
        /// receive the previous value, which may be null.
        /// </summary>
        private UserContext userContext;

        public AuthenticationService(IUserService userService, ILocalStorageService LocalStorageService, APISettings apiSettings)
        {
            this.userService = userService;
            this.localStorageService = LocalStorageService;
            this.apiSettings = apiSettings;

            // The singleton keeps a reference to this instance through this handler, and no code
            // here detaches it.
            B2CAuthenticationService.Instance.InteractiveSignIn += this.OnInteractiveSignIn;
        }

        public async Task<UserContext> SignIn()
        {
            try
            {
                userContext = await B2CAuthenticationService.Instance.SignInAsync();

                await UpdateUserStore(userContext);

            }
            catch (Exception e)
            {
                // The exception is swallowed, and the method returns whatever context was cached
                // before the call.
                logger.Error(e, "Failed to SignIn");
            }

            return userContext;
        }

        public async Task<APIResponse<UserContext>> Authenticate(string email, string password)
        {
            var result = new APIResponse<UserContext>();

            try
            {
                var response = await userService.AuthenticateUser(email, password);

                // A success flag without a token counts as failure and takes the else branch.
                if (response.IsSuccess && response.ResponseToken != null)
                {

                    await SetUserContext(response.ResponseToken);

                    result.IsSuccess = true;
                    result.Data = userContext;
                }
                else
                {
                    // A null or "Unauthorized" message becomes "Password is invalid"; any other
                    // server message is passed through unchanged.
                    result.Message = response.Message != null && response.Message != "Unauthorized" ? response.Message : "Password is invalid";
                }
            }
            catch (Exception e)
            {
                // On an exception the result is returned without the success, data or message
                // values set in the try block.
                logger.Error(e, "Failed to Sign you in");
            }

            return result;
        }
    
        public async Task<APIResponse<UserContext>> DeleteAccount(string password)
        {
            var result = new APIResponse<UserContext>();

            try
            {

                var response = await userService.DeleteAccount(password);

                if (response.IsSuccess)
                {
                    await SetUserContext(response.ResponseToken);

                    await UpdateUserStore(userContext);

                    result.Data = userContext;
                    result.IsSuccess = true;
                }
                else
                {
                    result.Message = response.Message;
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "New account Email sending Failed");
            }

            return result;
        }

        public async Task<UserContext> UpdateUserStore(UserContext userContext)
        {
            try
            {

                var userGlobalId = userContext.UserGlobalId;

                var storedUserGlobalId = await SecureStorage.GetAsync("userGlobalId");


                // Runs when the logged-in user differs from the stored one, including the first
                // run when nothing is stored. For example, stored "A" and new "B" clears the five
                // per-user cache keys and records "B", so one user's cached data is never shown to
                // another; for the same id only the context is rewritten.
                if (userGlobalId != storedUserGlobalId)
                {
                    SecureStorage.Remove("leases");
                    SecureStorage.Remove("LeaseHistory");
                    SecureStorage.Remove("userData");
                    SecureStorage.Remove("UserEmail");
                    SecureStorage.Remove("residentDashboard");
                    await SecureStorage.SetAsync("userGlobalId", userContext.UserGlobalId);
                }

                // A null context throws at the UserGlobalId read above; that exception is logged
                // and the argument is returned as is.
                await SecureStorage.SetAsync("userContext", userContext.ToString());
            }
            catch (Exception ex)
            {
                logger.Error(ex, "SetUserAsync Failed, ERROR:{0}");
            }

            return userContext;
        }

        public async Task<UserContext> SignOut()
        {
            try
            {
                userContext = await B2CAuthenticationService.Instance.SignOutAsync();
            }
            catch (Exception ex)
            {
                var errorCode = (ex as MsalException)?.ErrorCode;
                // Cancellation and access-denied MSAL codes come from the user's own choice, so
                // they are not logged; in every case the previous context is returned.
                if (errorCode != "authentication_canceled" && errorCode != "access_denied")
                {
                    logger.Error(ex, "Failed to SignOut");
                }
            }

            return userContext;
        }


        public async Task ResetPassword()
        {
            try
            {

                UriBuilder builder = new UriBuilder();
                string returnUri = $"https://{apiSettings.ReturnUri}";
                string ScopeAndResponseParams = $"&scope=openid&response_type=id_token";

                string uri = $"{B2CConstants.WebAuthorityPasswordReset}{returnUri}{ScopeAndResponseParams}";
                // The bearer header uses the current ID token; if GetUserContext returns null, the
                // property access throws and the error is logged below.
                var optionsHeader = new BrowserLaunchOptionsHeader()
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    Headers = new Dictionary<string, string> { ["Authorization"] = $"Bearer {GetUserContext().IdToken}" }
                };
                await Browser.OpenAsync(uri, optionsHeader);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to ResetPassword");
            }
        }

        public async Task ForgotPassword()
        {
            try
            {

                UriBuilder builder = new UriBuilder();
                string returnUri = $"https://{apiSettings.ReturnUri}";
                string ScopeAndResponseParams = $"&scope=openid&response_type=id_token";

                // Unlike ResetPassword, this opens the URL with default launch options and no
                // Authorization header.
                await Browser.OpenAsync($"{B2CConstants.WebAuthoritChangePassword}{returnUri}{ScopeAndResponseParams}");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to ResetPassword");
            }
        }

        public async Task<UserContext> EditProfile()
        {
            try
            {
                userContext = await B2CAuthenticationService.Instance.EditProfileAsync();
            }
            catch (Exception ex)
            {
                var errorCode = (ex as MsalException)?.ErrorCode;
                if (errorCode != "authentication_canceled" && errorCode != "access_denied")
                {
                    logger.Error(ex, "Failed to EditProfile");
                }
            }

            return userContext;
        }

        public UserContext GetUserContext()
        {
            // The cached field comes first; otherwise the method blocks on the storage task, and
            // because the result is not assigned back, every call re-reads storage while the field
            // is null.
            return userContext ?? (localStorageService.GetUserContext().Result);
        }

        public async Task SetUserContext(string registrationToken)
        {

            // The token gets an expiry 30 minutes from local time; a call at 10:00 expires at
            // 10:30.
            userContext = new UserContext().SetIdTokenInfo(registrationToken, System.DateTime.Now.AddMinutes(30));
            await UpdateUserStore(userContext);
        }

        public async Task<UserContext> SignInInteractively()
        {
            try
            {
                userContext = await B2CAuthenticationService.Instance.SignInInteractively();

                await UpdateUserStore(userContext);

            }
            catch (MsalUiRequiredException)
            {
                // Only MsalUiRequiredException is caught: startup reruns with false and the old
                // context is returned. Any other exception reaches the caller.
                Startup.Instance.Run(false);
            }

            return userContext;
        }
        private void OnInteractiveSignIn(object sender, EventArgs e)
        {
            // Re-raised with this service as sender, so subscribers never see the B2C singleton.
            InteractiveSignIn?.Invoke(this, new EventArgs());
        }

        public event EventHandler InteractiveSignIn;

        /// <summary>
        /// Attempt to get a new token without showing any UI
        /// </summary>
        public async Task<UserContext> AcquireTokenSilent()
        {
            try
            {
                userContext = await B2CAuthenticationService.Instance.AcquireTokenSilent();

                await UpdateUserStore(userContext);

            }
            catch (MsalUiRequiredException)
            {
                // Same recovery as SignInInteractively: silent refresh needing UI restarts
                // startup, and other exceptions propagate.
                Startup.Instance.Run(false);
            }
            return userContext;
        }

        /// <summary>
        /// Extends Xamarin browser launch options with a header dictionary; ResetPassword fills it
        /// with the Authorization header.
        /// </summary>
        public class BrowserLaunchOptionsHeader : BrowserLaunchOptions
        {
            public IDictionary<string, string> Headers { get; set; }
        }
    }
}

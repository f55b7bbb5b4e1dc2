/*
 * Turns MSAL sign-in results into a UserContext. SignInAsync tries the token cache first and opens
 * the sign-in page only when MSAL reports that user interaction is needed. Every path that gets a
 * token ends in GetUserContext, which reads the user's details from the id token. All callers
 * share one instance through Instance, so they use the same MSAL client and token cache.
 * SignOutAsync empties that cache and returns a logged-off context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Identity.Client;

namespace TelriZa.Authentication
{
    /// <summary>
    /// Signs the user in and out of the app's Azure AD B2C tenant through MSAL.
    /// </summary>
    public class B2CAuthenticationService
    {
        /// <summary>
        /// The default Lazy mode is thread-safe, so concurrent first reads of Instance still build
        /// only one client.
        /// </summary>
        private static readonly Lazy<B2CAuthenticationService> lazy =
            new Lazy<B2CAuthenticationService>(() => new B2CAuthenticationService());

        private readonly IPublicClientApplication publicClientApplication;

        /// <summary>
        /// The constructor is private, so Instance is the only way to get the service and its
        /// client.
        /// </summary>
        private B2CAuthenticationService()
        {
            publicClientApplication = PublicClientApplicationBuilder.Create(B2CConstants.ClientID)
                .WithB2CAuthority(B2CConstants.AuthoritySignInSignUp)
                .WithRedirectUri(B2CConstants.RedirectUri)
                .Build();
        }

        public static B2CAuthenticationService Instance
        {
            get { return lazy.Value; }
        }

        /// <summary>
        /// Raised before the sign-in page of the tenant is shown.
        /// </summary>
        public event EventHandler InteractiveSignIn;

        public async Task<UserContext> SignInAsync()
        {
            try
            {
                // Only MsalUiRequiredException falls through to the interactive page; any other
                // exception reaches the caller.
                return await AcquireTokenSilent();
            }
            catch (MsalUiRequiredException)
            {
                return await SignInInteractively();
            }
        }

        public async Task<UserContext> AcquireTokenSilent()
        {
            // An empty cache gives a null account here, which the silent call rejects with
            // MsalUiRequiredException.
            IEnumerable<IAccount> accounts = await publicClientApplication.GetAccountsAsync(B2CConstants.PolicySignUpSignIn);
            AuthenticationResult authResult = await publicClientApplication
                .AcquireTokenSilent(B2CConstants.Scopes, accounts.FirstOrDefault())
                .ExecuteAsync();

            return GetUserContext(authResult);
        }

        public async Task<UserContext> SignInInteractively()
        {
            // The event is raised before the interactive call is awaited, so listeners act before
            // the page opens.
            InteractiveSignIn?.Invoke(this, new EventArgs());

            AuthenticationResult authResult = await publicClientApplication
                .AcquireTokenInteractive(B2CConstants.Scopes)
                .ExecuteAsync();

            return GetUserContext(authResult);
        }

        public async Task<UserContext> EditProfileAsync()
        {
            IEnumerable<IAccount> accounts = await publicClientApplication.GetAccountsAsync(B2CConstants.PolicyEditProfile);
            // NoPrompt with the cached account and the profile-editing authority reuses the
            // current session instead of asking the user to sign in again.
            AuthenticationResult authResult = await publicClientApplication
                .AcquireTokenInteractive(B2CConstants.Scopes)
                .WithAccount(accounts.FirstOrDefault())
                .WithPrompt(Prompt.NoPrompt)
                .WithB2CAuthority(B2CConstants.AuthorityEditProfile)
                .ExecuteAsync();

            return GetUserContext(authResult);
        }

        public async Task<UserContext> SignOutAsync()
        {
            // No policy filter is applied, so accounts cached under every policy are removed.
            IEnumerable<IAccount> accounts = await publicClientApplication.GetAccountsAsync();
            foreach (IAccount account in accounts)
            {
                await publicClientApplication.RemoveAsync(account);
            }

            // A new UserContext has IsLoggedOn false and null token fields.
            return new UserContext();
        }

        private static UserContext GetUserContext(AuthenticationResult authResult)
        {
            // ExpiresOn is converted to device-local time before it is stored.
            return new UserContext().SetIdTokenInfo(authResult.IdToken, authResult.ExpiresOn.LocalDateTime);
        }
    }
}

namespace TelriZa.Authentication
{
    /// <summary>
    /// The app's Azure AD B2C tenant: its authorities and the web pages of its user flows.
    /// </summary>
    public static class B2CConstants
    {
        public static readonly string AzureADB2CHostname = "login.rentco.example";
        public static readonly string Tenant = "rentco.example";
        public static readonly string ClientID = "5d3c2a1b-7e6f-4a8b-9c0d-1e2f3a4b5c6d";
        public static readonly string PolicySignUpSignIn = "B2C_1_signupsignin";
        public static readonly string PolicyEditProfile = "B2C_1_profileediting";
        public static readonly string PolicyResetPassword = "B2C_1_passwordreset";
        public static readonly string PolicyChangePassword = "B2C_1_passwordchange";

        public static readonly string[] Scopes = { $"https://{Tenant}/api/user_impersonation" };

        public static readonly string AuthorityBase = $"https://{AzureADB2CHostname}/tfp/{Tenant}/";
        public static readonly string AuthoritySignInSignUp = $"{AuthorityBase}{PolicySignUpSignIn}";
        public static readonly string AuthorityEditProfile = $"{AuthorityBase}{PolicyEditProfile}";

        public static readonly string RedirectUri = $"msal{ClientID}://auth";

        /// <summary>
        /// Start of the password reset page; the caller appends the redirect address and the scope.
        /// </summary>
        public static readonly string WebAuthorityPasswordReset =
            $"https://{AzureADB2CHostname}/{Tenant}/oauth2/v2.0/authorize?p={PolicyResetPassword}&client_id={ClientID}&nonce=defaultNonce&redirect_uri=";

        /// <summary>
        /// Start of the change password page; the caller appends the redirect address and the scope.
        /// </summary>
        public static readonly string WebAuthoritChangePassword =
            $"https://{AzureADB2CHostname}/{Tenant}/oauth2/v2.0/authorize?p={PolicyChangePassword}&client_id={ClientID}&nonce=defaultNonce&redirect_uri=";
    }
}

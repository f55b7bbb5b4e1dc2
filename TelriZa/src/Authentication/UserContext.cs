using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelriZa.Authentication
{
    /// <summary>
    /// The signed-in user as the id token tells it. ToString() gives the JSON that the local store
    /// keeps under "userContext" and reads back.
    /// </summary>
    public class UserContext
    {
        public string UserGlobalId { get; set; }

        public string EmailAddress { get; set; }

        public string IdToken { get; set; }

        public DateTime TokenExpiresOn { get; set; }

        public bool IsLoggedOn { get; set; }

        /// <summary>
        /// Takes the id token (header.payload.signature, base64url) and reads the user's id ("sub")
        /// and e-mail ("email") from its payload.
        /// </summary>
        public UserContext SetIdTokenInfo(string idToken, DateTime expiresOn)
        {
            JObject payload = ParseIdToken(idToken);

            IdToken = idToken;
            TokenExpiresOn = expiresOn;
            UserGlobalId = payload["sub"]?.ToString();
            EmailAddress = payload["email"]?.ToString();
            IsLoggedOn = true;

            return this;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        private static JObject ParseIdToken(string idToken)
        {
            string payload = idToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
        }
    }
}

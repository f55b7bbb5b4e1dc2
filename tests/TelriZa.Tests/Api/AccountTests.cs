/*
 * Xunit tests that run the resident account flow through the library's UserService against the
 * test server shared by the "api" collection. Each test starts from the fixture: a session with no
 * token for checks, sign-up and sign-in, then a session carrying the returned token for calls that
 * need one. Besides the success path, the tests pin the refusals the server must give: a bad email
 * or password, a wrong code, a duplicate profile, a deleted account and a made-up token. A change
 * in the library's success rules or in the server's replies therefore shows up here.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using Xunit;

namespace TelriZa.Tests.Api
{
    [Collection("api")]
    public class AccountTests
    {
        readonly ApiFixture fixture;

        public AccountTests(ApiFixture fixture) => this.fixture = fixture;

        [Fact]
        public async Task RegistrationSignInAndAccountDeletion()
        {
            // The fixture passes null both as Token and from GetToken, so these calls carry no
            // token.
            var users = fixture.Session(null).Users;
            const string email = "new.resident@example.com";
            // The checks come before registration: an incomplete address and a weak password must
            // be refused, and the shared test password and the new address accepted.
            Assert.False((await users.ValidateAccountEmailAsync("new.resident@")).IsSuccess);
            Assert.False((await users.ValidateAccountPasswordAsync("rent2024")).IsSuccess);
            Assert.True((await users.ValidateAccountPasswordAsync(ApiFixture.Password)).IsSuccess);
            Assert.True((await users.ValidateAccountEmailAsync(email)).IsSuccess);
            // ValidateUserAccount registers the address, and CodeFor then reads the four-digit
            // code from the last mail the server sent to it.
            Assert.True((await users.ValidateUserAccount(email, ApiFixture.Password)).IsSuccess);
            string code = fixture.CodeFor(email);
            // Picks a code sure to differ from the real one: if the sent code is 0000 it tries
            // 0001, else 0000. A wrong code must give no token.
            var wrong = await users.VerifyCodeAsync(email, code == "0000" ? "0001" : "0000");
            Assert.False(wrong.IsSuccess);
            Assert.Null(wrong.ResponseToken);
            // The right code returns a token, and from then on the address counts as taken, so the
            // email check that passed earlier now fails.
            Assert.NotNull((await users.VerifyCodeAsync(email, code)).ResponseToken);
            Assert.False((await users.ValidateAccountEmailAsync(email)).IsSuccess);

            Assert.False((await users.AuthenticateUser(email, "Wrong#2024ok")).IsSuccess);
            var signIn = await users.AuthenticateUser(email, ApiFixture.Password);
            Assert.True(signIn.IsSuccess);
            // Takes the middle (payload) segment of the JWT, turns base64url's '-' and '_' back
            // into '+' and '/', and pads it with '=' to a multiple of four. For a 22-character
            // payload, (22 + 3) / 4 * 4 = 24, so two '=' are added before decoding.
            string payload = signIn.ResponseToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
            Assert.Contains(email, Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '='))));

            // Deletion must ask for the password again. Afterwards the same token gets
            // Unauthorized, and signing in with the old credentials fails.
            var s = fixture.Session(signIn.ResponseToken);
            Assert.False((await s.Users.DeleteAccount("Wrong#2024ok")).IsSuccess);
            Assert.True((await s.Users.DeleteAccount(ApiFixture.Password)).IsSuccess);
            Assert.Equal("Unauthorized", (await s.Users.GetUserAsync()).Message);
            Assert.False((await users.AuthenticateUser(email, ApiFixture.Password)).IsSuccess);
        }

        [Fact]
        public async Task ProfileIsCreatedOnceAndReadWithItsOfferedLease()
        {
            // Signs up without a profile, so GetUserAsync must fail until AddUserAsync has run. A
            // second add with the same email must give 409.
            var s = await fixture.SignUpAsync(profile: false, email: "jordan@example.com");
            Assert.False((await s.Users.GetUserAsync()).IsSuccess);
            var added = await s.Users.AddUserAsync(ApiFixture.NewUser("jordan@example.com"));
            Assert.True(added.IsSuccess);
            Assert.Equal(409, (await s.Users.AddUserAsync(ApiFixture.NewUser("jordan@example.com"))).Code);

            // The profile id comes back as a string and must parse to the id AddUserAsync
            // returned. The default lease code and PIN are fixed values the server offers this
            // profile.
            var profile = await s.Users.GetUserAsync();
            Assert.Equal(added.Data.Id, long.Parse(profile.ResidentData.Id));
            Assert.Equal(("Sam", "+15551234567"), (profile.ResidentData.FirstName, profile.ResidentData.PrimaryPhoneNumber));
            Assert.Equal(("MC5D2N6", "82061"), (profile.ResidentData.DefaultLease.LeaseCode, profile.ResidentData.DefaultLease.Pin));
            // A made-up token that the server never issued must not read a profile.
            Assert.False((await fixture.Session("e30.e30.").Users.GetUserAsync()).IsSuccess);
        }

        [Fact]
        public async Task NotificationsPreferencesAndAppUpdate()
        {
            var s = await fixture.SignUpAsync();
            // A new resident has exactly one in-app notification. The first ten characters of its
            // DeliveryDateTime, the date part, must be today.
            var welcome = Assert.Single((await s.Users.GetInAppNotificationAsync()).Data);
            Assert.Equal(DateTime.Today, Convert.ToDateTime(welcome.DeliveryDateTime.Substring(0, 10)));
            // Deleting it empties the list, and deleting the same id a second time must fail.
            var delete = new DeleteInAppNotification { NotificationLogId = welcome.NotificationLogId };
            Assert.True((await s.Users.DeleteInAppNotification(delete, s.Id)).IsSuccess);
            Assert.Empty((await s.Users.GetInAppNotificationAsync()).Data);
            Assert.False((await s.Users.DeleteInAppNotification(delete, s.Id)).IsSuccess);

            // Flips the email and text preferences and checks that all three, push included, read
            // back as sent. The same update under another resident's id (s.Id + 1) must be
            // refused.
            var prefs = (await s.Users.GetNotifPreferencesAsync()).Data;
            prefs.EmailPref = !prefs.EmailPref;
            prefs.TextPref = !prefs.TextPref;
            Assert.True((await s.Users.UpdateNotifPreferencesAsync(s.Id, prefs)).IsSuccess);
            var saved = (await s.Users.GetNotifPreferencesAsync()).Data;
            Assert.Equal((prefs.EmailPref, prefs.TextPref, prefs.PushPref), (saved.EmailPref, saved.TextPref, saved.PushPref));
            Assert.False((await s.Users.UpdateNotifPreferencesAsync(s.Id + 1, prefs)).IsSuccess);

            // Only success and code 0 are checked for version 1.0 on Android; no other field of
            // the reply is looked at.
            var current = await s.Users.GetAppUpdateDetailsAsync(new GetAppUpdateDetailsRequest { AppVersion = "1.0", AppType = "Android" });
            Assert.True(current.IsSuccess);
            Assert.Equal(0, current.Code);
        }
    }
}

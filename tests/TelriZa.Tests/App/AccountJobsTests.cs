/*
 * Drives the app on a simulated phone through the account jobs: sign-up with an e-mailed code,
 * password rules, sign-in and sign-out, the password pages, app links, update prompts and exit.
 * Each test sends text commands such as "tap", "type", "answer", "back", "web" and "link" through
 * Do or Start and checks the returned screen text with substring assertions. Backend, the shared
 * ApiFixture, supplies verification codes, the mail sent to an address and server settings. Tests
 * that change a setting restore it in a finally block. Each test uses fresh addresses from
 * NewEmail, so tests do not collide on the shared backend.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using TelriZa.Tests.Api;
using Xamarin.Essentials;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>Issue 7: create an account, sign in and out, passwords, app links, app update, exit.</summary>
    public class AccountJobsTests : PhoneTest
    {
        /// <summary>
        /// The shared backend fixture is passed straight to PhoneTest, so every test here talks to
        /// the same server.
        /// </summary>
        public AccountJobsTests(ApiFixture backend) : base(backend)
        {
        }

        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits without hyphens, so each call gives an
        /// address that no account has used yet.
        /// </summary>
        static string NewEmail() => $"phone{Guid.NewGuid():N}@example.com";

        /// <summary>CreateAccountPage with the e-mail and password typed in; CONTINUE is not tapped.</summary>
        string Credentials(string email, string password = ApiFixture.Password, string confirm = ApiFixture.Password) =>
            Do($"type email {email}", $"type password {password}", $"type confirm_password {confirm}");

        /// <summary>
        /// Fills ContactInformationPage, flips its switch and taps Continue, returning the screen
        /// after that tap. Callers expect HomePage, and the first name "Sam" is what the greeting
        /// check looks for.
        /// </summary>
        string Profile() => Do("type \"First Name\" Sam", "type \"Last Name\" Lee", "type \"Phone Number\" 5551234567", "tap switch", "tap Continue");

        /// <summary>
        /// Takes the newest mail sent to the address and captures the non-space text between "link:
        /// " and the closing parenthesis. Last throws if no mail has been sent yet.
        /// </summary>
        string LastLink(string email) => Regex.Match(Backend.Api.MailTo(email).Last(), @"link: (\S+)\)").Groups[1].Value;

        [Fact]
        public void CreateAccountThroughCodeAndContactInformationLandsOnHome()
        {
            var email = NewEmail();
            Start();
            Do("tap GET STARTED");
            Credentials(email);
            // Continue on CreateAccountPage sends the code mail and opens the code page.
            Assert.Contains("== EmailVerificationPage", Do("tap Continue"));
            // The real code comes from the backend, so the test never needs to read the mail.
            Assert.Contains("== ContactInformationPage", Do($"type EntryPin {Backend.CodeFor(email)}", "tap Continue"));

            var home = Profile();

            Assert.Contains("tabs: *Home*", home);
            Assert.Contains("== HomePage", home);
            Assert.Contains("Sam!", home);
        }

        [Fact]
        public void PasswordRulesShowTheAppsMessagesAndKeepContinueDisabled()
        {
            Start();
            Do("tap GET STARTED");

            // "secret" has no uppercase letter or digit and only 6 characters, so both rule
            // messages appear together. They are matched verbatim, including the double space,
            // because that is the app's own text.
            var weak = Credentials(NewEmail(), "secret", "secret");
            Assert.Contains("one or more uppercase characters or Password must be at least one or more digits", weak);
            Assert.Contains("and Password must have at least  minimum 8 and maximum 16 characters", weak);
            Assert.Contains("[button, disabled] Continue", weak);

            // A password ending in ".@" triggers the dot-before-@ rule.
            var dotAt = Do("type password Secret#2024.@", "type confirm_password Secret#2024.@");
            Assert.Contains("can not contain a dot character '.' immediately preceding the '@' symbol", dotAt);

            // Only the confirmation differs here, so the only failing rule is that the two entries
            // must match.
            var mismatch = Do("type password Secret#2024", "type confirm_password Secret#2025");
            Assert.Contains("Passwords must match", mismatch);
            Assert.Contains("[button, disabled] Continue", mismatch);
        }

        [Fact]
        public async Task WrongCodeAndTakenEmailShowTheBackendsMessages()
        {
            var email = NewEmail();
            Start();
            Do("tap GET STARTED");
            Credentials(email);
            Do("tap Continue");
            // Picks a code that cannot be the real one. If the real code is "0000" it types
            // "1111", otherwise "0000".
            var wrong = Do("type EntryPin " + (Backend.CodeFor(email) == "0000" ? "1111" : "0000"), "tap Continue");
            Assert.Contains("The verification code is not valid", wrong);
            Assert.Contains("== EmailVerificationPage", Do("answer OK"));
            // Three digits are too short a code, so Continue stays disabled.
            Assert.Contains("[button, disabled] Continue", Do("type EntryPin 123"));

            var taken = NewEmail();
            // The address is registered on the backend first, so the sign-up below hits the
            // duplicate check.
            await Backend.SignUpAsync(true, taken);
            Start();
            Do("tap CREATE ACCOUNT");
            Credentials(taken);
            var page = Do("tap Continue");
            Assert.Contains("== CreateAccountPage", page);
            Assert.Contains("An account with this email address already exists", page);

            var other = NewEmail();
            // After the e-mail is corrected, the code page shows the new address, and exactly one
            // mail went to it.
            Assert.Contains(other, Do($"type email {other}", "tap Continue"));
            Assert.Single(Backend.Api.MailTo(other));
        }

        [Fact]
        public async Task CodePageMinimisesSendsNewCodeAfterCountdownAndExitsRegistration()
        {
            var email = NewEmail();
            Start();
            Do("tap GET STARTED");
            Credentials(email);
            Do("tap Continue");
            // Back on the code page minimises the app instead of leaving the page.
            Assert.Contains("in the background", Do("back"));
            // This tap falls inside the countdown, so Single shows it sends no second mail.
            Do("resume", "tap SEND NEW CODE");
            Assert.Single(Backend.Api.MailTo(email));

            // One 90-second deadline bounds both polls, which check every 200 ms. The first waits
            // until the countdown reaches 00:01, and the second waits until its label is gone.
            var countdown = DateTime.Now.AddSeconds(90);
            while (!Screen().Contains("SEND NEW CODE IN 00:01") && DateTime.Now < countdown)
                Thread.Sleep(200);
            while (Screen().Contains("SEND NEW CODE IN") && DateTime.Now < countdown)
                Thread.Sleep(200);
            Do("tap SEND NEW CODE");
            // Once the countdown ends, the tap sends a second mail.
            Assert.Equal(2, Backend.Api.MailTo(email).Length);

            Assert.Contains("Are you sure you want to exit account registration?", Do("tap Back"));
            Do("answer Exit Registration");
            Assert.True(Phone.Quitted.IsCompleted);
            // Exiting registration also removes the RegisterProcessing key from secure storage.
            Assert.Null(await SecureStorage.GetAsync("RegisterProcessing"));
        }

        [Fact]
        public async Task WrongPasswordShowsTheAppsMessageUntilTheUserTypesAgain()
        {
            var email = NewEmail();
            await Backend.SignUpAsync(true, email);
            Start();

            // The account exists, so only the password is wrong.
            var wrong = Do("tap SIGN IN", $"type email {email}", "type password Wrong#2024x", "tap SIGN IN");
            Assert.Contains("Hmmm, the email address or password is incorrect", wrong);
            Assert.Contains("== SignInPage", wrong);

            // Retyping just the password is enough, because the typed e-mail stays on the page.
            var home = Do($"type password {ApiFixture.Password}", "tap SIGN IN");
            Assert.Contains("tabs: *Home*", home);
        }

        [Fact]
        public async Task PasswordPagesOpenOnB2CAndReturnHomeOrToSignIn()
        {
            await SignInAsync();
            var change = Do("tap Settings", "tap Change Password");
            Assert.Contains("== PasswordSetupPage", change);
            Assert.Contains("[web] https://login.rentco.example/rentco.example/oauth2/v2.0/authorize?p=B2C_1_passwordreset", change);
            Assert.Contains("redirect_uri=https://app.rentco.example&scope=openid&response_type=id_token", change);
            // A redirect to the app's redirect URI carrying an id_token fragment takes the user
            // back to the home tab.
            Assert.Contains("tabs: *Home*", Do("web https://app.rentco.example/#id_token=a.e30.b"));

            Do("tap Settings", "tap Change Password");
            // The cancel URL of the sign-in host lands on SignInPage instead of home.
            var signIn = Do("web https://login.rentco.example/rentco.example/api/cancelled");
            Assert.Contains("== SignInPage", signIn);

            var forgot = Do("tap FORGOT PASSWORD");
            // From SignInPage the policy in the URL is the password-change one, and finishing it
            // stays on SignInPage.
            Assert.Contains("authorize?p=B2C_1_passwordchange", forgot);
            Assert.Contains("== SignInPage", Do("web https://app.rentco.example/#id_token=a.e30.b"));
        }

        [Fact]
        public async Task SignOutGoesToSignInAndForgetsTheSession()
        {
            await SignInAsync();

            Assert.Contains("== SignInPage", Do("tap Settings", "tap SIGN OUT"));
            // Sign-out deletes userContext from secure storage, so a fresh Start has no session to
            // restore.
            Assert.Null(await SecureStorage.GetAsync("userContext"));
            Assert.Contains("== SignInPage", Start());
        }

        [Fact]
        public void AppLinksOpenSignUpVerifyTheEmailOrGoToSignIn()
        {
            var email = NewEmail();
            Start();
            // An app link to /sign-up opens CreateAccountPage directly.
            Assert.Contains("== CreateAccountPage", Do("link https://app.labs.example/sign-up"));
            Credentials(email);
            Do("tap Continue");

            var link = LastLink(email);
            Assert.StartsWith("https://app.labs.example/validateemail?", link);
            // Opening the mailed validateemail link verifies the address without typing the code.
            Assert.Contains("== ContactInformationPage", Do("link " + link));
            Assert.Contains("== HomePage", Profile());

            // The same path on another host is not handled as sign-up and ends on SignInPage.
            Assert.Contains("== SignInPage", Do("link https://www.other.example/sign-up"));
        }

        [Fact]
        public async Task UpdateAdvisedOffersContinueOrTheStore()
        {
            // Code 2 gives the advisory prompt checked below. The finally block puts 0 back even
            // if an assertion fails, so later tests on the shared backend start from it.
            Backend.Api.Settings.AppUpdateCode = 2;
            try
            {
                await SignInAsync();
                var offer = Screen();
                Assert.Contains("We made some improvements! Update your app before", offer);
                Assert.Contains("[Continue] [Go to Google Play]", offer);
                Assert.Contains("tabs: *Home*", Do("answer Continue"));

                // Restarting the app shows the prompt again, which lets the store button be
                // tested.
                Start();
                Do("answer Go to Google Play");
                Assert.True(Phone.Quitted.IsCompleted);
            }
            finally
            {
                Backend.Api.Settings.AppUpdateCode = 0;
            }
        }

        [Fact]
        public async Task UpdateRequiredSendsToTheStoreAndQuits()
        {
            // With code 3 the prompt offers only the store, and answering it quits the app.
            Backend.Api.Settings.AppUpdateCode = 3;
            try
            {
                await SignInAsync();
                Assert.Contains("You must update your app before signing in", Screen());
                Do("answer Go to Google Play");
                Assert.True(Phone.Quitted.IsCompleted);
            }
            finally
            {
                Backend.Api.Settings.AppUpdateCode = 0;
            }
        }

        [Fact]
        public async Task BackOnHomeTabAsksAndQuits()
        {
            await SignInAsync();

            // Back on the home tab asks for confirmation. No keeps the tabs, and Yes quits.
            Assert.Contains("Are you sure you want to exit?", Do("back"));
            Assert.Contains("tabs: *Home*", Do("answer No"));
            Do("back", "answer Yes");
            Assert.True(Phone.Quitted.IsCompleted);
        }
    }
}

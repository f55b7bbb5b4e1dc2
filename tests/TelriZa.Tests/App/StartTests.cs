/*
 * Tests which page the app opens at launch for a fresh device, a signed-in resident, a token
 * without a profile, an expired token and a registration left unfinished. Start resets the app's
 * static state but keeps the data folder, so what an earlier run wrote to SecureStorage decides
 * the landing page.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TelriZa.Tests.Api;
using Xamarin.Essentials;
using Xunit;

namespace TelriZa.Tests.App
{
    public class StartTests : PhoneTest
    {
        public StartTests(ApiFixture backend) : base(backend)
        {
        }

        [Fact]
        public void FreshDeviceShowsOnboardingAndItsSignIn()
        {
            var screen = Start();

            Assert.Contains("== AccountSetupPage", screen);
            Assert.Contains("GET STARTED", screen);
            Assert.Contains("== SignInPage", Do("tap SIGN IN"));
        }

        [Fact]
        public async Task SignedInResidentLandsOnHomeTabsAfterRestart()
        {
            await SignInAsync();
            Assert.Contains("tabs: *Home*", Screen());

            // After a restart the stored session still leads to the Home tab.
            Assert.Contains("tabs: *Home*", Start());
        }

        [Fact]
        public async Task TokenWithoutProfileLandsOnContactInformationAfterRestart()
        {
            await SignInAsync(profile: false);

            Assert.Contains("User Profile not found", Start());
            Assert.Contains("== ContactInformationPage", Do("answer OK"));
        }

        [Fact]
        public async Task ExpiredTokenLandsOnSignIn()
        {
            await SignInAsync();
            var context = JObject.Parse(await SecureStorage.GetAsync("userContext"));
            // Moving the stored expiry a minute into the past makes the next launch go to sign-in.
            context["TokenExpiresOn"] = DateTime.Now.AddMinutes(-1);
            await SecureStorage.SetAsync("userContext", context.ToString());

            Assert.Contains("== SignInPage", Start());
        }

        [Fact]
        public void RegistrationInProgressRestartsOnSignIn()
        {
            Start();
            Do("tap GET STARTED", "type email phone-restart@example.com", $"type password {ApiFixture.Password}",
                $"type confirm_password {ApiFixture.Password}", "tap Continue");

            // A registration that was started but not finished lands on sign-in after a restart.
            Assert.Contains("== SignInPage", Start());
        }
    }
}

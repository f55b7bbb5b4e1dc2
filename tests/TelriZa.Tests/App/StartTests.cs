using System.Threading.Tasks;
using TelriZa.Tests.Api;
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

            Assert.Contains("tabs: *Home*", Start());
        }
    }
}

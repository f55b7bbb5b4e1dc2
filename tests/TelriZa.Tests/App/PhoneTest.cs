using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TelriZa.Stubs.Phone;
using TelriZa.Tests.Api;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>The app's tests share one backend stand-in and run one phone at a time (Forms is process-wide).</summary>
    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection : ICollectionFixture<ApiFixture>
    {
    }

    /// <summary>A phone with a fresh data folder, driven by the user's actions as in README.</summary>
    [Collection("phone")]
    public abstract class PhoneTest : IDisposable
    {
        protected readonly ApiFixture Backend;
        readonly string data = Path.Combine(Path.GetTempPath(), "telriza-test-" + Guid.NewGuid().ToString("N"));

        readonly bool ownBackend;

        protected PhoneTest(ApiFixture backend, bool ownBackend = false)
        {
            Backend = backend;
            this.ownBackend = ownBackend;
            Directory.CreateDirectory(data);
        }

        /// <summary>A backend stand-in of the test's own, for tests that link seeded leases (each links to one resident only).</summary>
        protected static ApiFixture OwnBackend()
        {
            var backend = new ApiFixture();
            backend.InitializeAsync().GetAwaiter().GetResult();
            return backend;
        }

        static readonly string[] Refusals = { "the app failed", "still busy", "unknown action", "no field", "takes no typing",
            "nothing to tap", "nothing to swipe", "is disabled", "a dialog is open", "has no button", "no alert is open", "no web view" };

        protected Phone Phone { get; private set; }

        /// <summary>Starts the app as a new process of it would: its static state begins anew, the data folder stays.</summary>
        protected string Start()
        {
            Phone?.Dispose();
            typeof(Startup).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var launches = typeof(Xamarin.Essentials.VersionTracking).GetField("firstLaunch", BindingFlags.NonPublic | BindingFlags.Static);
            ((System.Collections.IDictionary)launches.GetValue(null)).Clear();
            var popups = typeof(Rg.Plugins.Popup.Services.PopupNavigation).GetField("stack", BindingFlags.NonPublic | BindingFlags.Static);
            ((System.Collections.IList)popups.GetValue(null)).Clear();
            Phone = new Phone(data, $"http://127.0.0.1:{Backend.Api.Port}");
            Phone.Start(() => new TelriZa.App());
            return Screen();
        }

        protected string Screen() => Phone.Do("screen");

        /// <summary>Carries out the actions in turn and returns the screen after the last one.</summary>
        protected string Do(params string[] actions)
        {
            foreach (var action in actions)
            {
                var output = Phone.Do(action);
                Assert.False(Refusals.Any(output.Contains), $"{action}: {output}");
            }
            Assert.Empty(Phone.Errors);
            return Screen();
        }

        /// <summary>A resident registered through the backend, signed in on a fresh phone.</summary>
        protected async Task<Session> SignInAsync(bool profile = true)
        {
            var email = $"phone{Guid.NewGuid():N}@example.com";
            var session = await Backend.SignUpAsync(profile, email);
            SignInOnPhone(email);
            return session;
        }

        /// <summary>Starts the app on this phone and signs in from onboarding with the resident's e-mail.</summary>
        protected void SignInOnPhone(string email)
        {
            Start();
            Do("tap SIGN IN", $"type email {email}", $"type password {ApiFixture.Password}", "tap SIGN IN");
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Directory.Delete(data, true);
            if (ownBackend)
                Backend.DisposeAsync().GetAwaiter().GetResult();
        }
    }
}

/*
 * Tests the settings and information screens through the phone harness on the shared backend. Each
 * test checks screen text and also the backend or SecureStorage state. Opened captures what the
 * phone writes to the console when the app asks for the dialer, mail, browser or a web view, and
 * Count counts literal occurrences in a screen. Some steps run app code directly on the phone's UI
 * loop, through Phone.Loop.Invoke with the Unity container or Mediator, to reach pages with no tap
 * path. The notification status theory starts a backend of its own and calls UIUserService without
 * the phone.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TelriZa.Library.DTO;
using TelriZa.Models;
using TelriZa.Services;
using TelriZa.Tests.Api;
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using Unity;
using Xunit;

namespace TelriZa.Tests.App
{
    /// <summary>Settings and information: notifications, preferences, profile, delete account, contact, help, legal, info pop-ups.</summary>
    public class SettingsTests : PhoneTest
    {
        /// <summary>
        /// The collection's shared backend is used, and ownBackend stays false, so Dispose leaves
        /// it running.
        /// </summary>
        public SettingsTests(ApiFixture backend) : base(backend)
        {
        }

        /// <summary>
        /// Regex.Escape makes the dots in image names like notif_selected.png match literally. The
        /// result counts non-overlapping matches.
        /// </summary>
        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        /// <summary>What the app sends to the dialer, mail composer and browser while the actions run.</summary>
        static string Opened(Action actions)
        {
            var console = Console.Out;
            var opened = new StringWriter();
            // The synchronized wrapper keeps concurrent writes from interleaving in the capture.
            Console.SetOut(TextWriter.Synchronized(opened));
            try
            {
                actions();
            }
            finally
            {
                // Restoring the console in finally keeps a failing action from leaving the output
                // redirected for later tests.
                Console.SetOut(console);
            }
            return opened.ToString();
        }

        [Fact]
        public async Task NotificationsTabListsExpandsAndDeletes()
        {
            var s = await SignInAsync();
            // Linking a lease adds a "Lease linked" notification next to the sign-up's "Welcome".
            await ApiFixture.LinkLeaseAsync(s, "MC7F5J3", "74609");

            var screen = Do("tap Notifications");
            // The newer notification is listed first.
            Assert.True(screen.IndexOf("Lease linked") < screen.IndexOf("Welcome"), screen);
            // Tapping a notification expands its text, and tapping it again collapses it.
            Assert.Contains("Welcome, Sam! Link your lease to set up your rent payments.", Do("tap Welcome"));
            Assert.DoesNotContain("Welcome, Sam!", Do("tap Welcome"));

            // Selection mode with Select All marks both notifications.
            Assert.Equal(2, Count(Do("tap notif_minus.png", "tap Select All"), "notif_selected.png"));
            // After Deselect All, one notification is marked and deleted.
            screen = Do("tap Deselect All", "tap notif_open.png", "tap notif_delete.png");
            Assert.DoesNotContain("Lease linked", screen);
            // Only "Welcome" remains on the backend.
            Assert.Equal("Welcome", Assert.Single((await s.Users.GetInAppNotificationAsync()).Data).NotificationTitle);

            // Swiping reveals a Delete button, and deleting the last notification shows the empty
            // message.
            Assert.Contains("[swipe] Delete", Do("swipe Welcome"));
            Assert.Contains("You do not have any notifications.", Do("tap Delete"));
            Assert.Empty((await s.Users.GetInAppNotificationAsync()).Data);
        }

        [Fact]
        public async Task NotificationSettingsAreSavedOnlyWhenChanged()
        {
            var s = await SignInAsync();
            // Whitespace is collapsed to single spaces so that line breaks in the layout do not
            // matter. The defaults are email on, push on and text off.
            Assert.Contains("Email > [switch on] Push Notifications > [switch on] Text Messages > [switch off]",
                Regex.Replace(Do("tap Settings", "tap Notifications"), @"\s+", " "));
            // The first switch is the email one, and going back saves the change.
            Do("tap switch", "tap Back");
            var saved = (await s.Users.GetNotifPreferencesAsync()).Data;
            Assert.Equal((false, true, false), (saved.EmailPref, saved.PushPref, saved.TextPref));
            Assert.Contains("Email > [switch off]", Regex.Replace(Do("tap Notifications"), @"\s+", " "));

            // Changed elsewhere while the page is open: going back unchanged must not write the page's values over it.
            saved.EmailPref = true;
            // The preference is changed through the API while the page is open.
            Assert.True((await s.Users.UpdateNotifPreferencesAsync(s.Id, saved)).IsSuccess);
            Assert.Contains("== SettingsPage", Do("tap Back"));
            // The backend still has the API's value, so leaving an unchanged page wrote nothing.
            Assert.True((await s.Users.GetNotifPreferencesAsync()).Data.EmailPref);
        }

        [Fact]
        public async Task ProfileSavesCancelsAndShowsTheBackendsRefusal()
        {
            var s = await SignInAsync();
            var screen = Do("tap Settings", "tap Profile");
            Assert.Contains("[entry First Name] Sam", screen);
            Assert.Contains("[entry Phone Number] 5551234567", screen);

            // Saving returns to Settings.
            Assert.Contains("== SettingsPage", Do("type \"First Name\" Samuel", "type \"Secondary Phone Number\" 5559876543", "tap Save"));
            var user = (await s.Users.GetUserAsync()).ResidentData;
            // The backend stores the secondary number with a +1 prefix.
            Assert.Equal(("Samuel", "+15559876543"), (user.FirstName, user.SecondaryPhoneNumber));
            var kept = Newtonsoft.Json.JsonConvert.DeserializeObject<User>(await Xamarin.Essentials.SecureStorage.GetAsync("userData"));
            // The copy kept in SecureStorage under "userData" holds the plain ten digits.
            Assert.Equal(("5551234567", "5559876543"), (kept.PrimaryPhoneNumber, kept.SecondaryPhoneNumber));
            Assert.Contains("[entry Secondary Phone Number] 5559876543", Do("tap Profile"));

            // Cancel discards the edited last name.
            Do("type \"Last Name\" Nobody", "tap Cancel");
            Assert.Equal("Lee", (await s.Users.GetUserAsync()).ResidentData.LastName);

            // A three-digit number is refused with an alert.
            Assert.Contains("Phone numbers must have 10 digits", Do("tap Profile", "type \"Phone Number\" 555", "tap Save"));
            // After the alert the app stays on the profile page, and the backend keeps the old
            // number.
            Assert.Contains("== ProfilePage", Do("answer OK"));
            Assert.Equal("+15551234567", (await s.Users.GetUserAsync()).ResidentData.PrimaryPhoneNumber);
        }

        [Fact]
        public async Task DeleteAccountAsksThePasswordAndRemovesTheResident()
        {
            var s = await SignInAsync();
            var email = (await s.Users.GetUserAsync()).ResidentData.EmailId;
            Do("tap Settings", "tap DELETE ACCOUNT", "type \"Tell us why you are leaving\" moving", "type Password Wrong#2024");
            // A wrong password raises an alert and deletes nothing.
            Assert.Contains("Please check your password and try again!", Do("tap Delete Account"));

            // With the right password the app returns to sign-in.
            Assert.Contains("== SignInPage", Do("answer OK", $"type Password {ApiFixture.Password}", "tap Delete Account"));
            // The stored "userContext" is removed.
            Assert.Null(await Xamarin.Essentials.SecureStorage.GetAsync("userContext"));
            Assert.False((await s.Users.GetUserAsync()).IsSuccess);
            // Signing in again with the deleted e-mail fails.
            Assert.Contains("incorrect", Do($"type email {email}", $"type password {ApiFixture.Password}", "tap SIGN IN"));
        }

        [Fact]
        public async Task ContactPagesOpenFromSettingsAndFromTheManagerAction()
        {
            await SignInAsync();
            var screen = Do("tap Settings", "tap Contact TelriZa");
            Assert.Contains("support@contact.example", screen);
            Assert.Contains("1-800-555-0100", screen);
            Assert.Contains("== PropertyManagerContactPage", Do("tap Back", "tap Contact Manager"));
            Assert.Contains("== SettingsPage", Do("tap Back"));

            // Runs the lease details view model's contact command on the UI loop, resolved from
            // the app's Unity container, as that page's action would.
            Phone.Loop.Invoke(() => Startup.Instance.Container.Resolve<LeaseDetailsPageViewModel>().ContactMgrCommand.Execute(null));
            // With no actions, Do only checks for app errors and returns the screen.
            Assert.Contains("Contact Manager", Do());
            Assert.Contains("tabs:", Do("tap Back"));
        }

        [Fact]
        public async Task HelpAndLegalPagesLoadTheirAddressesAndGoBackWhenTheyFail()
        {
            await SignInAsync();
            Do("tap Settings");
            // Each Settings entry is paired with the address it should load.
            foreach (var (entry, address) in new[] { ("Help", "https://app.example/faq.html"), ("Legal", "https://terms-site.example/terms.html"),
                ("License Agreement", "https://license.example/eula.html"), ("Privacy Statement", "https://privacy-host.example/privacy.html") })
            {
                // Phone.Do is called directly, so Do's output and error checks do not run on this
                // tap.
                Assert.Contains($"[web] {address}", Opened(() => Phone.Do($"tap {entry}")));
                // The page fails to load and an alert is shown.
                Assert.Contains("The page could not be loaded", Screen());
                // OK on the alert returns to Settings.
                Assert.Contains("== SettingsPage", Do("answer OK"));
            }
        }

        [Fact]
        public async Task InfoButtonsOpenTheirPanelsAndItsLinksReachTheDevice()
        {
            await SignInAsync();
            Assert.Contains("Where is my Lease ID and PIN?", Do("tap Link Lease", "tap Info"));
            // The info panel's link goes to the browser.
            Assert.Contains("[browser] https://support.paydesk.example/hc/en-us/articles/360019989199", Opened(() => Do("tap Contact us")));
            Assert.Contains("== LinkLeasePage", Do("tap OK"));

            // Shows the report-error snack bar through Mediator on the UI loop.
            Phone.Loop.Invoke(() => { Mediator.Instance.ShowSnackBarPage("ReportERROR"); });
            Assert.Contains("Report an error", Do());
            var opened = Opened(() => Do("tap Call us: 1-800-555-0100", "tap Email us: support@contact.example"));
            // The dialer gets the number as digits only.
            Assert.Contains("[dialer] 18005550100", opened);
            // The mail composer gets the support address and a fixed subject.
            Assert.Contains("[email] to=support@contact.example subject=Individual Resident Inquiry.", opened);
        }

        [Theory]
        [InlineData("failed", "Payment failed", NotificationStatus.Failed)]
        [InlineData("late", "Payment late", NotificationStatus.Late)]
        public async Task NotificationIconsBecomeStatuses(string outcome, string title, NotificationStatus status)
        {
            // A backend of its own is needed because PaymentOutcome is changed on it. It is
            // disposed in finally.
            var own = new ApiFixture();
            await own.InitializeAsync();
            try
            {
                own.Api.Settings.PaymentOutcome = outcome;
                var s = await own.SignUpWithLeaseAsync("MC4K7Q2", "48213");
                // The plan is paid with the global payment option.
                Assert.True((await s.Contracts.UpdatePaymentOptionsAsync(ApiFixture.Plan(s, 11, 3, global: 1))).IsSuccess);

                // UIUserService maps backend notifications to statuses, keyed here by title. Two
                // notifications with the same title would make ToDictionary throw.
                var shown = (await new UIUserService(s.Users, null).GetUserNotificationsAsync(s.Id)).Data.ToDictionary(n => n.Title, n => n.NotificationStatus);
                Assert.Equal(status, shown[title]);
                // The lease and plan notifications map to the Welcome status.
                Assert.Equal(NotificationStatus.Welcome, shown["Lease linked"]);
                Assert.Equal(NotificationStatus.Welcome, shown["Payment plan set"]);
            }
            finally
            {
                await own.DisposeAsync();
            }
        }
    }
}

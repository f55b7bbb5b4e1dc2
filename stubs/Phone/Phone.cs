// Stand-in for the phone that runs the app (the Android head's MainActivity and the Android system
// around it): starts Forms on its platform stand-in, shows pages, alerts and popups, and carries out
// a user's actions, one text line each (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelriZa.Stubs.Phone
{
    public partial class Phone : IDisposable
    {
        internal static readonly ConditionalWeakTable<WebView, string> WebAddresses = new ConditionalWeakTable<WebView, string>();

        // The row the user swiped open: its swipe actions show until one is tapped or another row is swiped.
        internal static SwipeView Swiped;

        readonly ConditionalWeakTable<WebView, Phone> attached = new ConditionalWeakTable<WebView, Phone>();
        readonly List<object> dialogs = new List<object>();
        readonly PlatformNavigation navigation = new PlatformNavigation();
        readonly HashSet<Page> shown = new HashSet<Page>();
        readonly TaskCompletionSource<bool> quit = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        readonly ConditionalWeakTable<VisualElement, Phone> focusable = new ConditionalWeakTable<VisualElement, Phone>();
        VisualElement focused;

        // The card typed into each card form (the page a web view shows): a new form starts empty.
        readonly ConditionalWeakTable<HtmlWebViewSource, string[]> cards = new ConditionalWeakTable<HtmlWebViewSource, string[]>();

        /// <summary>Starts the phone's platform. The data folder holds what the device keeps between runs.</summary>
        public Phone(string dataFolder, string apiUrl)
        {
            Environment.SetEnvironmentVariable("TELRIZA_DATA", dataFolder);
            Environment.SetEnvironmentVariable("TELRIZA_API_URL", apiUrl);
            ApiUrl = apiUrl;
            Loop = new MainLoop { AfterEach = ShowPages, Error = Crash };
            Loop.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(Loop, Quit);
                // Forms keeps one animation ticker for the process: each phone drives it from its own main loop.
                Xamarin.Forms.Internals.Ticker.SetDefault(null);
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new string[0]);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                RegisterAppServices();
                // Forms's Android platform answers these two signals by showing a native dialog;
                // here the request is only queued in dialogs, and the app's awaiting DisplayAlert
                // or DisplayActionSheet call stays pending until an "answer" or "back" action sets
                // its result.
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Open(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Open(args));
            });
        }

        partial void RegisterAppServices();

        public MainLoop Loop { get; }

        public string ApiUrl { get; }

        public Application App { get; private set; }

        /// <summary>What the app threw and did not catch (on Android, a crash).</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>Completes when the app quits.</summary>
        public Task Quitted => quit.Task;

        public bool Sleeping { get; private set; }

        public Color StatusBarColor { get; set; }

        public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>Loads the app as MainActivity's LoadApplication does, and waits until it settles.</summary>
        public void Start(Func<Application> createApp)
        {
            Loop.Invoke(() =>
            {
                App = createApp();
                App.NavigationProxy.Inner = navigation;
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        navigation.Clear();
                };
                App.SendStart();
                ShowPages();
            });
            Settle();
        }

        public bool Settle() => Loop.Settle(SettleTimeout, () => { lock (dialogs) return dialogs.Count; });

        /// <summary>Carries out one action line and returns what the phone shows about it.</summary>
        public string Do(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string output;
            if (Sleeping && new[] { "screen", "type", "tap", "back", "answer", "card", "web", "sleep" }.Contains(command))
                return "[phone] the app is in the background (resume brings it back)";
            try
            {
                switch (command)
                {
                    case "": return "";
                    case "screen": output = Loop.Invoke(ScreenText); break;
                    case "type": output = Loop.Invoke(() => Type(arg)); break;
                    case "tap": output = Loop.Invoke(() => Tap(arg)); break;
                    case "back": output = Loop.Invoke(Back); break;
                    case "answer": output = Answer(arg); break;
                    case "link": output = Loop.Invoke(() => Link(arg)); break;
                    case "sleep": output = Loop.Invoke(Sleep); break;
                    case "resume": output = Loop.Invoke(Resume); break;
                    case "card": output = Loop.Invoke(() => Card(arg)); break;
                    case "web": output = Loop.Invoke(() => Web(arg)); break;
                    case "swipe": output = Loop.Invoke(() => Swipe(arg)); break;
                    case "quit": Quit(); return "";
                    default: return $"[phone] unknown action '{command}' (screen, type, tap, swipe, back, answer, link, sleep, resume, card, web, quit)";
                }
            }
            catch (Exception e)
            {
                // On Android an uncaught exception ends the app's process; here it is recorded in
                // Errors and reported to the console, and the phone keeps taking action lines
                // against the same app.
                Crash(e);
                output = $"[phone] the app failed: {e.GetType().Name}: {e.Message}";
            }
            if (!Settle())
                output += (output.Length > 0 ? Environment.NewLine : "") + "[phone] the app is still busy";
            return output;
        }

        public void Quit() => quit.TrySetResult(true);

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            Loop.Stop();
            quit.TrySetResult(true);
        }

        void Crash(Exception e)
        {
            lock (Errors)
                Errors.Add(e);
            Console.WriteLine($"[phone] unhandled exception: {e}");
            OnCrash(e);
        }

        partial void OnCrash(Exception e);

        void Open(object dialog)
        {
            lock (dialogs)
                dialogs.Add(dialog);
        }

        object TopDialog()
        {
            lock (dialogs)
                return dialogs.LastOrDefault();
        }

        void Close(object dialog)
        {
            lock (dialogs)
                dialogs.Remove(dialog);
        }

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        Page TopPage() => App?.NavigationProxy.ModalStack.LastOrDefault() ?? App?.MainPage;

        static IEnumerable<Page> Chain(Page page)
        {
            if (page == null)
                yield break;
            yield return page;
            var inner = page is NavigationPage navigation ? navigation.CurrentPage
                : page is TabbedPage tabbed ? tabbed.CurrentPage
                : page is FlyoutPage flyout ? flyout.Detail : null;
            foreach (var p in Chain(inner))
                yield return p;
        }

        /// <summary>Does what the renderers do when pages come and go: enables them and tells them they (dis)appear.</summary>
        void ShowPages()
        {
            if (App == null)
                return;
            var now = Chain(TopPage()).ToList();
            if (App.MainPage != null)
                App.MainPage.IsPlatformEnabled = true;
            foreach (var page in PopupNavigation.PopupStack)
                page.IsPlatformEnabled = true;
            foreach (var page in shown.Except(now).Reverse().ToList())
            {
                shown.Remove(page);
                page.SendDisappearing();
            }
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                if (shown.Add(page))
                {
                    page.SendAppearing();
                    if (page is ContentPage content)
                        foreach (var web in Descendants(content).OfType<WebView>())
                            Attach(web);
                }
            }
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var below in Descendants(child))
                    yield return below;
            }
        }

        Screen CurrentScreen()
        {
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            return new Screen(popup ?? TopPage());
        }

        string ScreenText()
        {
            ShowPages();
            var dialog = TopDialog();
            if (dialog is AlertArguments alert)
                return $"== alert: {alert.Title} =={Environment.NewLine}{alert.Message}{Environment.NewLine}"
                    + string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]"));
            if (dialog is ActionSheetArguments sheet)
                return $"== action sheet: {sheet.Title} =={Environment.NewLine}"
                    + string.Join(" ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => $"[{b}]"));
            if (App == null || TopPage() == null && PopupNavigation.PopupStack.Count == 0)
                return "(blank screen)";
            return CurrentScreen().Render().TrimEnd();
        }

        string Type(string arg)
        {
            if (TopDialog() != null)
                return "[phone] a dialog is open: answer it";
            var screen = CurrentScreen();
            var words = Words(arg);
            for (var n = 1; n < words.Count; n++)
            {
                var field = string.Join(" ", words.Take(n));
                var input = screen.Find(field).Select(screen.InputFor).FirstOrDefault(i => i != null);
                if (input == null)
                    continue;
                if (!input.IsEnabled || input.IsReadOnly)
                    return $"[phone] '{field}' takes no typing";
                foreach (var item in screen.Items)
                    if (item.Target is VisualElement element && focusable.TryAdd(element, this))
                        element.FocusChangeRequested += (s, e) =>
                        {
                            if (e.Focus)
                                Focus(element);
                            else if (focused == element)
                                Focus(null);
                            e.Result = true;
                        };
                Focus(input);
                if (!string.IsNullOrEmpty(input.Text))
                    input.Text = "";
                // Key by key, as the keyboard does: the field's length limit holds, and the app may move the focus.
                foreach (var key in string.Join(" ", words.Skip(n)))
                {
                    var current = focused as InputView ?? input;
                    var text = current.Text ?? "";
                    if (text.Length < current.MaxLength)
                        current.Text = text + key;
                }
                Focus(null);
                return "";
            }
            return $"[phone] no field '{(words.Count > 0 ? words[0] : "")}' on the screen";
        }

        /// <summary>Moves the keyboard focus, as the platform tells Forms.</summary>
        void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            var old = focused;
            focused = element;
            old?.SetValue(VisualElement.IsFocusedPropertyKey, false);
            element?.SetValue(VisualElement.IsFocusedPropertyKey, true);
        }

        static List<string> Words(string text) =>
            Regex.Matches(text, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();

        string Tap(string text)
        {
            if (TopDialog() != null)
                return "[phone] a dialog is open: answer it";
            var screen = CurrentScreen();
            foreach (var found in screen.Find(text))
            {
                var target = screen.TapTarget(found);
                if (target == null)
                    continue;
                if (!target.Enabled)
                    return $"[phone] '{text}' is disabled";
                target.Tap();
                return "";
            }
            return $"[phone] nothing to tap for '{text}'";
        }

        /// <summary>Android's back button: closes a dialog or popup, else goes to the page, else leaves the app.</summary>
        string Back()
        {
            var dialog = TopDialog();
            if (dialog != null)
            {
                Close(dialog);
                if (dialog is AlertArguments alert)
                    alert.SetResult(false);
                else if (dialog is ActionSheetArguments sheet)
                    sheet.SetResult(sheet.Cancel);
                return "";
            }
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    TopPage()?.Navigation.PopPopupAsync();
                return "";
            }
            var page = TopPage();
            if (page != null && page.SendBackButtonPressed())
                return "";
            return Sleep();
        }

        string Answer(string button)
        {
            var dialog = TopDialog();
            if (dialog is AlertArguments alert)
            {
                bool result;
                if (string.Equals(button, alert.Accept, StringComparison.OrdinalIgnoreCase))
                    result = true;
                else if (string.Equals(button, alert.Cancel, StringComparison.OrdinalIgnoreCase))
                    result = false;
                else
                    return $"[phone] the alert has no button '{button}'";
                Close(alert);
                alert.SetResult(result);
                return "";
            }
            if (dialog is ActionSheetArguments sheet)
            {
                var choice = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel })
                    .FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
                if (choice == null)
                    return $"[phone] the action sheet has no button '{button}'";
                Close(sheet);
                sheet.SetResult(choice);
                return "";
            }
            return "[phone] no alert is open";
        }

        string Sleep()
        {
            Sleeping = true;
            App.SendSleep();
            return "[phone] the app is in the background";
        }

        string Resume()
        {
            if (!Sleeping)
                return "[phone] the app is already in front";
            Sleeping = false;
            App.SendResume();
            return "[phone] the app resumes";
        }

        /// <summary>An app link opened from outside (a mail's link): the app comes up and gets the address.</summary>
        string Link(string address)
        {
            var uri = new Uri(address);
            if (Sleeping)
                Resume();
            App.SendOnAppLinkRequestReceived(uri);
            return "";
        }

        // ---- web views ----

        void Attach(WebView web)
        {
            if (attached.TryGetValue(web, out _))
                return;
            attached.Add(web, this);
            ((IWebViewController)web).EvaluateJavaScriptRequested += script => Task.FromResult(RunScript(web, script));
            web.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    Load(web);
            };
            Load(web);
        }

        /// <summary>Loads the web view's source; the phone reaches no host but this machine.</summary>
        void Load(WebView web)
        {
            WebAddresses.Remove(web);
            if (web.Source is UrlWebViewSource url && !string.IsNullOrEmpty(url.Url))
                Navigate(web, url.Url, WebNavigationEvent.NewPage);
        }

        void Navigate(WebView web, string address, WebNavigationEvent kind)
        {
            var navigating = new WebNavigatingEventArgs(kind, web.Source, address);
            web.SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            WebAddresses.AddOrUpdate(web, address);
            // A real web view fetches and renders the page from any host it can reach; this one
            // fetches nothing. A loopback address is reported as a successful navigation and any
            // other address as a failure, and no content is loaded either way.
            var reachable = Uri.TryCreate(address, UriKind.Absolute, out var uri) && uri.IsLoopback;
            if (!reachable)
                Console.WriteLine($"[web] {address}: the phone can't reach that host");
            web.SendNavigated(new WebNavigatedEventArgs(kind, web.Source, address,
                reachable ? WebNavigationResult.Success : WebNavigationResult.Failure));
        }

        /// <summary>The hosted page moves to an address (a redirect or a link in it).</summary>
        string Web(string address)
        {
            var web = ShownWebView();
            if (web == null)
                return "[phone] no web view on the screen";
            Attach(web);
            Navigate(web, address, WebNavigationEvent.NewPage);
            return "";
        }

        /// <summary>The web view on the screen (of the top popup or page).</summary>
        WebView ShownWebView()
        {
            var page = (Page)PopupNavigation.PopupStack.LastOrDefault() ?? Chain(TopPage()).LastOrDefault();
            return page == null ? null : Descendants(page).OfType<WebView>().FirstOrDefault(w => w.IsVisible);
        }

        /// <summary>Swipes open the row that shows the text, revealing its swipe actions.</summary>
        string Swipe(string text)
        {
            if (TopDialog() != null)
                return "[phone] a dialog is open: answer it";
            var swipe = CurrentScreen().Find(text).SelectMany(i => i.SelfAndAncestors()).Select(i => i.Target).OfType<SwipeView>().FirstOrDefault();
            if (swipe == null)
                return $"[phone] nothing to swipe for '{text}'";
            if (!swipe.IsEnabled)
                return $"[phone] '{text}' is disabled";
            Swiped = swipe;
            return "";
        }

        string Card(string arg)
        {
            var parts = Words(arg);
            if (parts.Count < 3)
                return "[phone] card <number> <mm/yy> <cvc>";
            if (!(ShownWebView()?.Source is HtmlWebViewSource form))
                return "[phone] no web view with a card form on the screen";
            cards.AddOrUpdate(form, new[] { string.Join("", parts.Take(parts.Count - 2)), parts[parts.Count - 2], parts[parts.Count - 1] });
            return "[phone] card typed into the card form";
        }

        /// <summary>
        /// Runs what the app asks of a page's script. The card form's page is the card provider's script
        /// (Stripe.js): confirmCardSetup() posts the card and the client secret to the provider and
        /// returns the card field's last change event.
        /// </summary>
        string RunScript(WebView web, string script)
        {
            var html = (web.Source as HtmlWebViewSource)?.Html;
            // A real web view runs whatever script it is given. This stub runs none: it answers
            // only a script that contains confirmCardSetup() on an HTML source, and its handler
            // yields null for every other script.
            if (html == null || !script.Contains("confirmCardSetup()"))
                return null;
            if (!cards.TryGetValue((HtmlWebViewSource)web.Source, out var card))
                return "null";
            var change = CardField.Check(card[0], card[1], card[2]);
            if ((bool)change["complete"])
            {
                var secret = Regex.Match(html, "data-secret\\s*=\\s*\"([^\"]*)\"").Groups[1].Value;
                var key = Regex.Match(html, "Stripe\\(\"([^\"]*)\"\\)").Groups[1].Value;
                var name = Regex.Unescape(Regex.Match(html, "var cardholderName\\s*=\\s*\"([^\"]*)\"").Groups[1].Value);
                // The post is started and not awaited, so the script's result goes back to the app
                // at once. The provider's answer, or the failure of the post, reaches only the
                // console and never the app. Stripe.js's confirmCardSetup instead resolves with
                // the outcome of the setup.
                _ = CardField.ConfirmAsync(ApiUrl, key, secret, name, card);
            }
            return JsonSerializer.Serialize(change);
        }
    }

    /// <summary>The card provider's card field and its confirmation call, as Stripe.js does them.</summary>
    static class CardField
    {
        public static Dictionary<string, object> Check(string number, string expiry, string cvc)
        {
            number = Regex.Replace(number, "[\\s-]", "");
            var brand = Regex.IsMatch(number, "^4") ? "visa"
                : Regex.IsMatch(number, "^(5[1-5]|2[2-7])") ? "mastercard"
                : Regex.IsMatch(number, "^3[47]") ? "amex"
                : Regex.IsMatch(number, "^(6011|65|64[4-9])") ? "discover" : "unknown";
            var length = brand == "amex" ? 15 : 16;
            object error = null;
            var expiryMatch = Regex.Match(expiry, "^(\\d{1,2})\\s*/\\s*(\\d{2})$");
            if (!Regex.IsMatch(number, "^\\d+$") || number.Length > length || number.Length == length && !Luhn(number))
                error = Error("invalid_number", "Your card number is invalid.");
            else if (number.Length < length)
                error = Error("incomplete_number", "Your card number is incomplete.");
            else if (!expiryMatch.Success)
                error = Error("incomplete_expiry", "Your card's expiration date is incomplete.");
            else
            {
                var month = int.Parse(expiryMatch.Groups[1].Value);
                var year = 2000 + int.Parse(expiryMatch.Groups[2].Value);
                var now = DateTime.Now;
                if (month < 1 || month > 12)
                    error = Error("invalid_expiry_month", "Your card's expiration date is invalid.");
                else if (year < now.Year || year == now.Year && month < now.Month)
                    error = Error("invalid_expiry_year_past", "Your card's expiration year is in the past.");
                else if (!Regex.IsMatch(cvc, brand == "amex" ? "^\\d{4}$" : "^\\d{3}$"))
                    error = Error("incomplete_cvc", "Your card's security code is incomplete.");
            }
            return new Dictionary<string, object>
            {
                ["elementType"] = "card",
                ["brand"] = brand,
                ["complete"] = error == null,
                ["empty"] = number.Length == 0,
                ["error"] = error,
            };
        }

        static object Error(string code, string message) =>
            new Dictionary<string, string> { ["type"] = "validation_error", ["code"] = code, ["message"] = message };

        static bool Luhn(string number)
        {
            var sum = 0;
            for (var i = 0; i < number.Length; i++)
            {
                var digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }

        /// <summary>
        /// Posts the card with the client secret as Stripe.js's confirmCardSetup does, to the card
        /// provider (the backend stand-in's /api/v5/stripe/confirmcard).
        /// </summary>
        public static async Task ConfirmAsync(string apiUrl, string key, string secret, string name, string[] card)
        {
            try
            {
                var expiry = card[1].Split('/');
                var body = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["publishableKey"] = key,
                    ["clientSecret"] = secret,
                    ["cardNumber"] = Regex.Replace(card[0], "[\\s-]", ""),
                    ["expMonth"] = int.Parse(expiry[0].Trim()),
                    ["expYear"] = int.Parse(expiry[1].Trim()),
                    ["cvc"] = card[2],
                    ["nickName"] = name,
                });
                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync(new Uri(new Uri(apiUrl), "/api/v5/stripe/confirmcard"),
                        new StringContent(body, System.Text.Encoding.UTF8, "application/json"));
                    if (!response.IsSuccessStatusCode)
                        Console.WriteLine($"[card provider] the card was refused: {await response.Content.ReadAsStringAsync()}");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"[card provider] confirmation failed: {e.Message}");
            }
        }
    }
}

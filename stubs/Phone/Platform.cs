// Stand-in for the Android platform part of Xamarin.Forms (Xamarin.Forms.Platform.Android) that the
// app's Android head would load: the main (UI) thread with its queue, timers, the animation ticker,
// named font sizes, the device's screen and the system styles.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelriZa.Stubs.Phone
{
    /// <summary>The phone's main thread: runs what is posted to it, one at a time, as Android's UI looper.</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int running;
        int asyncVoids;

        public MainLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "phone main thread" };
            thread.Start();
        }

        /// <summary>Called after each piece of work, on the main thread.</summary>
        public Action AfterEach { get; set; }

        /// <summary>Called with what a piece of work threw (an Android app would crash).</summary>
        public Action<Exception> Error { get; set; }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public void Post(Action action)
        {
            if (!queue.IsAddingCompleted)
                queue.TryAdd(action);
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        // async void methods tell their context when they start and end: the phone waits for them.
        public override void OperationStarted() => Interlocked.Increment(ref asyncVoids);

        public override void OperationCompleted() => Interlocked.Decrement(ref asyncVoids);

        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>
        /// Waits until the queue is empty and no async void work runs but what waits for the user
        /// (one per open dialog); false when still busy at the timeout.
        /// </summary>
        public bool Settle(TimeSpan timeout, Func<int> waitingForUser)
        {
            var deadline = DateTime.UtcNow + timeout;
            DateTime? quietSince = null;
            while (!queue.IsAddingCompleted)
            {
                var busy = queue.Count > 0 || Volatile.Read(ref running) > 0
                    || Volatile.Read(ref asyncVoids) > waitingForUser();
                if (busy)
                    quietSince = null;
                else if (quietSince == null)
                    quietSince = DateTime.UtcNow;
                else if (DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(60))
                    return true;
                if (DateTime.UtcNow > deadline)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        public void Stop() => queue.CompleteAdding();

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref running);
                try
                {
                    action();
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    Error?.Invoke(e);
                }
                Interlocked.Decrement(ref running);
            }
        }
    }

    /// <summary>Forms' view of the platform: main thread, timers, ticker, sizes.</summary>
    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action quit;
        readonly HashSet<Timer> timers = new HashSet<Timer>();

        public PlatformServices(MainLoop loop, Action quit)
        {
            this.loop = loop;
            this.quit = quit;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, whereas the Android platform reads the device's night-mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var text = new StringBuilder();
                foreach (var b in hash)
                    text.Append(b.ToString("x2"));
                return text.ToString();
            }
        }

        // The sizes Forms' Android platform gives (in dp).
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // The element type and useOldSizes are ignored here, whereas Forms' Android platform
            // gives buttons their own default size and has a separate set of older sizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync());
            }
        }

        /// <summary>
        /// Throws in this stub, whereas the Android platform returns the app's isolated storage,
        /// which Forms uses to cache downloaded images.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The stand-in phone keeps no image cache.");

        /// <summary>
        /// Only writes the address to the console, whereas Android starts a view intent that opens
        /// the browser or another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] {uri.AbsoluteUri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (timers)
                        timers.Remove(timer);
                    timer.Dispose();
                }
            }));
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => quit();

        /// <summary>
        /// Always a zero size in this stub, whereas Android measures the view's native renderer
        /// within the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The platform's navigation under the Application (as the Android Platform's): the modal pages,
    /// which a new main page clears.
    /// </summary>
    public class PlatformNavigation : INavigation
    {
        readonly List<Page> modals = new List<Page>();

        public IReadOnlyList<Page> ModalStack
        {
            get
            {
                lock (modals)
                    return modals.ToArray();
            }
        }

        public IReadOnlyList<Page> NavigationStack => new Page[0];

        public void Clear()
        {
            lock (modals)
                modals.Clear();
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        /// <summary>
        /// The animated argument is ignored and nothing is drawn; the page is only added to the
        /// list, whereas Android creates a renderer and shows the page.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            lock (modals)
                modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            lock (modals)
            {
                var page = modals[modals.Count - 1];
                modals.RemoveAt(modals.Count - 1);
                return Task.FromResult(page);
            }
        }

        public void InsertPageBefore(Page page, Page before) => throw Global(nameof(InsertPageBefore));

        public Task<Page> PopAsync() => throw Global(nameof(PopAsync));

        public Task<Page> PopAsync(bool animated) => throw Global(nameof(PopAsync));

        public Task PopToRootAsync() => throw Global(nameof(PopToRootAsync));

        public Task PopToRootAsync(bool animated) => throw Global(nameof(PopToRootAsync));

        public Task PushAsync(Page page) => throw Global(nameof(PushAsync));

        public Task PushAsync(Page page, bool animated) => throw Global(nameof(PushAsync));

        public void RemovePage(Page page) => throw Global(nameof(RemovePage));

        static Exception Global(string name) =>
            new InvalidOperationException($"{name} is not supported globally on Android, please use a NavigationPage.");
    }

    /// <summary>Drives Forms' animations from a 60 Hz timer on the main thread.</summary>
    class PhoneTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;

        public PhoneTicker(MainLoop loop) => this.loop = loop;

        protected override void EnableTimer() =>
            timer = new Timer(_ => loop.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The screen: 1080x2340 pixels at 2.75 (as Xamarin.Essentials' DeviceDisplay says).</summary>
    class PhoneDeviceInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        const double Density = 2.75;

        /// <summary>
        /// Fixed values here, whereas the Android device info reads the real display and updates on
        /// rotation.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / Density, 2340 / Density);

        public override double ScalingFactor => Density;
    }

    /// <summary>The system styles (Device.Styles) with the text sizes of Android's text appearances.</summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(14);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return resources;
        }

        static Style LabelStyle(double size) =>
            new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
    }
}

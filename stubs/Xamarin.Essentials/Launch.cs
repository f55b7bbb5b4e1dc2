// Stand-in for Xamarin.Essentials Browser, Launcher, PhoneDialer and Email: the phone has no other
// apps, so each prints on the console what would open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; } = BrowserLaunchMode.SystemPreferred;
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) =>
            OpenAsync(uri, new BrowserLaunchOptions());

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) =>
            OpenAsync(uri, new BrowserLaunchOptions { LaunchMode = launchMode });

        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri), "Uri cannot be empty.");
            return OpenAsync(new Uri(uri), options);
        }

        public static Task OpenAsync(Uri uri) =>
            OpenAsync(uri, new BrowserLaunchOptions());

        static Task OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"[browser{(options.LaunchMode == BrowserLaunchMode.External ? " external" : "")}] {uri.AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            Console.WriteLine($"[launcher] {new Uri(uri).AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Console.WriteLine($"[dialer] {number}");
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    /// <summary>
    /// Only the To list and subject exist and are printed; the real EmailMessage also carries a
    /// body, copies and attachments. A null message prints an empty list here.
    /// </summary>
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[email] to={string.Join(",", message?.To ?? new List<string>())} subject={message?.Subject}");
            return Task.CompletedTask;
        }
    }
}

// Stand-in for Xamarin.Essentials DeviceInfo, DeviceDisplay and AppInfo: describes the phone the
// stand-in phone (stubs/Phone) plays, an Android handset with a 1080x2340 display.
using System;
using System.Linq;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name ?? "Unknown";
    }

    public readonly struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name) => this.name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name ?? "Unknown";
    }

    /// <summary>
    /// Every value here is fixed, whereas Xamarin.Essentials reads them from the running device;
    /// DeviceType in particular gives Virtual on any machine.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Name => "TelriZa stand-in phone";

        public static string Manufacturer => "Stand-in";

        public static string Model => "Phone";

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static Version Version => new Version(11, 0);

        public static string VersionString => "11";
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// The real property reads the current screen, and its DisplayInfo also carries
        /// orientation, rotation and refresh rate, which this one lacks.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75);
    }

    public static class AppInfo
    {
        // The installed app's version: that of the app's assembly (TelriZa) once it is loaded.
        public static string VersionString =>
            AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => a.GetName().Name == "TelriZa")?.GetName().Version?.ToString(3) ?? "1.0.0";
    }
}

// Stand-in for the app's platform services that the Android head registers with DependencyService
// (IStatusBarService, IPlatformService, ILaunchService) and for its hook of unhandled exceptions.
using System;
using System.Linq;
using TelriZa.Services;
using Xamarin.Forms;

namespace TelriZa.Stubs.Phone
{
    public partial class Phone
    {
        partial void RegisterAppServices()
        {
            DependencyService.RegisterSingleton<IStatusBarService>(new StatusBarService(this));
            DependencyService.RegisterSingleton<IPlatformService>(new PlatformService(this));
            DependencyService.RegisterSingleton<ILaunchService>(new LaunchService());
        }

        partial void OnCrash(Exception e) => TelriZa.App.HandleException(e);

        /// <summary>As the home button: the app goes to the background.</summary>
        internal void Minimize() => Console.WriteLine(Sleep());
    }

    class StatusBarService : IStatusBarService
    {
        readonly Phone phone;

        public StatusBarService(Phone phone) => this.phone = phone;

        public void SetStatusBarLightColor(Color color) => phone.StatusBarColor = color;

        public void SetStatusBarDarkColor(Color color) => phone.StatusBarColor = color;

        // Android's density bucket for the screen's 2.75 (440 dpi).
        public Resolution GetResolution()
        {
            var dpi = Device.Info.ScalingFactor * 160;
            return Enum.GetValues(typeof(Resolution)).Cast<Resolution>()
                .Where(r => (int)r <= (int)Resolution.Xxxhdpi).OrderBy(r => (int)r)
                .FirstOrDefault(r => (int)r >= dpi, Resolution.Xxxhdpi);
        }
    }

    class PlatformService : IPlatformService
    {
        readonly Phone phone;

        public PlatformService(Phone phone) => this.phone = phone;

        public void Quit()
        {
            Console.WriteLine("[phone] the app quits");
            phone.Quit();
        }

        public void Minimize() => phone.Minimize();
    }

    class LaunchService : ILaunchService
    {
        public void OpenMailApps() => Console.WriteLine("[launcher] the mail apps");
    }
}

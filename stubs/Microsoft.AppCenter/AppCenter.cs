// Stand-in for Microsoft.AppCenter: the user id that the crash and analytics reports would carry.
// The app only names the Analytics and Crashes namespaces, so each holds one internal type.
namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    internal static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    internal static class Crashes
    {
    }
}

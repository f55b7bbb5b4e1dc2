namespace TelriZa.Services
{
    /// <summary>
    /// Opens other apps of the phone (DependencyService).
    /// </summary>
    public interface ILaunchService
    {
        void OpenMailApps();
    }
}

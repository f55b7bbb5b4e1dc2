namespace TelriZa.Services
{
    /// <summary>
    /// The phone's own actions on the app (DependencyService).
    /// </summary>
    public interface IPlatformService
    {
        void Quit();

        void Minimize();
    }
}

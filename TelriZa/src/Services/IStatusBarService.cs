using Xamarin.Forms;

namespace TelriZa.Services
{
    /// <summary>
    /// Status bar service
    /// </summary>
    public interface IStatusBarService
    {
        /// <summary>
        /// Sets the status bar light color.
        /// </summary>
        /// <param name="color">Color.</param>
        void SetStatusBarLightColor(Color color);

        /// <summary>
        /// Sets the status bar dark color.
        /// </summary>
        /// <param name="color">Color.</param>
        void SetStatusBarDarkColor(Color color);

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        /// <returns>The resolution.</returns>
        Resolution GetResolution();
    }
}

/*
 * Contract for a page that can show and hide a progress indicator on request.
 */
namespace TelriZa.Views.Common
{
  public interface IMainPage
  {
    void ShowProgress();
    void HideProgress();
  }
}

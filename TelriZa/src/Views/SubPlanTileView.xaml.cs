/*
 * Reuses the base plan tile layout, hiding the fee label and showing at most five description
 * lines.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TelriZa.Views
{
    #region

    public class SubPlanTileView : PlanTileView
    {
        public SubPlanTileView()
        {
            FeeLabel.IsVisible = false;
            DescriptionLabel.MaxLines = 5;
        }
    }

    #endregion
}

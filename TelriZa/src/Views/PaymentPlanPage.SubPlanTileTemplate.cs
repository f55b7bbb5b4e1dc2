/*
 * Builds one sub-plan tile for the SubPlansLayout template: selection, title, description and icon
 * bind to the sub-plan item, with IsSelected two-way, and the Selected event runs
 * SubPlanSelectedCommand with that item as its parameter.
 */
using Xamarin.Forms;

namespace TelriZa.Views
{
    public partial class PaymentPlanPage : ContentPage
    {
        private object CreateSubPlanTile()
        {
            var subPlanTileView = new SubPlanTileView();
            subPlanTileView.SetBinding(PlanTileView.IsSelectedProperty, new Binding("IsSelected", BindingMode.TwoWay));
            subPlanTileView.SetBinding(PlanTileView.TitleProperty, new Binding("Title"));
            subPlanTileView.SetBinding(PlanTileView.DescriptionProperty, new Binding("Description"));
            subPlanTileView.SetBinding(PlanTileView.IconProperty, new Binding("Icon"));

            var eventToCommandBehavior = new Common.EventToCommandBehavior
            {
                EventName = "Selected"
            };
            // The source is the page, so the path goes through the page's BindingContext to its
            // view model instead of the sub-plan item.
            eventToCommandBehavior.SetBinding(Common.EventToCommandBehavior.CommandProperty, new Binding("BindingContext.SubPlanSelectedCommand", source: this));
            eventToCommandBehavior.SetBinding(Common.EventToCommandBehavior.CommandParameterProperty, new Binding("."));

            subPlanTileView.Behaviors.Add(eventToCommandBehavior);
            return subPlanTileView;
        }
    }
}

/*
 * Builds the item template for the plan tiles. Each tile takes its title, fee text, description,
 * icon and id from the plan item, is enabled only while the item is applicable, and writes
 * selection back to IsSelected through a two-way binding. An EventToCommandBehavior turns the
 * tile's Selected event into the PlanSelectedCommand of the view model behind PagePaymentPlan,
 * with the plan item itself as the parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.Models;
using TelriZa.Resources;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class PaymentPlanPage : ContentPage
    {
        private DataTemplate CreatePlanTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var tile = new PlanTileView();
                tile.SetBinding(PlanTileView.IsSelectedProperty, new Binding("IsSelected", BindingMode.TwoWay));
                tile.SetBinding(PlanTileView.TitleProperty, new Binding("Title"));
                tile.SetBinding(PlanTileView.FeeProperty, new Binding("DisplayFee"));
                tile.SetBinding(PlanTileView.DescriptionProperty, new Binding("Description"));
                tile.SetBinding(PlanTileView.IconProperty, new Binding("Icon"));
                tile.SetBinding(PlanTileView.PlanIdProperty, new Binding("Id"));
                tile.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsApplicable"));

                var selectedBehavior = new EventToCommandBehavior();
                selectedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Selected");
                selectedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.PlanSelectedCommand", source: PagePaymentPlan));
                selectedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
                tile.Behaviors.Add(selectedBehavior);

                return tile;
            });
        }
    }
}

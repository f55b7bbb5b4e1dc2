/*
 * Builds the item template for incomplete lease tiles. It matches the current lease tile but uses
 * the DustyRose tile style and a fixed address icon, and a click runs IncompleteLeaseCommand with
 * the tapped lease.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class LeaseHistoryPage : ContentPage
    {
        private DataTemplate CreateIncompleteLeaseTemplate()
        {
            return new DataTemplate(() =>
            {
                var thickness = new ConvertThicknessExtension
                {
                    Left = 8d,
                    Top = 8d,
                    Right = 8d,
                    Bottom = 8d
                };

                var grid = new Grid
                {
                    Padding = (Thickness)thickness.ProvideValue(null)
                };

                var tile = new OptionTileView();
                tile.SetBinding(OptionTileView.TitleProperty,
                    new Binding(".", converter: (IValueConverter)FindStaticResource("LeaseToHeaderConverter")));
                tile.SetValue(OptionTileView.IsTextModeProperty, false);
                tile.SetValue(OptionTileView.IconProperty, ImageSource.FromFile("tiaddress.png"));
                tile.SetDynamicResource(VisualElement.StyleProperty, "DustyRoseOptionTileViewStyle");

                var behavior = new EventToCommandBehavior();
                behavior.SetValue(EventToCommandBehavior.EventNameProperty, "Clicked");
                // PageLeaseHistory is assigned at the end of InitializeComponent. That is before
                // the constructor sets BindingContext, so the field is set before any tile is
                // built from the bound lists.
                behavior.SetBinding(EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.IncompleteLeaseCommand", source: PageLeaseHistory));
                behavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
                tile.Behaviors.Add(behavior);

                grid.Children.Add(tile);
                return grid;
            });
        }
    }
}

/*
 * Builds the item template for current lease tiles. Each lease becomes a grid with 8-unit padding
 * around an option tile. The tile's title comes from the lease through the page's
 * LeaseToHeaderConverter resource. A click runs the view model's CurrentLeaseCommand with that
 * lease. FindStaticResource looks in the page's resources first and then in the application's.
 */
using TelriZa.Resources;
using TelriZa.ViewModels.Lease;
using TelriZa.Views.Common;
using TelriZa.Views.Converters;
using TelriZa.Views.Effects;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    /// <summary>
    /// Page of the lease history.
    /// </summary>
    public partial class LeaseHistoryPage : ContentPage
    {
        /// <summary>
        /// Template of a current lease tile.
        /// </summary>
        private DataTemplate CreateCurrentLeaseTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = (Thickness)(new ConvertThicknessExtension
                    {
                        Left = 8d,
                        Top = 8d,
                        Right = 8d,
                        Bottom = 8d
                    }).ProvideValue(null)
                };

                var tile = new OptionTileView();
                tile.SetBinding(OptionTileView.TitleProperty,
                    new Binding(".", converter: (IValueConverter)FindStaticResource("LeaseToHeaderConverter")));
                tile.SetValue(OptionTileView.IconProperty, (ImageSource)"tiaddress.png");
                tile.SetValue(OptionTileView.IsTextModeProperty, false);

                // A lease whose Id binds to "-1" gets the link icon in place of the address icon.
                var linkTrigger = new DataTrigger(typeof(OptionTileView))
                {
                    Binding = new Binding("Id"),
                    Value = "-1"
                };
                linkTrigger.Setters.Add(new Setter
                {
                    Property = OptionTileView.IconProperty,
                    Value = "tilink_lease.png"
                });
                tile.Triggers.Add(linkTrigger);

                var clickBehavior = new EventToCommandBehavior();
                clickBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Clicked");
                // The tile's own binding context is the lease, so the command is reached through
                // the page's BindingContext rather than the item.
                clickBehavior.SetBinding(EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.CurrentLeaseCommand", source: this));
                // The "." path passes the whole lease object as the command parameter.
                clickBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
                tile.Behaviors.Add(clickBehavior);

                grid.Children.Add(tile);
                return grid;
            });
        }

        /// <summary>
        /// A key found in neither dictionary gives null, so the cast in the callers yields a
        /// binding with no converter.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}

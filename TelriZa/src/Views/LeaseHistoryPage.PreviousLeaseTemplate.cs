/*
 * Builds the row template for the previous leases list. Each ViewCell holds a grid with the
 * converted lease title on the left, a chevron on the right and a separator along the bottom. The
 * separator's visibility comes from LastItemToVisibilityConverter, which receives both the row's
 * lease and the page's whole PreviousLeases list.
 */
using System;
using TelriZa.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    public partial class LeaseHistoryPage : ContentPage
    {
        DataTemplate CreatePreviousLeaseTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var label = new Label
                {
                    Style = (Style)App.Current.Resources["TableEntryStyle"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = (Thickness)(new ConvertThicknessExtension { Left = 10 }).ProvideValue(null)
                };
                // The same LeaseToHeaderConverter used by the tiles turns the lease into its row
                // title.
                label.SetBinding(Label.TextProperty, new Binding(".") { Converter = (IValueConverter)FindStaticResource("LeaseToHeaderConverter") });
                grid.Children.Add(label);

                var arrow = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "right_chevron.png",
                    WidthRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                    HeightRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                    Margin = (Thickness)(new ConvertThicknessExtension { Right = 10 }).ProvideValue(null)
                };
                grid.Children.Add(arrow);

                var seperator = new BoxView
                {
                    VerticalOptions = LayoutOptions.End
                };
                seperator.SetDynamicResource(VisualElement.StyleProperty, "SeperatorStyle");
                // The second binding uses the page as its source because the row's context is only
                // the lease, and the converter needs the full list.
                seperator.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
                {
                    Converter = (IMultiValueConverter)FindStaticResource("LastItemToVisibilityConverter"),
                    Bindings = {
                        new Binding("."),
                        new Binding { Source = this, Path = "BindingContext.PreviousLeases" }
                       }
                });
                grid.Children.Add(seperator);
                // ListView needs each row wrapped in a cell, unlike the tiles, which are plain
                // views.
                return new ViewCell
                {
                    View = grid
                };
            });
        }
    }
}

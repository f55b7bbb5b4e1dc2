/*
 * Builds a selectable tile: an icon at the top left, a check mark at the top right and a title
 * along the bottom share one grid cell inside a shadowed frame. Every part binds to the view's own
 * properties. The tile never changes IsSelected itself; a tap only raises Clicked, and the handler
 * sets IsSelected. IsSelected binds two-way by default, so the choice flows back to the bound
 * source.
 */
using System;
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A square tile with an icon and a title; a tap raises Clicked. IsSelected marks the chosen tile of a picker,
    /// and IsTextMode shows the title without the icon.
    /// </summary>
    public class OptionTileView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(OptionTileView), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(OptionTileView), null);
        /// <summary>
        /// TwoWay by default, so a binding written without a mode still writes changes made on the
        /// view back to its source.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(OptionTileView), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsTextModeProperty = BindableProperty.Create(nameof(IsTextMode), typeof(bool), typeof(OptionTileView), false);

        public event EventHandler<EventArgs> Clicked;

        public OptionTileView()
        {
            // Twice SV_IMG_SIZE in each direction, so the tile icon is double the size of that
            // standard image size.
            var icon = new Image
            {
                HeightRequest = ViewMeasurements.SV_IMG_SIZE * 2,
                WidthRequest = ViewMeasurements.SV_IMG_SIZE * 2,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));
            // The inverse converter hides the icon when IsTextMode is true and shows it when
            // false, so text mode leaves only the title.
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(IsTextMode), source: this, converter: new TelriZa.Common.InverseBooleanConverter()));

            var checkMark = new Image
            {
                Source = IconFactory.CHECK_MARK,
                HeightRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                WidthRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            // The check mark is visible only while IsSelected is true.
            checkMark.SetBinding(IsVisibleProperty, new Binding(nameof(IsSelected), source: this));

            // The title fills the tile, so its tap gesture takes a tap anywhere on the tile.
            var titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                MaxLines = 3
            };
            titleLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var frame = new Frame
            {
                HasShadow = true,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.PAGE_MARGIN),
                HeightRequest = ViewMeasurements.OPT_TILE_HEIGHT,
                Content = new Grid
                {
                    Children = { icon, checkMark, titleLabel }
                }
            };

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The sender is this view, so a handler shared by several tiles can tell which one was
            // tapped.
            tap.Tapped += (s, e) => Clicked?.Invoke(this, e);
            titleLabel.GestureRecognizers.Add(tap);

            Content = frame;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsTextMode
        {
            get => (bool)GetValue(IsTextModeProperty);
            set => SetValue(IsTextModeProperty, value);
        }
    }
}

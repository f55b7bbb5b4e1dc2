using System;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views
{
    /// <summary>
    /// A tappable row: a square icon, the title and an action icon on the right; a tap raises Clicked.
    /// EnableFailure draws the icon in the failure colour.
    /// </summary>
    public class MenuView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuView), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(MenuView), null);
        public static readonly BindableProperty ActionIconProperty = BindableProperty.Create(nameof(ActionIcon), typeof(ImageSource), typeof(MenuView), null);
        public static readonly BindableProperty EnableFailureProperty = BindableProperty.Create(nameof(EnableFailure), typeof(bool), typeof(MenuView), false, propertyChanged: OnEnableFailureChanged);

        readonly Frame iconFrame;

        public event EventHandler<EventArgs> Clicked;

        public MenuView()
        {
            var icon = new Image
            {
                HeightRequest = ViewMeasurements.SQ_IMG_SIZE,
                WidthRequest = ViewMeasurements.SQ_IMG_SIZE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));

            iconFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = ViewMeasurements.SQ_COR_RADIUS,
                HeightRequest = ViewMeasurements.SQ_CONT_SIZE,
                WidthRequest = ViewMeasurements.SQ_CONT_SIZE,
                VerticalOptions = LayoutOptions.Center,
                Content = icon
            };
            iconFrame.SetDynamicResource(BackgroundColorProperty, "Linen");

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += (s, e) => Clicked?.Invoke(this, e);
            titleLabel.GestureRecognizers.Add(tap);

            var actionIcon = new Image
            {
                HeightRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                WidthRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            actionIcon.SetBinding(Image.SourceProperty, new Binding(nameof(ActionIcon), source: this));

            var card = new Frame
            {
                HasShadow = false,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.COLUMN_SPACING),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = ViewMeasurements.COLUMN_SPACING,
                    Children = { iconFrame, titleLabel, actionIcon }
                }
            };
            card.SetDynamicResource(BackgroundColorProperty, "White");

            Content = card;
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

        public ImageSource ActionIcon
        {
            get => (ImageSource)GetValue(ActionIconProperty);
            set => SetValue(ActionIconProperty, value);
        }

        public bool EnableFailure
        {
            get => (bool)GetValue(EnableFailureProperty);
            set => SetValue(EnableFailureProperty, value);
        }

        static void OnEnableFailureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (MenuView)bindable;
            view.iconFrame.SetDynamicResource(BackgroundColorProperty, (bool)newValue ? "DustyRose" : "Linen");
        }
    }
}

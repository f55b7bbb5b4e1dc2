using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A white card row with a square icon and a title; EnableFailure draws it in the failure colour.
    /// </summary>
    public class SqIconHeaderView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SqIconHeaderView), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(SqIconHeaderView), null);
        public static readonly BindableProperty EnableFailureProperty = BindableProperty.Create(nameof(EnableFailure), typeof(bool), typeof(SqIconHeaderView), false, propertyChanged: OnEnableFailureChanged);

        readonly Frame iconFrame;

        public SqIconHeaderView()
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
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var card = new Frame
            {
                HasShadow = false,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.COLUMN_SPACING),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = ViewMeasurements.COLUMN_SPACING,
                    Children = { iconFrame, titleLabel }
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

        public bool EnableFailure
        {
            get => (bool)GetValue(EnableFailureProperty);
            set => SetValue(EnableFailureProperty, value);
        }

        static void OnEnableFailureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SqIconHeaderView)bindable;
            view.iconFrame.SetDynamicResource(BackgroundColorProperty, (bool)newValue ? "DustyRose" : "Linen");
        }
    }
}

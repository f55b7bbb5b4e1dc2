using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// A square icon and a title, laid out inside a row of the page.
    /// </summary>
    public class SqIconHeaderContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SqIconHeaderContentView), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(SqIconHeaderContentView), null);

        public SqIconHeaderContentView()
        {
            var icon = new Image
            {
                HeightRequest = ViewMeasurements.SQ_IMG_SIZE,
                WidthRequest = ViewMeasurements.SQ_IMG_SIZE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));

            var iconFrame = new Frame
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

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = ViewMeasurements.COLUMN_SPACING,
                Children = { iconFrame, titleLabel }
            };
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
    }
}

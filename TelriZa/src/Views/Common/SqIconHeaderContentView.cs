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
            Content = Row(IconFrame(this), TitleLabel(this));
        }

        /// <summary>
        /// The square icon in its rounded frame, bound to the view's Icon.
        /// </summary>
        internal static Frame IconFrame(BindableObject view)
        {
            var icon = new Image
            {
                HeightRequest = ViewMeasurements.SQ_IMG_SIZE,
                WidthRequest = ViewMeasurements.SQ_IMG_SIZE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, new Binding("Icon", source: view));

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
            return iconFrame;
        }

        /// <summary>
        /// The title label, bound to the view's Title.
        /// </summary>
        internal static Label TitleLabel(BindableObject view)
        {
            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", source: view));
            return titleLabel;
        }

        /// <summary>
        /// The views side by side, as the row lays them out.
        /// </summary>
        internal static StackLayout Row(params View[] views)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = ViewMeasurements.COLUMN_SPACING
            };
            foreach (var view in views)
                row.Children.Add(view);
            return row;
        }

        /// <summary>
        /// The white card with rounded corners that the rows of a page sit in.
        /// </summary>
        internal static Frame Card(View content)
        {
            var card = new Frame
            {
                HasShadow = false,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.COLUMN_SPACING),
                Content = content
            };
            card.SetDynamicResource(BackgroundColorProperty, "White");
            return card;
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

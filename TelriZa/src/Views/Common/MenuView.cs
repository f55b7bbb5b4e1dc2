/*
 * Builds a tappable menu row from the shared helpers in SqIconHeaderContentView: an icon frame, a
 * title label and an action image side by side inside a white card. Only the title label carries
 * the tap gesture. It expands to fill the row's free width, so a tap on the text area raises
 * Clicked with this view as sender. The icon frame is kept in a field so that EnableFailure can
 * recolour it later.
 */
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

        /// <summary>
        /// Kept so OnEnableFailureChanged can swap its background resource; the helper starts it at
        /// Linen.
        /// </summary>
        readonly Frame iconFrame;

        public event EventHandler<EventArgs> Clicked;

        public MenuView()
        {
            iconFrame = SqIconHeaderContentView.IconFrame(this);

            var titleLabel = SqIconHeaderContentView.TitleLabel(this);
            // FillAndExpand gives the label the leftover width, which pushes the action icon to
            // the right edge and widens the tap target.
            titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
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

            Content = SqIconHeaderContentView.Card(SqIconHeaderContentView.Row(iconFrame, titleLabel, actionIcon));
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
            // Runs only when the value changes, so the default false never triggers it and the
            // frame keeps the Linen set by IconFrame. True gives DustyRose, and going back to
            // false restores Linen.
            view.iconFrame.SetDynamicResource(BackgroundColorProperty, (bool)newValue ? "DustyRose" : "Linen");
        }
    }
}

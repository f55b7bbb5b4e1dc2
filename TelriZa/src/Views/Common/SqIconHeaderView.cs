/*
 * Builds a card row from the shared helpers in SqIconHeaderContentView: a square icon frame and a
 * title label side by side inside a white card, both bound to this view's Icon and Title. The icon
 * frame is kept in a field so EnableFailure can recolour it.
 */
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

        /// <summary>
        /// The only part recoloured after construction.
        /// </summary>
        readonly Frame iconFrame;

        public SqIconHeaderView()
        {
            iconFrame = SqIconHeaderContentView.IconFrame(this);
            Content = SqIconHeaderContentView.Card(SqIconHeaderContentView.Row(iconFrame, SqIconHeaderContentView.TitleLabel(this)));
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
            // Called only on a change, so the default false leaves the helper's Linen in place.
            // True switches the icon frame to DustyRose, and false switches it back.
            view.iconFrame.SetDynamicResource(BackgroundColorProperty, (bool)newValue ? "DustyRose" : "Linen");
        }
    }
}

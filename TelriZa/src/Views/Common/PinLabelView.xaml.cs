/*
 * One digit cell of a PIN entry: it shows either the entered character or a cursor box, and its
 * border switches between two application color resources. Assigning Code swaps the cursor back to
 * the label and writes the character; the other methods are driven by the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.Library;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinLabelView : ContentView
    {
        public PinLabelView()
        {
            InitializeComponent();
        }

        public static BindableProperty CodeProperty = BindableProperty.Create(nameof(Code), typeof(char), typeof(PinLabelView), null, propertyChanged: OnCodeChanged);

        private static void OnCodeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue != newValue)
            {
                char val = (char)newValue;
                PinLabelView view = (PinLabelView)bindable;

                // The cursor is hidden first so the label becomes visible: after ShowCursor,
                // setting Code to '7' shows "7" instead of the box.
                view.HideCursor();
                view.LabelCode.Text = val.ToString();
            }
        }

        public char Code
        {
            get { return (char)GetValue(CodeProperty); }
            set { SetValue(CodeProperty, value); }
        }

        public void SetBorder()
        {
            // Both border colors are read by key from the application resources on each call, so
            // those keys must exist there.
            FrameCode.BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["Midnight"];
        }

        public void ResetBorder()
        {
            FrameCode.BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["SmokeBrd"];
        }

        public void ShowCursor()
        {
            // LabelCode and BoxCode are toggled together so that exactly one of them is visible at
            // a time.
            LabelCode.IsVisible = false;
            BoxCode.IsVisible = true;
        }

        public void HideCursor()
        {
            LabelCode.IsVisible = true;
            BoxCode.IsVisible = false;
        }
    }
}

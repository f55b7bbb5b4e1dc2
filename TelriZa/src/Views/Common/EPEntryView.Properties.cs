/*
 * Defines a reusable text-entry control whose settings are bindable properties, so XAML and view
 * models can bind to them, plus a phone-number variant. The constructor loads the layout and binds
 * the inner entry's placeholder to PlaceHolder. Text and ErrorMessage work as a pair: losing focus
 * with empty text sets the Validators message as the error, and any later non-empty text clears
 * it. The clear and info handlers act only through Text and HasInfoButton, so they follow the same
 * rules.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EPEntryView : ContentView
    {
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty ValidatorsProperty = BindableProperty.Create(nameof(Validators), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// Defaults to int.MaxValue unless a caller sets it; PhoneNumberEntryView lowers it to 15.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EPEntryView), int.MaxValue, BindingMode.OneWay);
        public static readonly BindableProperty EntryTypeProperty = BindableProperty.Create(nameof(EntryType), typeof(string), typeof(EPEntryView), "text", BindingMode.OneWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty IconViewProperty = BindableProperty.Create(nameof(IconView), typeof(Image), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(EPEntryView), false, BindingMode.OneWay);
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(EPEntryView), false, BindingMode.OneWay);
        /// <summary>
        /// Text is the only property registered two-way by default, so a plain binding pushes typed
        /// text back to the source, and OnTextChanged runs on every change, including changes made
        /// by code.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EPEntryView), string.Empty, BindingMode.TwoWay, propertyChanged: OnTextChanged);
        public static readonly BindableProperty HasInfoButtonProperty = BindableProperty.Create(nameof(HasInfoButton), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// Starts as true, unlike the other bool properties here, which start as false.
        /// </summary>
        public static readonly BindableProperty TogglePlaceHolderProperty = BindableProperty.Create(nameof(TogglePlaceHolder), typeof(bool), typeof(EPEntryView), true, BindingMode.OneWay);
        public static readonly BindableProperty StateColorProperty = BindableProperty.Create(nameof(StateColor), typeof(Color), typeof(EPEntryView), default(Color), BindingMode.OneWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EPEntryView), default(Color), BindingMode.OneWay);
        /// <summary>
        /// Like MaxLength, this defaults to int.MaxValue until set, as PhoneNumberEntryView does
        /// with 75.
        /// </summary>
        public static readonly BindableProperty MarginleftProperty = BindableProperty.Create(nameof(Marginleft), typeof(int), typeof(EPEntryView), int.MaxValue, BindingMode.OneWay);

        /// <summary>
        /// These fields are named after layout elements and are read without null checks, so they
        /// must be assigned once InitializeComponent has run.
        /// </summary>
        private EPEntryView ViewEPEntry;
        private Label ErrorTitle;
        private Frame EntryFrame;
        /// <summary>
        /// SLDatePicker and SLPhoneCode are protected so that subclasses can show them, as
        /// PhoneNumberEntryView does with SLPhoneCode.
        /// </summary>
        protected StackLayout SLDatePicker;
        protected StackLayout SLPhoneCode;
        private BorderlessEntry EntryXF;
        private Image Cleaner;

        public EPEntryView()
        {
            // This must run first, because the next line uses EntryXF at once.
            InitializeComponent();
            // The focus trigger of the entry clears this placeholder while the field is being typed in.
            EntryXF.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceHolder), source: this));
        }

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        /// <summary>
        /// The message shown when the field is left empty.
        /// </summary>
        public string Validators
        {
            get => (string)GetValue(ValidatorsProperty);
            set => SetValue(ValidatorsProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string EntryType
        {
            get => (string)GetValue(EntryTypeProperty);
            set => SetValue(EntryTypeProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public Image IconView
        {
            get => (Image)GetValue(IconViewProperty);
            set => SetValue(IconViewProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The snack bar key of the help shown by the info icon; the icon is hidden while this is empty.
        /// </summary>
        public string HasInfoButton
        {
            get => (string)GetValue(HasInfoButtonProperty);
            set => SetValue(HasInfoButtonProperty, value);
        }

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public bool TogglePlaceHolder
        {
            get => (bool)GetValue(TogglePlaceHolderProperty);
            set => SetValue(TogglePlaceHolderProperty, value);
        }

        public Color StateColor
        {
            get => (Color)GetValue(StateColorProperty);
            set => SetValue(StateColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public int Marginleft
        {
            get => (int)GetValue(MarginleftProperty);
            set => SetValue(MarginleftProperty, value);
        }

        /// <summary>
        /// Typing into a field that shows a message takes the message away (a two-way binding hands
        /// that back to the view model, as the sign-in page's e-mail error needs).
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static, so it reaches the instance through the bindable argument.
            // The cast holds because the property is registered only on this type.
            var view = (EPEntryView)bindable;
            // Only a non-empty new value clears the error. For example, with ErrorMessage
            // "Required", typing "a" sets it to null, but clearing the text back to "" leaves any
            // message in place.
            if (!string.IsNullOrEmpty((string)newValue) && !string.IsNullOrEmpty(view.ErrorMessage))
            {
                view.ErrorMessage = null;
            }
        }

        private async void OnInfoClicked(object sender, System.EventArgs e)
        {
            // Passes HasInfoButton as the key to the shared Mediator instance and awaits the snack
            // bar it shows.
            await Mediator.Instance.ShowSnackBarPage(HasInfoButton);
        }

        private void OnClearClicked(object sender, System.EventArgs e)
        {
            // Goes through the Text property, so the empty string also reaches any two-way bound
            // source. OnTextChanged then sees an empty value and keeps any error.
            Text = string.Empty;
        }

        /// <summary>
        /// A required field (one with Validators) that is left empty shows the Validators message.
        /// </summary>
        private void EntryXF_Unfocused(object sender, FocusEventArgs e)
        {
            // Both checks treat null and "" alike. With Validators "Enter your e-mail" and Text
            // null, the field gets that message as its error. With Validators empty, no error is
            // set, whatever the text.
            if (!string.IsNullOrEmpty(Validators) && string.IsNullOrEmpty(Text))
            {
                ErrorMessage = Validators;
            }
        }
    }

    /// <summary>
    /// The base constructor runs first, so SLPhoneCode already exists when it is shown here. These
    /// values are set as local values, so attributes given on an instance in XAML, which are
    /// applied after construction, replace them.
    /// </summary>
    public class PhoneNumberEntryView : EPEntryView
    {
        public PhoneNumberEntryView()
        {
            SLPhoneCode.IsVisible = true;
            MaxLength = 15;
            Marginleft = 75;
            Keyboard = Keyboard.Numeric;
        }
    }
}

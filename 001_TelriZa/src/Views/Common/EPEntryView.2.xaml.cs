using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EPEntryView : ContentView
    {
        /// <summary>
        /// The other properties are one-way: the screen sets them and the control never writes them
        /// back.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty ValidatorsProperty = BindableProperty.Create(nameof(Validators), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// int.MaxValue leaves length effectively unlimited until a screen sets a cap.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(OptionTileView), int.MaxValue, BindingMode.OneWay);
        public static readonly BindableProperty EntryTypeProperty = BindableProperty.Create(nameof(EntryType), typeof(string), typeof(PlanTileView), "text", BindingMode.OneWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(PlanTileView), null, BindingMode.OneWay);
        public static readonly BindableProperty IconViewProperty = BindableProperty.Create(nameof(IconView), typeof(Image), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(EPEntryView), false, BindingMode.OneWay);
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(EPEntryView), false, BindingMode.OneWay);
        /// <summary>
        /// Two-way, so typing updates the bound source. OnTextChanged runs on every change,
        /// whichever side made it. Starts as an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EPEntryView), string.Empty, BindingMode.TwoWay, propertyChanged: OnTextChanged);
        public static readonly BindableProperty HasInfoButtonProperty = BindableProperty.Create(nameof(HasInfoButton), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(EPEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty TogglePlaceHolderProperty = BindableProperty.Create(nameof(TogglePlaceHolder), typeof(bool), typeof(EPEntryView), true, BindingMode.OneWay);
        public static readonly BindableProperty StateColorProperty = BindableProperty.Create(nameof(StateColor), typeof(Color), typeof(EPEntryView), default(Color), BindingMode.OneWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EPEntryView), default(Color), BindingMode.OneWay);
        public static readonly BindableProperty MarginleftProperty = BindableProperty.Create(nameof(Marginleft), typeof(int), typeof(EPEntryView), int.MaxValue, BindingMode.OneWay);
    }

    public class PhoneNumberEntryView : EPEntryView
    {
        /// <summary>
        /// Markup attributes on a PhoneNumberEntryView are applied after this constructor, so a
        /// screen can still override these values.
        /// </summary>
        public PhoneNumberEntryView()
        {
            PhoneCodeView.IsVisible = true;
            // Caps input at the fifteen digits a phone number may take.
            MaxLength = 15;
            Marginleft = 75;
            // Numeric keypad, since the field takes digits only.
            Keyboard = Keyboard.Numeric;
        }
    }
}

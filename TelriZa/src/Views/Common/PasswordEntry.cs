/*
 * A masked text entry that adds a string property, PlainText, which can be bound two ways and
 * defaults to empty.
 */
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
   public class PasswordEntry : BorderlessEntry
    {

        public PasswordEntry(): base() 
        {
           // This is set in the constructor, so every instance masks its characters from creation.
           this.IsPassword = true;
        }
        /// <summary>
        /// TwoWay is the default mode, so bindings that give no mode also write changes back to
        /// their source.
        /// </summary>
        public static readonly BindableProperty PlainTextProperty = BindableProperty.Create(
           propertyName: nameof(PlainText), returnType: typeof(string), declaringType: typeof(PasswordEntry), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnPlainTextChanged);

        public string PlainText
        {
           set => SetValue(PlainTextProperty, value);
            get => (string)GetValue(PlainTextProperty);
        }

        private static void OnPlainTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            PasswordEntry passwordEntry = (PasswordEntry)bindable;
            // When the new value is null, PlainText is left as it is.
            if (newValue != null)
            {
                passwordEntry.PlainText = newValue.ToString();
            }

        }
    }
}

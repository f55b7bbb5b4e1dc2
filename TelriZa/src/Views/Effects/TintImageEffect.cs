/*
 * The change callback of the TintColor attached property adds one instance of this effect to a
 * view when a colour other than Color.Default is set and none is present, and removes it when the
 * colour goes back to Color.Default.
 */
using System.Linq;
using TelriZa.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Effects
{
    /// <summary>
    /// Tints an image with TintColor. Setting TintColor adds the routing effect "Circa.TintImageEffect", which a
    /// platform project resolves to the tinting effect of its own.
    /// </summary>
    public class TintImageEffect : RoutingEffect
    {
        /// <summary>
        /// Color.Default is the unset value, so a view with no tint carries no effect.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(TintImageEffect), Color.Default, propertyChanged: OnTintColorChanged);

        /// <summary>
        /// The id must equal the one the platform tint effect is exported under, or nothing is
        /// applied.
        /// </summary>
        public TintImageEffect() : base(Constants.EFFECTS_GROUP_NAME + "." + nameof(TintImageEffect))
        {
        }

        public static Color GetTintColor(BindableObject view)
        {
            return (Color)view.GetValue(TintColorProperty);
        }

        public static void SetTintColor(BindableObject view, Color value)
        {
            view.SetValue(TintColorProperty, value);
        }

        static void OnTintColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
            {
                return;
            }

            // Looking for an existing instance keeps a switch from one colour to another from
            // adding a second effect.
            var effect = view.Effects.FirstOrDefault(e => e is TintImageEffect);
            if ((Color)newValue != Color.Default && effect == null)
            {
                view.Effects.Add(new TintImageEffect());
            }
            else if ((Color)newValue == Color.Default && effect != null)
            {
                view.Effects.Remove(effect);
            }
        }
    }
}

/*
 * The change callback of the CornerRadius attached property adds one instance of this effect to a
 * view when the radius rises above zero and none is present, and removes it when the radius drops
 * to zero or below.
 */
using System.Linq;
using TelriZa.Common;
using Xamarin.Forms;

namespace TelriZa.Views.Effects
{
    /// <summary>
    /// Rounds a view's corners. Setting CornerRadius adds the routing effect "Circa.RoundCornersEffect", which a
    /// platform project resolves to the clipping effect of its own.
    /// </summary>
    public class RoundCornersEffect : RoutingEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(float), typeof(RoundCornersEffect), 0f, propertyChanged: OnCornerRadiusChanged);

        /// <summary>
        /// The id is the group name plus the class name, and it must equal the id the platform
        /// effect is exported under, or nothing is applied.
        /// </summary>
        public RoundCornersEffect() : base(Constants.EFFECTS_GROUP_NAME + "." + nameof(RoundCornersEffect))
        {
        }

        public static float GetCornerRadius(BindableObject view)
        {
            return (float)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, float value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a View has an Effects collection, so on any other bindable object the radius is
            // stored but has no effect.
            if (!(bindable is View view))
            {
                return;
            }

            // Looking for an existing instance keeps a change such as 4 then 8 from stacking a
            // second effect.
            var effect = view.Effects.FirstOrDefault(e => e is RoundCornersEffect);
            if ((float)newValue > 0 && effect == null)
            {
                view.Effects.Add(new RoundCornersEffect());
            }
            else if ((float)newValue <= 0 && effect != null)
            {
                view.Effects.Remove(effect);
            }
        }
    }
}

/*
 * XAML markup extension that turns a design-time height into a device height by multiplying it by
 * the width scale factor held on Startup.Instance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [ContentProperty(nameof(Height))]
    public class ConvertHeightExtension : IMarkupExtension
    {
        public ConvertHeightExtension()
        {
        }

        //Height to convert
        public double Height { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Height is scaled by the width factor, not a height factor; for example, 40 with a
            // factor of 1.5 gives 60.
            return (Height * Startup.Instance.DeviceWidthScaleFactor);
        }
    }
}

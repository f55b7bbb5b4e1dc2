/*
 * XAML markup extension that multiplies a design-time width by the width scale factor on
 * Startup.Instance, the same scaling ConvertHeightExtension applies to heights.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [ContentProperty(nameof(Width))]
    public class ConvertWidthExtension : IMarkupExtension
    {
        public ConvertWidthExtension()
        {
        }

        //Width to convert
        public double Width { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // An unset Width stays 0 and yields 0; Width 100 at factor 0.8 yields 80.
            return (Width * Startup.Instance.DeviceWidthScaleFactor);
        }
    }
}

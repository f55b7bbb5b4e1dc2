/*
 * XAML markup extension that builds a Thickness for margins or padding, with each of its four
 * sides multiplied by the width scale factor from Startup.Instance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    public class ConvertThicknessExtension : IMarkupExtension
    {
        public ConvertThicknessExtension()
        {
        }

        //Thickness to convert
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var left = Left * Startup.Instance.DeviceWidthScaleFactor;
            var right = Right * Startup.Instance.DeviceWidthScaleFactor;
            var top = Top * Startup.Instance.DeviceWidthScaleFactor;
            var bottom = Bottom * Startup.Instance.DeviceWidthScaleFactor;
            // The Thickness constructor takes left, top, right, bottom; a side left unset stays 0,
            // so Left 10 and Top 4 at factor 2 give (20, 8, 0, 0).
            return new Thickness(left,top,right,bottom);
        }
    }
}

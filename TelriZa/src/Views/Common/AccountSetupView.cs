/*
 * Builds the home page's two onboarding rows, each a rounded frame holding a fixed icon, a title
 * and a bound state icon. Both rows take their data from the BindingContext the view inherits: the
 * title's tap runs the command at commandPath, and the right-hand image shows the source at
 * stateIconPath.
 */
using TelriZa.Resources;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// The home page's onboarding steps: link a lease, then set up payment. It binds the page's HomePageViewModel:
    /// each step runs its command when tapped and shows its state icon on the right.
    /// </summary>
    public class AccountSetupView : ContentView
    {
        public AccountSetupView()
        {
            Content = new StackLayout
            {
                Padding = new Thickness(ViewMeasurements.PAGE_MARGIN),
                Spacing = ViewMeasurements.HEIGHT_SPACING,
                Children =
                {
                    CreateStep(IconFactory.LINK_LEASE, StringResources.LINK_LEASE, "LinkLeaseIcon", "LinkLeaseCommand"),
                    CreateStep(IconFactory.SETUP_PAYMENT, "Set Up Payment", "SetupPaymentIcon", "SetupPaymentCommand")
                }
            };
        }

        /// <summary>
        /// The paths are resolved against the inherited BindingContext, so this view needs no
        /// reference to its view model.
        /// </summary>
        static View CreateStep(string icon, string title, string stateIconPath, string commandPath)
        {
            var titleLabel = new Label
            {
                Text = title,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // A dynamic resource is looked up by key in the app's resources and follows later
            // changes to that resource.
            titleLabel.SetDynamicResource(StyleProperty, "TableEntryStyle");
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Only the title label carries the tap, so tapping the icons does nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            titleLabel.GestureRecognizers.Add(tap);

            var stateIcon = new Image
            {
                HeightRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                WidthRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                VerticalOptions = LayoutOptions.Center
            };
            // The state image has no source of its own; it shows whatever the bound property
            // returns.
            stateIcon.SetBinding(Image.SourceProperty, stateIconPath);

            var step = new Frame
            {
                HasShadow = false,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.COLUMN_SPACING),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = ViewMeasurements.COLUMN_SPACING,
                    Children =
                    {
                        new Image
                        {
                            Source = icon,
                            HeightRequest = ViewMeasurements.SQ_CONT_SIZE,
                            WidthRequest = ViewMeasurements.SQ_CONT_SIZE,
                            VerticalOptions = LayoutOptions.Center
                        },
                        titleLabel,
                        stateIcon
                    }
                }
            };
            // The frame's colour comes from the "White" resource key, so it follows that resource.
            step.SetDynamicResource(BackgroundColorProperty, "White");
            return step;
        }
    }
}

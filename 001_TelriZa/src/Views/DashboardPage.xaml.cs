using System;
using TelriZa.Models;
using TelriZa.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    public partial class DashboardPage : ContentPage
    {
        private object LoadDataTemplate()
        {
            var itemSpacing = Common.ViewMeasurements.RELATIVE_HEIGHT_SPACING;

            var daysToActSpan = new Span();
            daysToActSpan.SetBinding(Span.TextProperty, "DaysToActForFailedpayment");

            var failedPaymentMenu = new MenuView
            {
                Icon = "sqfailed.png",
                ActionIcon = "right_chevron.png",
                EnableFailure = true
            };
            failedPaymentMenu.SetBinding(MenuView.TitleProperty, new Binding(".",
                converter: (IValueConverter)Application.Current.Resources["FailedPaymentToHeaderConverter"]));

            var clickedBehavior = new Common.EventToCommandBehavior
            {
                EventName = "Clicked"
            };
            clickedBehavior.SetBinding(Common.EventToCommandBehavior.CommandProperty,
                new Binding("BindingContext.FailedPaymentCommand", source: PageDashboard));
            clickedBehavior.SetBinding(Common.EventToCommandBehavior.CommandParameterProperty, new Binding("."));
            failedPaymentMenu.Behaviors.Add(clickedBehavior);

            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = itemSpacing,
                Children =
                {
                    new Label {Style = (Style) Application.Current.Resources["TableHeadingStyle"], FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {Text = StringResources.FAILED_PAYMENTS},
                                new Span {Text = " - "},
                                daysToActSpan,
                                new Span {Text = " "},
                                new Span {Text = StringResources.DAYS_TO_ACT}
                            }
                        }
                    },
                    failedPaymentMenu
                }
            };
        }
    }
}

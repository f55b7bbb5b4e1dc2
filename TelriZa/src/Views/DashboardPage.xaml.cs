/*
 * Shows the dashboard for a view model that Unity supplies, and builds in code the template for
 * its failed-payments section. Each item bound to FailedPaymentsLayout becomes a heading with its
 * days left to act, plus a menu row whose click runs the view model's FailedPaymentCommand with
 * that item. On each appearance the page hides the navigation bar and sets a dark status bar.
 */
using System;
using TelriZa.Models;
using TelriZa.Resources;
using Newtonsoft.Json;
using TelriZa.Services;
using TelriZa.ViewModels;
using TelriZa.Views.Common;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TelriZa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Tells Unity to build the page through this constructor, resolving the view model
        /// argument.
        /// </summary>
        [InjectionConstructor]
        public DashboardPage(DashboardPageViewModel viewModel)
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // This has to come after InitializeComponent, because FailedPaymentsLayout exists only
            // once the XAML is loaded, and the DataTemplate calls CreateFailedPaymentItem once for
            // each bound item.
            BindableLayout.SetItemTemplate(FailedPaymentsLayout, new DataTemplate(CreateFailedPaymentItem));

            viewModel.Navigation = Navigation;
            BindingContext = viewModel;
            // The plan, late-payment and payment-method flows refresh the dashboard through the Mediator.
            Mediator.Instance.DashboardPage = this;
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Color darkColor = (Color)Application.Current.Resources["Midnight"];
            // The colour is set again on every appearance, so coming back to this page restores
            // the dark Midnight status bar.
            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(darkColor);
            base.OnAppearing();
        }

        private object CreateFailedPaymentItem()
        {
            var daysToActSpan = new Span();
            daysToActSpan.SetBinding(Span.TextProperty, "DaysToActForFailedpayment");

            var failedPaymentMenu = new MenuView
            {
                Icon = "sqfailed.png",
                ActionIcon = "right_chevron.png",
                EnableFailure = true
            };
            // Binding "." hands the whole item to the converter, and the app resources must hold
            // the "FailedPaymentToHeaderConverter" key or the lookup throws.
            failedPaymentMenu.SetBinding(MenuView.TitleProperty, new Binding(".",
                converter: (IValueConverter)Application.Current.Resources["FailedPaymentToHeaderConverter"]));

            var clickedBehavior = new Common.EventToCommandBehavior
            {
                EventName = "Clicked"
            };
            // The command is reached through PageDashboard's binding context because the row's own
            // binding context is the failed payment, not the view model.
            clickedBehavior.SetBinding(Common.EventToCommandBehavior.CommandProperty,
                new Binding("BindingContext.FailedPaymentCommand", source: PageDashboard));
            clickedBehavior.SetBinding(Common.EventToCommandBehavior.CommandParameterProperty, new Binding("."));
            failedPaymentMenu.Behaviors.Add(clickedBehavior);

            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = Common.ViewMeasurements.RELATIVE_HEIGHT_SPACING,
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

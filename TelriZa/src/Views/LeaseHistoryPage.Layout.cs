/*
 * Builds the lease history page in code. It registers converters and tile templates as page
 * resources, then stacks incomplete, current and previous lease sections under a navigation bar,
 * with an empty-history label and a busy overlay.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.ViewModels;
using TelriZa.Resources;
using NLog;
using XF = Xamarin.Forms;
using TelriZa.Views.Common;
using TelriZa.Views.Converters;
using TelriZa.Views.Effects;

namespace TelriZa.Views
{
    public partial class LeaseHistoryPage : ContentPage
    {
        private LeaseHistoryPage PageLeaseHistory;
        private Frame ListViewContainer;

        private void InitializeComponent()
        {
            var tileItemsToHeightConverter = new TileItemsToHeightConverter();
            var leasesToVisibilityConverter = new LeasesToVisibilityConverter();
            var inverseBooleanConverter = (IValueConverter)Application.Current.Resources["InverseBooleanConverter"];
            var tableHeadingStyle = (Style)Application.Current.Resources["TableHeadingStyle"];

            SetDynamicResource(BackgroundColorProperty, "Rhino");
            Resources.Add("TileItemsToHeightConverter", tileItemsToHeightConverter);
            Resources.Add("LeaseToHeaderConverter", new LeaseToHeaderConverter());
            Resources.Add("LastItemToVisibilityConverter", new LastItemToVisibilityConverter());
            Resources.Add("LeaseToOptionTileModeConverter", new LeaseToOptionTileModeConverter());
            Resources.Add("LeasesToVisibilityConverter", leasesToVisibilityConverter);

            var incompleteLeaseDataTemplate = CreateIncompleteLeaseTemplate();
            Resources.Add("IncompleteLeaseDataTemplate", incompleteLeaseDataTemplate);

            var currentLeaseDataTemplate = CreateCurrentLeaseTemplate();
            Resources.Add("CurrentLeaseDataTemplate", currentLeaseDataTemplate);

            var rootGrid = new Grid();
            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Navigation bar
            var navigationView = new NavigationView();
            Grid.SetRow(navigationView, 0);
            navigationView.SetValue(NavigationView.TitleProperty, StringResources.LEASE_DETAILS);
            navigationView.SetBinding(NavigationView.HasBackButtonProperty, new Binding("EnablePaymentHistory", converter: inverseBooleanConverter));
            var historyTitleTrigger = new DataTrigger(typeof(NavigationView))
            {
                Binding = new Binding("EnablePaymentHistory"),
                Value = "True"
            };
            historyTitleTrigger.Setters.Add(new Setter { Property = NavigationView.TitleProperty, Value = StringResources.HISTORY });
            navigationView.Triggers.Add(historyTitleTrigger);
            var backBehavior = new EventToCommandBehavior();
            backBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "BackClicked");
            backBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BackCommand"));
            navigationView.Behaviors.Add(backBehavior);
            mainGrid.Children.Add(navigationView);

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);

            var scrollView = new ScrollView
            {
                Padding = ConvertThickness(left: 16, right: 16)
            };
            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = ViewMeasurements.HEIGHT_SPACING
            };

            // Incomplete leases
            var incompleteSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING
            };
            incompleteSection.SetBinding(IsVisibleProperty, new Binding("IncompleteLeases", converter: leasesToVisibilityConverter));
            var incompleteHeading = new Label
            {
                Text = StringResources.INCOMPLETE_LEASES,
                Style = tableHeadingStyle
            };
            incompleteHeading.SetDynamicResource(Label.TextColorProperty, "DustyRose");
            incompleteSection.Children.Add(incompleteHeading);
            var incompleteTiles = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start,
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start,
                Margin = ConvertThickness(left: -8, top: -8, right: -8)
            };
            incompleteTiles.SetBinding(HeightRequestProperty, new Binding("IncompleteLeases", converter: tileItemsToHeightConverter));
            BindableLayout.SetItemTemplate(incompleteTiles, incompleteLeaseDataTemplate);
            incompleteTiles.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("IncompleteLeases"));
            incompleteSection.Children.Add(incompleteTiles);
            contentStack.Children.Add(incompleteSection);

            // Current leases
            var currentSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING
            };
            currentSection.SetBinding(IsVisibleProperty, new Binding("CurrentLeases", converter: leasesToVisibilityConverter));
            currentSection.Children.Add(new Label
            {
                Text = StringResources.CURRENT_LEASES,
                Style = tableHeadingStyle
            });
            var currentTiles = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start,
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start,
                Margin = ConvertThickness(left: -8, top: -8, right: -8)
            };
            currentTiles.SetBinding(HeightRequestProperty, new Binding("CurrentLeases", converter: tileItemsToHeightConverter));
            BindableLayout.SetItemTemplate(currentTiles, currentLeaseDataTemplate);
            currentTiles.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("CurrentLeases"));
            currentSection.Children.Add(currentTiles);
            contentStack.Children.Add(currentSection);

            // Previous leases
            var previousSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING
            };
            previousSection.SetBinding(IsVisibleProperty, new Binding("PreviousLeases", converter: leasesToVisibilityConverter));
            previousSection.Children.Add(new Label
            {
                Text = StringResources.PREVIOUS_LEASES,
                Style = tableHeadingStyle
            });
            var listViewContainer = new Frame
            {
                HasShadow = true,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(0),
                Margin = ConvertThickness(bottom: 20)
            };
            listViewContainer.SetDynamicResource(BackgroundColorProperty, "White");
            var previousLeasesList = new ListView
            {
                RowHeight = ViewMeasurements.LIST_INFO_ROW_HEIGHT,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = false,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            previousLeasesList.SetBinding(ListView.ItemsSourceProperty, new Binding("PreviousLeases"));
            previousLeasesList.SetValue(RoundCornersEffect.CornerRadiusProperty, ViewMeasurements.CORNER_RADIUS);
            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("PreviousLeaseCommand"));
            previousLeasesList.Behaviors.Add(itemTappedBehavior);
            previousLeasesList.ItemTemplate = CreatePreviousLeaseTemplate();
            listViewContainer.Content = previousLeasesList;
            previousSection.Children.Add(listViewContainer);
            contentStack.Children.Add(previousSection);

            scrollView.Content = contentStack;
            contentGrid.Children.Add(scrollView);

            // Shown when there is no payment history
            var noPaymentsLabel = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = ConvertThickness(top: 40),
                Text = "You do not have any past payments."
            };
            noPaymentsLabel.SetDynamicResource(VisualElement.StyleProperty, "ExplanationStyle");
            noPaymentsLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            var noPaymentsTrigger = new MultiTrigger(typeof(Label));
            noPaymentsTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("HasLeases"), Value = "False" });
            noPaymentsTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("EnablePaymentHistory"), Value = "True" });
            noPaymentsTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = true });
            noPaymentsLabel.Triggers.Add(noPaymentsTrigger);
            contentGrid.Children.Add(noPaymentsLabel);

            mainGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new BusyIndicatorView();
            busyIndicator.SetBinding(BusyIndicatorView.IsBusyProperty, new Binding("IsBusy"));
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;

            if (StyleId == null)
            {
                StyleId = "PageLeaseHistory";
            }
            if (listViewContainer.StyleId == null)
            {
                listViewContainer.StyleId = "ListViewContainer";
            }
            PageLeaseHistory = this;
            ListViewContainer = listViewContainer;
        }

        /// <summary>
        /// The zero defaults let callers name only the sides they set.
        /// </summary>
        private static Thickness ConvertThickness(double left = 0, double top = 0, double right = 0, double bottom = 0)
        {
            var extension = new ConvertThicknessExtension
            {
                Left = left,
                Top = top,
                Right = right,
                Bottom = bottom
            };
            return (Thickness)extension.ProvideValue(null);
        }
    }
}

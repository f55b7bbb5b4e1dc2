/*
 * Builds the visual tree for one notification row: a details panel, hidden at first, with a row
 * laid over it that holds a selection marker and a swipeable card. Bindings with no source read
 * the notification item (Details, IsSelected, NotificationStatus, Title, Timeline). Bindings for
 * commands and delete mode start at the element registered as "PageNotifications", which
 * FindReference looks up in the parentValues scopes, and go through its BindingContext to the
 * page's view model. Every tap and swipe command gets the row's details frame as its parameter.
 * Triggers link the pieces: delete mode hides the panel and disables swiping, and an open panel
 * also disables swiping.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TelriZa.Resources;
using TelriZa.Views.Common;
using TelriZa.Views.Effects;

namespace TelriZa.Views
{
    public partial class NotificationsPage : ContentPage
    {
        private sealed partial class NotificationDataTemplateLoader
        {
            /// <summary>
            /// The objects searched for named elements and resources, in array order, where the
            /// first match wins; when null, FindReference gives null and FindResource looks only at
            /// the application's resources, so it should be filled before LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues;
            internal NotificationsPage root;

            /// <summary>
            /// Each call builds a new tree with its own NameScope, so every row registers its own
            /// "FrameDetails" without clashing with other rows; the page element is looked up first
            /// because the bindings below use it as their source.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The page-level bindings below use this object as their source, so their paths
                // begin with BindingContext to reach the page's view model rather than the
                // notification item.
                object pageNotifications = FindReference("PageNotifications");

                var root = new Grid();
                var nameScope = new NameScope();
                // The name scope is attached to this row's root Grid, so the name registered next
                // is visible only inside this row.
                NameScope.SetNameScope(root, nameScope);

                // Panel with the text of the opened notification
                var frameDetails = new Frame();
                ((INameScope)nameScope).RegisterName("FrameDetails", frameDetails);
                // A freshly created Frame has no StyleId, so it takes the name it was registered
                // under.
                if (frameDetails.StyleId == null)
                {
                    frameDetails.StyleId = "FrameDetails";
                }
                frameDetails.HasShadow = true;
                frameDetails.CornerRadius = ViewMeasurements.CORNER_RADIUS;
                // Root defines no rows, so this frame and rowLayout share one Grid cell; the
                // 35-unit top margin plus the 35-unit top padding push the details text down from
                // the top of the cell that the card row also covers.
                frameDetails.Padding = (Thickness)Measure(new ConvertThicknessExtension { Left = 10d, Top = 35d, Right = 10d, Bottom = 10d });
                frameDetails.Margin = (Thickness)Measure(new ConvertThicknessExtension { Top = 35d });
                frameDetails.SetDynamicResource(VisualElement.BackgroundColorProperty, "Jade");
                // Hidden at first; the commands below receive this frame as their parameter, and a
                // SwipeView trigger watches its IsVisible.
                frameDetails.IsVisible = false;
                frameDetails.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 323d });
                frameDetails.HorizontalOptions = LayoutOptions.Center;

                // In delete mode the panel is forced hidden; when the view model leaves delete
                // mode the trigger setter is undone and IsVisible goes back to the value it had
                // without the trigger.
                var hideDetailsTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("BindingContext.DeleteClicked", source: pageNotifications),
                    Value = "True"
                };
                hideDetailsTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                frameDetails.Triggers.Add(hideDetailsTrigger);

                var detailsLabel = new Label();
                // No source is given, so Details is read from the notification item the row is
                // bound to.
                detailsLabel.SetBinding(Label.TextProperty, new Binding("Details"));
                detailsLabel.SetDynamicResource(VisualElement.StyleProperty, "TableExplanationStyle");
                detailsLabel.SetDynamicResource(Label.TextColorProperty, "White");
                detailsLabel.HorizontalTextAlignment = TextAlignment.Center;
                detailsLabel.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 323d });
                frameDetails.Content = detailsLabel;
                // Added before rowLayout, so in the shared cell the card row is drawn on top of
                // this panel.
                root.Children.Add(frameDetails);

                var rowLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };

                // Lays the selection marker and the card side by side with no gap, at the fixed
                // row height, pinned to the top of the cell.
                var rowStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    HeightRequest = ViewMeasurements.NOTIF_ROW_HEIGHT,
                    VerticalOptions = LayoutOptions.Start
                };

                // Selection marker shown while deleting
                var selectionGrid = new Grid();
                // The 16-unit padding on each side sets the marker column's width; the whole
                // column shows only while the view model's DeleteClicked is true.
                selectionGrid.Padding = (Thickness)Measure(new ConvertThicknessExtension { Left = 16d, Right = 16d });
                selectionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.DeleteClicked", source: pageNotifications));

                var selectTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command receives the row's details frame, not the notification; the item can
                // be reached through the frame's BindingContext, which it inherits from the row.
                selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectItemCommand", source: pageNotifications));
                selectTap.CommandParameter = frameDetails;
                selectionGrid.GestureRecognizers.Add(selectTap);

                var selectionImage = new Image
                {
                    Source = "notif_open.png",
                    VerticalOptions = LayoutOptions.Center
                };
                // A true IsSelected shows the selected icon and a false one brings back the open
                // icon; the Source set in the initializer covers the time before the binding
                // matches either trigger.
                var selectedTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("IsSelected"), Value = "True" };
                selectedTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = "notif_selected.png" });
                selectionImage.Triggers.Add(selectedTrigger);
                var unselectedTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("IsSelected"), Value = "False" };
                unselectedTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = "notif_open.png" });
                selectionImage.Triggers.Add(unselectedTrigger);
                selectionGrid.Children.Add(selectionImage);
                rowStack.Children.Add(selectionGrid);

                // Notification card
                var cardFrame = new Frame
                {
                    HasShadow = true,
                    CornerRadius = ViewMeasurements.CORNER_RADIUS,
                    Padding = new Thickness(0d)
                };
                cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
                cardFrame.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 343d });
                cardFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;

                var cardTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Tapping the card runs ClickedCommand with the details frame, the same command
                // and parameter as the Details swipe item below, so both gestures act alike.
                cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ClickedCommand", source: pageNotifications));
                cardTap.CommandParameter = frameDetails;
                cardFrame.GestureRecognizers.Add(cardTap);

                var swipeView = new SwipeView();
                // The swipe view is given, through the effect's attached property, the same corner
                // radius as the card around it.
                swipeView.SetValue(RoundCornersEffect.CornerRadiusProperty, ViewMeasurements.CORNER_RADIUS);

                // Swiping is turned off in delete mode, so during multi-selection the only action
                // on a row is the marker tap.
                var deleteModeTrigger = new DataTrigger(typeof(SwipeView))
                {
                    Binding = new Binding("BindingContext.DeleteClicked", source: pageNotifications),
                    Value = "True"
                };
                deleteModeTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
                swipeView.Triggers.Add(deleteModeTrigger);

                // Bound to the details frame of this row itself; while the panel is shown swiping
                // is off, and hiding the panel (also by the delete-mode trigger) turns it back on
                // unless delete mode still holds.
                var detailsOpenTrigger = new DataTrigger(typeof(SwipeView))
                {
                    Binding = new Binding("IsVisible", source: frameDetails),
                    Value = "True"
                };
                detailsOpenTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
                swipeView.Triggers.Add(detailsOpenTrigger);

                // In Reveal mode the items are uncovered as the content slides and stay open for a
                // tap, instead of running as soon as the swipe ends.
                var swipeItems = new SwipeItems { Mode = SwipeMode.Reveal };

                var deleteItem = new SwipeItemView();
                // Delete runs the view model's RemoveItemCommand, again with the details frame as
                // parameter, so the command finds the item through the frame's BindingContext.
                deleteItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.RemoveItemCommand", source: pageNotifications));
                deleteItem.CommandParameter = frameDetails;
                var deleteLayout = new StackLayout();
                deleteLayout.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 70d });
                deleteLayout.Padding = (Thickness)Measure(new ConvertThicknessExtension { Top = 10d, Bottom = 10d });
                // The spacing separates the icon from its label; both go through the
                // height-converting extension like the other sizes here.
                deleteLayout.Spacing = (double)Measure(new ConvertHeightExtension { Height = 5d });
                deleteLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "DustyRose");
                deleteLayout.Children.Add(new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = ViewMeasurements.SV_IMG_SIZE,
                    HeightRequest = ViewMeasurements.SV_IMG_SIZE,
                    Source = "notif_delete.png"
                });
                var deleteLabel = new Label { Text = StringResources.DELETE };
                deleteLabel.SetDynamicResource(VisualElement.StyleProperty, "SwipeVewTextStyle");
                deleteLabel.HorizontalOptions = LayoutOptions.Center;
                deleteLayout.Children.Add(deleteLabel);
                deleteItem.Content = deleteLayout;
                swipeItems.Add(deleteItem);

                var detailsItem = new SwipeItemView();
                // The Details item runs ClickedCommand with the same parameter as tapping the
                // card.
                detailsItem.SetBinding(SwipeItemView.CommandProperty, new Binding("BindingContext.ClickedCommand", source: pageNotifications));
                detailsItem.CommandParameter = frameDetails;
                var detailsLayout = new StackLayout();
                detailsLayout.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 70d });
                detailsLayout.Padding = (Thickness)Measure(new ConvertThicknessExtension { Top = 10d, Bottom = 10d });
                detailsLayout.Spacing = (double)Measure(new ConvertHeightExtension { Height = 5d });
                detailsLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Jade");
                detailsLayout.Children.Add(new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = ViewMeasurements.SV_IMG_SIZE,
                    HeightRequest = ViewMeasurements.SV_IMG_SIZE,
                    Source = "notif_details.png"
                });
                var detailsItemLabel = new Label { Text = StringResources.DETAILS };
                detailsItemLabel.SetDynamicResource(VisualElement.StyleProperty, "SwipeVewTextStyle");
                detailsItemLabel.HorizontalOptions = LayoutOptions.Center;
                detailsLayout.Children.Add(detailsItemLabel);
                detailsItem.Content = detailsLayout;
                swipeItems.Add(detailsItem);

                // As RightItems, Delete and Details are revealed when the card is swiped from
                // right to left, in the order they were added.
                swipeView.RightItems = swipeItems;

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING
                };
                contentLayout.Padding = (Thickness)Measure(new ConvertThicknessExtension { Left = 10d, Top = 10d, Right = 10d, Bottom = 10d });
                contentLayout.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 323d });

                // Status icon
                var statusContainer = new ContentView();
                // The icon sits in a square of SQ_NOTIF_CONT_SIZE with its own rounded-corner
                // radius, separate from the card's.
                statusContainer.SetValue(RoundCornersEffect.CornerRadiusProperty, ViewMeasurements.SQ_COR_RADIUS);
                statusContainer.WidthRequest = ViewMeasurements.SQ_NOTIF_CONT_SIZE;
                statusContainer.HeightRequest = ViewMeasurements.SQ_NOTIF_CONT_SIZE;
                statusContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "Seafoam");
                statusContainer.Padding = new Thickness(0d);
                statusContainer.VerticalOptions = LayoutOptions.Center;
                statusContainer.HorizontalOptions = LayoutOptions.Center;

                // When the item's status is Failed the square turns DustyRose instead of Seafoam;
                // a DynamicResource value keeps the setter following later changes to that
                // resource.
                var failedBackgroundTrigger = new DataTrigger(typeof(ContentView)) { Binding = new Binding("NotificationStatus"), Value = "Failed" };
                failedBackgroundTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("DustyRose") });
                statusContainer.Triggers.Add(failedBackgroundTrigger);

                var statusIcon = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = ViewMeasurements.SQ_IMG_SIZE,
                    HeightRequest = ViewMeasurements.SQ_IMG_SIZE
                };
                // The converter is fetched once, while the row is built: first from parent
                // resources, then from the application's resources.
                statusIcon.SetBinding(Image.SourceProperty, new Binding("NotificationStatus", converter: (IValueConverter)FindResource("NotificationStatusIconConverter")));
                statusIcon.SetDynamicResource(TintImageEffect.TintColorProperty, "Midnight");

                // On a failed status the icon tint turns White against the DustyRose square;
                // otherwise the Midnight tint set above stays.
                var failedTintTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("NotificationStatus"), Value = "Failed" };
                failedTintTrigger.Setters.Add(new Setter { Property = TintImageEffect.TintColorProperty, Value = new DynamicResource("White") });
                statusIcon.Triggers.Add(failedTintTrigger);

                statusContainer.Content = statusIcon;
                contentLayout.Children.Add(statusContainer);

                // Title and time
                var textColumn = new StackLayout();
                textColumn.Spacing = (double)Measure(new ConvertHeightExtension { Height = 5d });
                textColumn.HorizontalOptions = LayoutOptions.FillAndExpand;

                var textStack = new StackLayout { Orientation = StackOrientation.Vertical };
                textStack.Margin = (Thickness)Measure(new ConvertThicknessExtension { Top = 10d });
                textStack.Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING;

                var textGrid = new Grid();
                // Title and timeline share one cell of titleGrid; the title is fixed at 220 units
                // wide at the start, and the timeline is aligned to the end of the same cell.
                var titleGrid = new Grid { ColumnSpacing = 5d };

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "TableEntryStyle");
                titleLabel.HorizontalOptions = LayoutOptions.Start;
                titleLabel.WidthRequest = (double)Measure(new ConvertWidthExtension { Width = 220d });
                titleLabel.HeightRequest = (double)Measure(new ConvertHeightExtension { Height = 20d });
                titleLabel.SetDynamicResource(Label.FontSizeProperty, "H6");
                titleGrid.Children.Add(titleLabel);

                var timelineLabel = new Label();
                timelineLabel.SetBinding(Label.TextProperty, new Binding("Timeline"));
                timelineLabel.SetDynamicResource(Label.FontSizeProperty, "H7");
                timelineLabel.HorizontalOptions = LayoutOptions.End;
                titleGrid.Children.Add(timelineLabel);

                textGrid.Children.Add(titleGrid);
                textStack.Children.Add(textGrid);
                textColumn.Children.Add(textStack);
                contentLayout.Children.Add(textColumn);

                swipeView.Content = contentLayout;
                cardFrame.Content = swipeView;
                rowStack.Children.Add(cardFrame);
                ((Layout<View>)rowLayout).Children.Add(rowStack);
                // The row layout goes in last, so it sits above the details frame in the shared
                // cell.
                root.Children.Add(rowLayout);
                return root;
            }

            /// <summary>
            /// Runs a sizing markup extension directly with a null service provider, so only
            /// extensions that need no services work here; callers cast the result to Thickness or
            /// double.
            /// </summary>
            static object Measure(IMarkupExtension extension)
            {
                return extension.ProvideValue(null);
            }

            /// <summary>
            /// Walks parentValues in order and asks the name scope of each bindable entry; entries
            /// that are not bindable, or have no scope, are skipped, and the first non-null match
            /// wins.
            /// </summary>
            object FindReference(string name)
            {
                if (parentValues == null)
                {
                    return null;
                }
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Looks in each VisualElement parent's Resources first, in array order, then in the
            /// running application's resources; null means the key was found nowhere.
            /// </summary>
            object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                }
                // The null-conditional covers the case where no Application is running.
                ResourceDictionary appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }
                return null;
            }
        }
    }
}

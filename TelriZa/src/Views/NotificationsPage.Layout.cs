/*
 * Builds the notifications page in code. Header controls for delete, cancel, select all and
 * deselect all are shown by triggers on HasNotifications, DeleteClicked and SelectAllToggle. The
 * body lists Notifications through a template, with a remove button, an empty-state label and a
 * busy overlay.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using TelriZa.Resources;
using TelriZa.Views.Common;
using TelriZa.Views.Converters;
using TelriZa.Views.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views
{
    public partial class NotificationsPage : ContentPage
    {
        private NotificationsPage PageNotifications;

        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("PageNotifications", this);
            if (StyleId == null)
            {
                StyleId = "PageNotifications";
            }
            PageNotifications = this;

            Title = StringResources.NOTIFICATIONS;
            SetDynamicResource(VisualElement.BackgroundColorProperty, "Rhino");

            Resources.Add("NotificationStatusIconConverter", new NotificationStatusIconConverter());

            var notificationDataTemplate = new DataTemplate();
            var notificationTemplateLoader = new NotificationDataTemplateLoader
            {
                parentValues = new object[] { notificationDataTemplate, this },
                root = this
            };
            ((IDataTemplate)notificationDataTemplate).LoadTemplate = notificationTemplateLoader.LoadDataTemplate;
            Resources.Add("NotificationDataTemplate", notificationDataTemplate);

            var rootGrid = new Grid
            {
                BackgroundColor = (Color)FindStaticResource("Rhino")
            };

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                HeightRequest = ViewMeasurements.NAV_BAR_HEIGTH
            };
            Grid.SetRow(headerGrid, 0);

            var deleteButton = new Grid
            {
                HeightRequest = ViewMeasurements.BACK_BUTTON_SIZE,
                WidthRequest = ViewMeasurements.BACK_BUTTON_SIZE,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false
            };
            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteCommand");
            deleteButton.GestureRecognizers.Add(deleteTap);
            var deleteTrigger = new MultiTrigger(typeof(Grid));
            deleteTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("HasNotifications"), Value = "True" });
            deleteTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("DeleteClicked"), Value = "False" });
            deleteTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            deleteButton.Triggers.Add(deleteTrigger);
            var deleteImage = new Image
            {
                Source = "notif_minus.png",
                HeightRequest = ViewMeasurements.LEFT_IMG_SIZE,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Right = 16d })
            };
            deleteButton.Children.Add(deleteImage);
            headerGrid.Children.Add(deleteButton);

            var cancelButton = new Grid
            {
                HeightRequest = ViewMeasurements.NAV_BAR_HEIGTH,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false
            };
            var cancelTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, "CancelCommand");
            cancelButton.GestureRecognizers.Add(cancelTap);
            var cancelTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("DeleteClicked"),
                Value = "True"
            };
            cancelTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            cancelButton.Triggers.Add(cancelTrigger);
            var cancelLabel = new Label
            {
                Text = StringResources.CANCEL,
                Style = (Style)FindStaticResource("TableActionDataStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Right = 16d })
            };
            cancelLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            cancelButton.Children.Add(cancelLabel);
            headerGrid.Children.Add(cancelButton);

            var selectAllButton = new Grid
            {
                HeightRequest = ViewMeasurements.NAV_BAR_HEIGTH,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            var selectAllTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            selectAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectAllCommand");
            selectAllButton.GestureRecognizers.Add(selectAllTap);
            var selectAllTrigger = new MultiTrigger(typeof(Grid));
            selectAllTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("SelectAllToggle"), Value = "False" });
            selectAllTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("DeleteClicked"), Value = "True" });
            selectAllTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            selectAllButton.Triggers.Add(selectAllTrigger);
            var selectAllLabel = new Label
            {
                Text = StringResources.SELECT_ALL,
                Style = (Style)FindStaticResource("TableActionDataStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 16d })
            };
            selectAllLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            selectAllButton.Children.Add(selectAllLabel);
            headerGrid.Children.Add(selectAllButton);

            var deselectAllButton = new Grid
            {
                HeightRequest = ViewMeasurements.NAV_BAR_HEIGTH,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            var deselectAllTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            deselectAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectAllCommand");
            deselectAllButton.GestureRecognizers.Add(deselectAllTap);
            var deselectAllTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("SelectAllToggle"),
                Value = "True"
            };
            deselectAllTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            deselectAllButton.Triggers.Add(deselectAllTrigger);
            var deselectAllLabel = new Label
            {
                Text = StringResources.DESELECT_ALL,
                Style = (Style)FindStaticResource("TableActionDataStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 16d })
            };
            deselectAllLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            deselectAllButton.Children.Add(deselectAllLabel);
            headerGrid.Children.Add(deselectAllButton);

            var titleLabel = new Label
            {
                Text = StringResources.NOTIFICATIONS,
                Style = (Style)FindStaticResource("PageTitleStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            headerGrid.Children.Add(titleLabel);
            contentGrid.Children.Add(headerGrid);

            var bodyGrid = new Grid();
            Grid.SetRow(bodyGrid, 1);

            var notificationsScrollView = new ScrollView
            {
                Padding = ProvideValue<Thickness>(new ConvertThicknessExtension { Top = 10d, Bottom = 20d })
            };
            var notificationsList = new StackLayout
            {
                Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING
            };
            notificationsList.SetBinding(BindableLayout.ItemsSourceProperty, "Notifications");
            notificationsList.SetValue(BindableLayout.ItemTemplateProperty, FindStaticResource("NotificationDataTemplate"));
            notificationsList.SetBinding(VisualElement.IsVisibleProperty, "HasNotifications");
            notificationsScrollView.Content = notificationsList;
            bodyGrid.Children.Add(notificationsScrollView);

            var removeButton = new ContentView();
            removeButton.SetDynamicResource(VisualElement.StyleProperty, "DustyRoseImageButtonStyle");
            removeButton.SetBinding(VisualElement.IsEnabledProperty, "CanDelete");
            removeButton.VerticalOptions = LayoutOptions.End;
            removeButton.SetBinding(VisualElement.IsVisibleProperty, "DeleteClicked");
            removeButton.Padding = ProvideValue<Thickness>(new ConvertThicknessExtension { Top = 10d, Bottom = 10d });
            removeButton.HeightRequest = ProvideValue<double>(new ConvertHeightExtension { Height = 36d });
            var removeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, "RemoveCommand");
            removeButton.GestureRecognizers.Add(removeTap);
            var removeImage = new Image();
            removeImage.SetBinding(VisualElement.IsVisibleProperty, "DeleteIcon");
            removeImage.Source = "notif_delete.png";
            removeImage.HorizontalOptions = LayoutOptions.Center;
            removeButton.Content = removeImage;
            bodyGrid.Children.Add(removeButton);

            var emptyLabel = new Label();
            emptyLabel.SetDynamicResource(VisualElement.StyleProperty, "ExplanationStyle");
            emptyLabel.SetDynamicResource(Label.TextColorProperty, "Carbon");
            emptyLabel.IsVisible = false;
            emptyLabel.HorizontalOptions = LayoutOptions.Center;
            emptyLabel.HorizontalTextAlignment = TextAlignment.Center;
            emptyLabel.Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Top = 40d });
            emptyLabel.Text = "You do not have any notifications.";
            var emptyTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasNotifications"),
                Value = "False"
            };
            emptyTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            emptyLabel.Triggers.Add(emptyTrigger);
            bodyGrid.Children.Add(emptyLabel);

            contentGrid.Children.Add(bodyGrid);
            rootGrid.Children.Add(contentGrid);

            var busyIndicator = new BusyIndicatorView();
            busyIndicator.SetBinding(BusyIndicatorView.IsBusyProperty, "IsBusy");
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Unlike the lease page's lookup, a missing key here throws instead of returning null.
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }

        private static T ProvideValue<T>(IMarkupExtension extension)
        {
            return (T)extension.ProvideValue(null);
        }
    }
}

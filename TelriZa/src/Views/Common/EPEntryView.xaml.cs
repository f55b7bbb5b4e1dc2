/*
 * Builds in code the visual tree of a labeled text field with three rows: a header with title,
 * error title and help icon; an entry row that stacks frames, two hidden code prefixes, the entry
 * and a clear icon in one grid cell; and an error message row. Most child properties are bound to
 * properties of the view itself. Focus triggers recolor the title and the border. Named parts are
 * registered in the view's name scope and stored in fields.
 */
using TelriZa.Views.Converters;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    public partial class EPEntryView : ContentView
    {
        private void InitializeComponent()
        {
            var marginLeftConverter = new MarginLeftConverter();
            var fieldValueToVisibilityConverter = new FieldValueToVisibilityConverter();
            var entryIconViewConverter = new EntryIconViewConverter();

            var entry = new BorderlessEntry
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Header: title, error title and help icon
            var titleLabel = new Label
            {
                MaxLines = 1
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding("PlaceHolder", source: this));
            titleLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor", source: this));
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "EntryTitleStyle");
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TogglePlaceHolder", source: this));
            var titleFocusTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsFocused", source: entry),
                Value = "true"
            };
            titleFocusTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Periwinkle") });
            titleLabel.Triggers.Add(titleFocusTrigger);

            var errorTitle = new Label
            {
                VerticalOptions = LayoutOptions.Start
            };
            errorTitle.SetBinding(Label.TextProperty, new Binding("PlaceHolder", source: this));
            errorTitle.SetDynamicResource(VisualElement.StyleProperty, "EntryTitleStyle");
            errorTitle.SetDynamicResource(Label.TextColorProperty, "DustyRose");
            errorTitle.SetBinding(VisualElement.IsVisibleProperty, new Binding("ErrorMessage", converter: fieldValueToVisibilityConverter, source: this));

            var infoImage = new Image
            {
                Source = "help.png",
                Opacity = 1,
                HeightRequest = ViewMeasurements.LEFT_IMG_SIZE,
                WidthRequest = ViewMeasurements.LEFT_IMG_SIZE,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Right = 8, Bottom = 2 })
            };
            Grid.SetColumn(infoImage, 1);
            infoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasInfoButton", converter: fieldValueToVisibilityConverter, source: this));
            var infoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            infoTap.Tapped += OnInfoClicked;
            infoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("HasInfoButton", source: this));
            infoImage.GestureRecognizers.Add(infoTap);

            var headerGrid = new Grid
            {
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 4, Right = 10 }),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            headerGrid.Children.Add(titleLabel);
            headerGrid.Children.Add(errorTitle);
            headerGrid.Children.Add(infoImage);

            var headerLayout = new StackLayout
            {
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 16 }),
                Spacing = 0
            };
            Grid.SetRow(headerLayout, 0);
            headerLayout.Children.Add(headerGrid);

            // Entry row: frames, prefixes, entry and clear button
            var entryFrame = new Frame
            {
                HasShadow = false,
                HeightRequest = 26,
                CornerRadius = 22
            };
            entryFrame.SetBinding(Frame.BorderColorProperty, new Binding("StateColor", source: this));
            var frameFocusTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsFocused", source: entry),
                Value = "true"
            };
            frameFocusTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = new DynamicResource("Periwinkle") });
            entryFrame.Triggers.Add(frameFocusTrigger);

            var errorFrame = new Frame
            {
                HasShadow = false,
                HeightRequest = 26,
                CornerRadius = 22
            };
            errorFrame.SetDynamicResource(Frame.BorderColorProperty, "DustyRose");
            errorFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ErrorMessage", converter: fieldValueToVisibilityConverter, source: this));

            var datePickerLayout = CreateCodeLayout("sqdate.png");
            var phoneCodeLayout = CreateCodeLayout("flag.png");

            entry.SetBinding(Entry.TextProperty, new Binding("Text", source: this));
            entry.SetBinding(View.MarginProperty, new Binding("Marginleft", converter: marginLeftConverter, source: this));
            entry.SetBinding(InputView.MaxLengthProperty, new Binding("MaxLength", source: this));
            entry.SetBinding(InputView.KeyboardProperty, new Binding("Keyboard", source: this));
            entry.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsReadOnly", source: this));
            entry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPassword", source: this));
            entry.Unfocused += EntryXF_Unfocused;
            var placeholderTrigger = new DataTrigger(typeof(BorderlessEntry))
            {
                Binding = new Binding("IsFocused", source: RelativeBindingSource.Self),
                Value = "True"
            };
            placeholderTrigger.Setters.Add(new Setter { Property = Entry.PlaceholderProperty, Value = "" });
            entry.Triggers.Add(placeholderTrigger);

            var cleaner = new Image
            {
                HeightRequest = ProvideValue<double>(new ConvertHeightExtension { Height = 18 }),
                WidthRequest = ProvideValue<double>(new ConvertWidthExtension { Width = 22 }),
                Source = "clear.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            cleaner.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFocused", source: entry));
            var clearTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            clearTap.Tapped += OnClearClicked;
            cleaner.GestureRecognizers.Add(clearTap);

            var cleanerGrid = new Grid
            {
                WidthRequest = ProvideValue<double>(new ConvertWidthExtension { Width = 48 }),
                HorizontalOptions = LayoutOptions.End
            };
            cleanerGrid.Children.Add(cleaner);

            var entryGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entryGrid.Children.Add(entryFrame);
            entryGrid.Children.Add(errorFrame);
            entryGrid.Children.Add(datePickerLayout);
            entryGrid.Children.Add(phoneCodeLayout);
            entryGrid.Children.Add(entry);
            entryGrid.Children.Add(cleanerGrid);

            var entryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING,
                HeightRequest = ViewMeasurements.ENTRY_HEIGHT
            };
            Grid.SetRow(entryLayout, 1);
            entryLayout.Children.Add(entryGrid);

            // Error message row
            var errorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start
            };
            errorLabel.SetBinding(Label.TextProperty, new Binding("ErrorMessage", source: this));
            errorLabel.SetDynamicResource(VisualElement.StyleProperty, "CalloutStyle");

            var errorLayout = new StackLayout
            {
                Padding = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 24 })
            };
            Grid.SetRow(errorLayout, 2);
            errorLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ErrorMessage", converter: fieldValueToVisibilityConverter, source: this));
            errorLayout.Children.Add(errorLabel);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            rootGrid.Children.Add(headerLayout);
            rootGrid.Children.Add(entryLayout);
            rootGrid.Children.Add(errorLayout);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "ViewEPEntry", this);
            RegisterName(nameScope, "ErrorTitle", errorTitle);
            RegisterName(nameScope, "EntryFrame", entryFrame);
            RegisterName(nameScope, "SLDatePicker", datePickerLayout);
            RegisterName(nameScope, "SLPhoneCode", phoneCodeLayout);
            RegisterName(nameScope, "EntryXF", entry);
            RegisterName(nameScope, "Cleaner", cleaner);

            ViewEPEntry = this;
            ErrorTitle = errorTitle;
            EntryFrame = entryFrame;
            SLDatePicker = datePickerLayout;
            SLPhoneCode = phoneCodeLayout;
            EntryXF = entry;
            Cleaner = cleaner;

            Resources.Add("MarginLeftConverter", marginLeftConverter);
            Resources.Add("FieldValueToVisibilityConverter", fieldValueToVisibilityConverter);
            Resources.Add("EntryIconViewConverter", entryIconViewConverter);

            Content = rootGrid;
        }

        /// <summary>
        /// Each prefix starts hidden and carries a fixed "+1" label.
        /// </summary>
        private static StackLayout CreateCodeLayout(string icon)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = ViewMeasurements.HEIGHT_SPACING,
                Margin = ProvideValue<Thickness>(new ConvertThicknessExtension { Left = 16 }),
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            layout.Children.Add(new Image
            {
                WidthRequest = ProvideValue<double>(new ConvertWidthExtension { Width = 24 }),
                HeightRequest = ProvideValue<double>(new ConvertHeightExtension { Height = 24 }),
                Source = icon,
                HorizontalOptions = LayoutOptions.Start
            });
            var codeLabel = new Label { Text = "+1" };
            codeLabel.SetDynamicResource(VisualElement.StyleProperty, "TableEntryStyle");
            codeLabel.SetDynamicResource(Label.TextColorProperty, "Smoke");
            layout.Children.Add(codeLabel);
            return layout;
        }

        private static T ProvideValue<T>(IMarkupExtension extension)
        {
            // The extension is given no service provider.
            return (T)extension.ProvideValue(null);
        }

        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept, and the registered name is used only when none is set.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}

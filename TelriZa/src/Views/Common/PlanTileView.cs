/*
 * Builds a payment plan tile: an icon, title, fee and description stacked vertically in a white
 * shadowed frame, with a check mark over the top right corner. A tap on the title marks the tile
 * selected and then raises Selected, so handlers already see IsSelected as true. No tile here
 * deselects another; that is left to whoever handles Selected. PlanId is not displayed, and it
 * lets that handler tell the plans apart through the sender.
 */
using System;
using TelriZa.Resources;
using TelriZa.Views.Common;
using Xamarin.Forms;

namespace TelriZa.Views
{
    /// <summary>
    /// A payment plan tile: icon, title, fee and description. A tap selects the tile and raises Selected.
    /// </summary>
    public class PlanTileView : ContentView
    {
        /// <summary>
        /// TwoWay by default, so the true set in OnTapped is written back to a bound source
        /// property.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(PlanTileView), false, BindingMode.TwoWay);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PlanTileView), null);
        public static readonly BindableProperty FeeProperty = BindableProperty.Create(nameof(Fee), typeof(string), typeof(PlanTileView), null);
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(PlanTileView), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(PlanTileView), null);
        /// <summary>
        /// Defaults to 0 and is not displayed on the tile.
        /// </summary>
        public static readonly BindableProperty PlanIdProperty = BindableProperty.Create(nameof(PlanId), typeof(long), typeof(PlanTileView), 0L);

        /// <summary>
        /// Protected, so derived tiles can restyle or rearrange the fee and description labels.
        /// </summary>
        protected readonly Label FeeLabel;
        protected readonly Label DescriptionLabel;

        public event EventHandler<EventArgs> Selected;

        public PlanTileView()
        {
            var icon = new Image
            {
                HeightRequest = ViewMeasurements.SQ_CONT_SIZE,
                WidthRequest = ViewMeasurements.SQ_CONT_SIZE,
                HorizontalOptions = LayoutOptions.Start
            };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));

            var checkMark = new Image
            {
                Source = IconFactory.CHECK_MARK,
                HeightRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                WidthRequest = ViewMeasurements.RIGHT_IMG_SIZE,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            checkMark.SetBinding(IsVisibleProperty, new Binding(nameof(IsSelected), source: this));

            var titleLabel = new Label();
            titleLabel.SetDynamicResource(StyleProperty, "TableHeadingStyle");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            // Only the title label takes taps; taps on the icon, fee or description raise nothing.
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += OnTapped;
            titleLabel.GestureRecognizers.Add(tap);

            FeeLabel = new Label();
            FeeLabel.SetDynamicResource(StyleProperty, "TableEntryBoldStyle");
            FeeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Fee), source: this));

            // A long description stops at three lines and ends with an ellipsis.
            DescriptionLabel = new Label
            {
                MaxLines = 3,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            DescriptionLabel.SetDynamicResource(StyleProperty, "ExplanationStyle");
            DescriptionLabel.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));

            // The grid has no rows or columns, so the check mark and the stack share one cell; the
            // check mark's End and Start options pin it to the top right corner over the stack's
            // area.
            var frame = new Frame
            {
                HasShadow = true,
                CornerRadius = ViewMeasurements.CORNER_RADIUS,
                Padding = new Thickness(ViewMeasurements.COLUMN_SPACING),
                HeightRequest = ViewMeasurements.PLAN_TILE_HEIGHT,
                Content = new Grid
                {
                    Children =
                    {
                        checkMark,
                        new StackLayout
                        {
                            Spacing = ViewMeasurements.RELATIVE_HEIGHT_SPACING,
                            Children = { icon, titleLabel, FeeLabel, DescriptionLabel }
                        }
                    }
                }
            };
            frame.SetDynamicResource(BackgroundColorProperty, "White");

            Content = frame;
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Fee
        {
            get => (string)GetValue(FeeProperty);
            set => SetValue(FeeProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public long PlanId
        {
            get => (long)GetValue(PlanIdProperty);
            set => SetValue(PlanIdProperty, value);
        }

        void OnTapped(object sender, EventArgs e)
        {
            // Set before raising the event, so Selected handlers read the new state. A second tap
            // sets true again and raises Selected again; it never clears the selection.
            IsSelected = true;
            Selected?.Invoke(this, e);
        }
    }
}

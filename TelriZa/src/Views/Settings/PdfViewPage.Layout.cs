/*
 * Builds the invoice page in code; InitializeComponent creates xfImage, so it must run before
 * anything uses it. It places the image beneath a navigation view whose back button pops the page,
 * and lays a busy indicator bound to IsBusy over everything. Appearing asks for a light White
 * status bar, and leaving sets a dark Rhino one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelriZa.Resources;
using TelriZa.Services;
using TelriZa.Views.Common;

namespace TelriZa.Views.Settings
{
    public partial class PdfViewPage : ContentPage
    {
        private PdfViewPage PdfView;
        private Image xfImage;

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            var color = (Color)Application.Current.Resources["White"];

            DependencyService.Get<IStatusBarService>().SetStatusBarLightColor(color);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            var color = (Color)Application.Current.Resources["Rhino"];

            DependencyService.Get<IStatusBarService>().SetStatusBarDarkColor(color);
            base.OnDisappearing();
        }

        async void OnBackClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void InitializeComponent()
        {
            PdfView = this;
            if (StyleId == null)
            {
                StyleId = "PdfView";
            }
            SetDynamicResource(BackgroundColorProperty, "White");

            xfImage = new Image { StyleId = "xfImage" };

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var navigationView = new NavigationView();
            Grid.SetRow(navigationView, 0);
            navigationView.SetValue(NavigationView.TitleProperty, "Invoice");
            navigationView.BackgroundColor = Color.White;
            navigationView.BackClicked += OnBackClicked;
            contentGrid.Children.Add(navigationView);

            var imageGrid = new Grid { RowSpacing = 80d };
            Grid.SetRow(imageGrid, 1);

            var imageLayout = new StackLayout();
            Grid.SetRow(imageLayout, 0);
            imageLayout.Children.Add(xfImage);
            imageGrid.Children.Add(imageLayout);
            contentGrid.Children.Add(imageGrid);

            var mainGrid = new Grid();
            mainGrid.Children.Add(contentGrid);

            var busyIndicator = new BusyIndicatorView();
            busyIndicator.SetBinding(BusyIndicatorView.IsBusyProperty, new Binding("IsBusy"));
            mainGrid.Children.Add(busyIndicator);

            Content = mainGrid;
        }
    }
}

/*
 * Shows a page holding only a running activity indicator, centred on the app's background colour
 * from Settings.
 */
using Xamarin.Forms;

namespace ShopApp
{
    public class SplashScreen : ContentPage {
        public SplashScreen() {
            BackgroundColor = Settings.backgroundColor;
            Content = new ActivityIndicator {
                IsRunning = true,
                Color = Settings.indicatorColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}

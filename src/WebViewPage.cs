/*
 * Shows a single WebView filling the page; Navigate points it at a url string.
 */
using Xamarin.Forms;

namespace ShopApp
{
    public class WebViewPage : ContentPage {
        WebView wv = new WebView();

        public WebViewPage() {
            Content = wv;
        }

        public void Navigate(string url) {
            wv.Source = url;
        }
    }
}

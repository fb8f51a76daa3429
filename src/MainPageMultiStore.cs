/*
 * Builds a split master-detail page with a store list beside a web view. Picking a store raises
 * storeSelected, whose handler loads that store's URL in the detail web view and hides the master
 * pane. Settings holds shared colors, the franchise JSON address and a brightness test that picks
 * black or white text.
 */
using System;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ShopApp
{
    public class MainPageMultiStore : MasterDetailPage {
        StoreSelectionPage ssp;
        WebViewPage wvp;
        public MainPageMultiStore(Franchise f) {
            int padding = 0;
            if(Device.RuntimePlatform == Device.iOS) {
                padding = 40;
            }
            else {
                padding = 20;
            }
            Padding = new Thickness(20, padding, 20, 20);
            this.MasterBehavior = MasterBehavior.Split;
            // The master pane starts shown and is hidden again once a store is chosen.
            this.IsPresented = true;
            ssp = new StoreSelectionPage(f) {
                Title = "Store selection"
            };
            wvp = new WebViewPage() {
                Title = "WebControl"
            };
            ssp.storeSelected += Ssp_storeSelected;
            Master = ssp;
            Detail = wvp;
        }
        private void Ssp_storeSelected(object sender, StoreSelectionEventArgs e) {
            this.wvp.Navigate(e.url);
            this.IsPresented = false;

        }
    }
    public static class Settings {
        public static Color backgroundColor = Color.FromHex("#E3DCD2");
        public static Color indicatorColor = Color.FromHex("#F39201");
        public static Color selectedStoreBackGroundColorInListView = Color.FromHex("#ED1651");
        public static Color barBackgroundColor = Color.FromHex("#E3DCD2");

        private static string franchiseJsonUrl = "https://static.soltetix.de/vellerel/franchise.json";

        public static string FranchiseJsonUrl {
            get {
                return franchiseJsonUrl;
            }
            set {
                franchiseJsonUrl = value;
            }
        }

        /// <summary>
        /// Weights the channels scaled to 0–255, takes the root and returns white below 130; pure
        /// red gives about 125, so it gets white text.
        /// </summary>
        public static Color GetTextColorFromBackground(Color c) {
            if(Math.Sqrt(0.241 * (c.R * 255) * (c.R * 255) + 0.691 * (c.G * 255) * (c.G * 255) + 0.068 * (c.B * 255) * (c.B * 255)) < 130) {
                return Color.White;
            }
            else {
                return Color.Black;
            }

        }
    }
}

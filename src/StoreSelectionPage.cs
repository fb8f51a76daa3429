/*
 * Lists the franchise's stores by city. A tap raises storeSelected with the tapped store's
 * position in f.stores and its url, and the page does nothing else with the choice.
 */
using System;
using Xamarin.Forms;

namespace ShopApp
{
    public class StoreSelectionPage : ContentPage {
        public event EventHandler<StoreSelectionEventArgs> storeSelected;

        public StoreSelectionPage(Franchise f) {
            var cell = new DataTemplate(typeof(TextCell));
            cell.SetBinding(TextCell.TextProperty, "city");
            // The colour is worked out once from the background and set as a fixed value on the
            // template, not as a binding, so it does not follow later colour changes.
            cell.SetValue(TextCell.TextColorProperty, Settings.GetTextColorFromBackground(Settings.backgroundColor));
            var storeList = new ListView {
                ItemsSource = f.stores,
                ItemTemplate = cell,
                BackgroundColor = Settings.backgroundColor
            };
            storeList.ItemTapped += (sender, e) => {
                var store = (Franchise.SingleStore)e.Item;
                // e.Item is one of the objects held in f.stores, so IndexOf gives its row
                // position.
                storeSelected?.Invoke(this, new StoreSelectionEventArgs { storeIndex = f.stores.IndexOf(store), url = store.url });
            };
            BackgroundColor = Settings.backgroundColor;
            Content = storeList;
        }
    }

    public class StoreSelectionEventArgs : EventArgs {
        public int storeIndex { get; set; }
        public string url { get; set; }
    }
}

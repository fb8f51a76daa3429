/*
 * Holds one store's configuration, created from a city and a base url and then filled by
 * ParseJsonFiles from three JSON files fetched relative to that url. The awaited downloads run one
 * after another. settings.json is merged into this object itself, so its keys must match the
 * property names declared here, while ordertypes.json and tables.json each replace a whole list.
 * OrderType and Table are the element shapes of those two lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ShopApp
{
    public class Store {
        public Store(string city, string url) {
            this.city = city;
            this.url = url;
        }

        public string city { get; set; }
        public string url { get; set; }
        public string storeId { get; set; }

        // menu bar
        public bool menuBarEnabled { get; set; }
        public bool filterEnabled { get; set; }
        public bool qrCodeButtonEnabled { get; set; }
        public string menuIconFont { get; set; }
        public string filterIconFont { get; set; }
        public string qrIconFont { get; set; }
        public string cartIconFont { get; set; }
        public string menuIconContent { get; set; }
        public string filterIconContent { get; set; }
        public string qrIconContent { get; set; }
        public string cartIconContent { get; set; }

        // overlay
        public bool isInHouseOrderActive { get; set; }
        public bool isOnlineShopActive { get; set; }
        public bool orderTypeOverlayEnabled { get; set; }
        public string helpText { get; set; }
        public string inHouseOrderButtonText { get; set; }
        public string onlineShopButtonText { get; set; }

        public List<OrderType> ordertypes { get; set; }
        public List<Table> tables { get; set; }

        public class OrderType {
            public string id { get; set; }
            public string name { get; set; }
            public string onlineshopHint { get; set; }
        }

        public class Table {
            public string name { get; set; }
            public int orderTypeDetailNumber { get; set; }
            public string orderTypeDetailsId { get; set; }
        }

        /// <summary>
        /// Reads settings.json, ordertypes.json and tables.json under the store's url. A file that
        /// can't be had comes back from DownloadHandler as "" and leaves its part unset.
        /// </summary>
        public async Task ParseJsonFiles() {
            string json = await DownloadHandler.DownloadJsonFile(url + "settings.json");
            if(json != "") {
                // PopulateObject sets only the properties named in the JSON, so city, url and any
                // key the file leaves out keep their current values.
                JsonConvert.PopulateObject(json, this);
            }
            json = await DownloadHandler.DownloadJsonFile(url + "ordertypes.json");
            if(json != "") {
                // When this download is empty, ordertypes keeps its earlier value, which is null
                // on a new Store, as RuleTests checks for a store with no files.
                ordertypes = JsonConvert.DeserializeObject<List<OrderType>>(json);
            }
            json = await DownloadHandler.DownloadJsonFile(url + "tables.json");
            if(json != "") {
                tables = JsonConvert.DeserializeObject<List<Table>>(json);
            }
        }
    }
}

/*
 * Shows a splash screen, downloads the franchise description as JSON and chooses the first page
 * from its store count: one store opens that store's page directly, several open a selection page.
 * Choosing a store from the selection page loads that store and shows its page, and that page's
 * goBack event builds a new selection page. The field f holds the franchise for both handlers.
 * OnSleep records the time so that OnResume reruns the whole startup after more than an hour away.
 * Download failures come back as an empty string rather than an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ShopApp
{
    public class App : Application
    {
        MainPageSingleStore mpss;
        StoreSelectionPage page;
        /// <summary>
        /// Set by StartApp and read by Page_storeSelected and GoBack to build store and selection
        /// pages.
        /// </summary>
        Franchise f;

		public App ()
		{
            StartApp();

        }

		protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
            // Handle when your app sleeps
            Application.Current.Properties["onSleepTime"] = DateTime.Now;
		}

		protected override void OnResume ()
		{
            try
            {
                if (!Application.Current.Properties.ContainsKey("onSleepTime"))
                    return;
                // Skips the check if the stored value is not a DateTime, so the cast below cannot
                // fail.
                if (!(Application.Current.Properties["onSleepTime"] is DateTime))
                    return;
                var t = (DateTime)Application.Current.Properties["onSleepTime"];
                // Slept at 10:00 and resumed at 10:59 keeps the current page; resumed at 11:01
                // reloads from the splash screen.
                if (DateTime.Now > t.AddHours(1))
                {
                    StartApp();
                }
            }
            catch
            {
                // Any failure while reading the stored time also restarts.
                StartApp();
            }
        }

        /// <summary>
        /// The splash page is set before the first await, so the constructor returns with a page
        /// already shown; errors are caught here because an async void method has no task for a
        /// caller to observe.
        /// </summary>
        public async void StartApp()
        {
            MainPage = new SplashScreen();
            try
            {
                f = await Franchise.LoadFranchise();
                // An empty store list ends startup with the alert shown over the splash screen.
                if (f.stores.Count == 0)
                {
                    await MainPage.DisplayAlert("Fehler", "Kein Inhalt gefunden", "Schließen");
                    return;
                }
                if (f.stores.Count == 1)
                {
                    var store = new Store(f.stores[0].city, f.stores[0].url);
                    await store.ParseJsonFiles();
                    // No goBack handler is attached here, unlike the selection path.
                    mpss = new MainPageSingleStore(f, 0, store);
                    MainPage = mpss;
                }
                else
                {
                    page = new StoreSelectionPage(f);
                    page.storeSelected += Page_storeSelected;
                    MainPage = page;
                } 
            }
            catch (Exception e)
            {
                await MainPage.DisplayAlert("Fehler", "App konnte nicht gestartet werden. Sind Sie offline? " + e.Message, "Schließen");
            }
        }

        private async void Page_storeSelected(object sender, StoreSelectionEventArgs e)
        {
            // Without a loaded franchise the URL carried by the event is opened in a web view
            // instead.
            if (f != null)
            {
                // storeIndex must be a valid index into f.stores.
                var store = new Store(f.stores[e.storeIndex].city, f.stores[e.storeIndex].url);
                await store.ParseJsonFiles();
                mpss = new MainPageSingleStore(f, e.storeIndex, store);
                mpss.goBack += GoBack;
                MainPage = mpss;
            }
            else
            {
                var webviewPage = new WebViewPage();
                webviewPage.Navigate(e.url);
                MainPage = webviewPage;
            }
        }

        public void GoBack(object sender, EventArgs e)
        {
            // Builds a new selection page and subscribes its event again.
            page = new StoreSelectionPage(f);
            page.storeSelected += Page_storeSelected;
            MainPage = page;
        }

    }

    public class Franchise
    {
        public string name { get; set; }
        public string description { get; set; }
        public string logoUrl { get; set; }
        public string franchiseUrl { get; set; } // for download switching to another franchise
        public List<SingleStore> stores { get; set; }

        // style
        public string tableButtonName { get; set; }
        public string separator { get; set; } // Trennpunkt für Preislisten Zeilen
        public string barColorHex { get; set; }
        public string fontFamily { get; set; }

        public class SingleStore
        {
            public SingleStore()
            {
            }

            public string city { get; set; }
            public string url { get; set; }
        }

        public static async Task<Franchise> LoadFranchise()
        {
            string json = await DownloadHandler.DownloadJsonFile(Settings.FranchiseJsonUrl);
            return JsonConvert.DeserializeObject<Franchise>(json);
        }
    }

    public static class DownloadHandler
    {
        public static async Task<string> DownloadJsonFile(string URL)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // A timeout throws inside the try block, so it also ends as an empty string.
                    httpClient.Timeout = new TimeSpan(0, 0, 15); // 15 sec. http timeout

                    using (var response = await httpClient.GetAsync(URL))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            using (var content = response.Content)
                            {
                                return await content.ReadAsStringAsync();
                            }
                        }
                        else
                        {
                            // Thrown only to reach the catch below, so callers get the same empty
                            // string for HTTP errors and network failures.
                            throw new Exception(response.StatusCode.ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}

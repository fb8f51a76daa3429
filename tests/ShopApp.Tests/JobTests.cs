/*
 * xUnit tests that start the app through Phone against files served by Server and assert on the
 * text Phone prints. The constructor sends Console output into one shared StringWriter, and mark
 * records how much of it a test has already seen, so Shown returns only newer output. Start and Do
 * queue work on Phone's UI thread. Do waits for that queue to drain, but downloads may still be
 * running, so Expect polls. Dispose clears and saves the app's properties so stored choices don't
 * reach the next test, and tests run one at a time as Server's assembly attribute sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ShopApp.PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace ShopApp.Tests
{
    // One test for each thing the app does for its user, driven through the phone stand-in as a
    // user would, asserting on what the phone shows.
    public class JobTests : IClassFixture<Server>, IDisposable {
        /// <summary>
        /// Static because Console.SetOut is process-wide and Phone's UI thread keeps writing here
        /// between tests; each test reads only past its own mark.
        /// </summary>
        static readonly StringWriter screen = new StringWriter();
        const string Musterstadt = Server.Url + "musterstadt/";
        /// <summary>
        /// xUnit creates a new instance for each test, so mark starts at 0 and Shown includes
        /// earlier tests' output until Start or Seen moves it.
        /// </summary>
        int mark;

        public JobTests(Server server) {
            Console.SetOut(screen);
            // Init returns at once after its first call, so every test shares one UI thread and
            // the app held by Phone.
            Phone.Init();
        }

        public void Dispose() {
            // Saving matters as well as clearing: a newly started App reads its properties from
            // Phone's in-memory store, which is replaced only on save. Without it, an in-house
            // order saved by one test would open the next test's store.
            Application.Current?.Properties.Clear();
            Application.Current?.SavePropertiesAsync().Wait();
        }

        static string Screen() {
            // After SetOut, Console.Out is a synchronized wrapper, so locking it keeps this read
            // from overlapping a write from the UI thread.
            lock(Console.Out) {
                return screen.ToString();
            }
        }

        // What the phone printed since the last Start or Seen.
        string Shown() {
            return Screen().Substring(mark);
        }

        void Seen() {
            // Everything printed so far is then skipped by Shown, so a later Expect can't be
            // satisfied by earlier text.
            mark = Screen().Length;
        }

        void Start(string franchise) {
            // Marking before starting keeps the splash and the selection printed by this start
            // inside Shown.
            Seen();
            Phone.Start(Server.Url + franchise);
        }

        void Expect(string text) {
            // Polls every 100 ms up to 200 times, about 20 seconds, because downloads finish after
            // Do has returned; the final Assert reports the whole shown text on failure.
            for(int i = 0; i < 200 && !Shown().Contains(text); i++) {
                Thread.Sleep(100);
            }
            Assert.Contains(text, Shown());
        }

        void OpenMusterstadt() {
            Start("franchise.json");
            Expect("store 1: Musterstadt");
            Phone.Do("choose Musterstadt");
            // Musterstadt's page prints five menu-bar buttons, then the overlay's two, so button 7
            // appearing means the page is complete.
            Expect("button 7: Online bestellen\n");
            Seen();
        }

        [Fact]
        public void StartWithSeveralStoresShowsSplashThenSelection() {
            Start("franchise.json");
            // Render prints the whole page each time it changes, so the splash header comes first
            // and the stores follow in franchise order.
            Expect("== SplashScreen\n== StoreSelectionPage\nstore 1: Musterstadt\nstore 2: Beispielhausen\n");
        }

        [Fact]
        public void ChosenStoreOpensItsShopAndBackGivesAWorkingSelection() {
            OpenMusterstadt();
            Phone.Do("back");
            Expect("== StoreSelectionPage\n");
            Phone.Do("choose 2");
            Expect("== MainPageSingleStore\nweb view: " + Server.Url + "beispielhausen/?app=true\nimage\nlabel: Ich möchte...\n");
            // The Musterstadt page is checked in the full Screen because OpenMusterstadt's Seen
            // has moved mark past it.
            Assert.Contains("web view: " + Musterstadt + "?app=true\nbutton 1: \\uf0c9\nbutton 2: \\uf0b0\nbutton 3: \\uf029\nbutton 4: \\uf07a\nbutton 5: \\uf1de\nimage\nlabel: Wo bist du?\nbutton 6: Ich bin im Laden\n", Screen());
        }

        [Fact]
        public void OneStoreOpensAtOnceAndBackGoesBackInTheWebView() {
            Start("single/franchise.json");
            Expect("== SplashScreen\n== MainPageSingleStore\nweb view: " + Server.Url + "einzelstadt/?app=true\nbutton 1: \\uf0c9\nbutton 2: \\uf07a\nbutton 3: \\uf1de\nimage\n");
            // With one store the selection page is skipped, and the scanner opens without any tap.
            Expect("scanner: open");
            Seen();
            Phone.Do("scan Tisch 7");
            Expect("script: window.location.href=\"" + Server.Url + "einzelstadt/?orderTypeDetailsId=307\"\n== MainPageSingleStore\n");
            // The image is printed with the overlay's label and buttons, so its absence means the
            // overlay was removed.
            Assert.DoesNotContain("image", Shown());
            Phone.Do("back");
            Expect("web view: back");
            // Back goes to the web view here, so the app stays on the store and no selection page
            // appears.
            Assert.DoesNotContain("StoreSelectionPage", Shown());
        }

        [Theory]
        [InlineData("empty/franchise.json", "alert: Fehler: Kein Inhalt gefunden [Schließen]")]
        [InlineData("missing/franchise.json", "alert: Fehler: App konnte nicht gestartet werden. Sind Sie offline? Object reference")]
        public void FailedStartAlerts(string franchise, string alert) {
            Start(franchise);
            Expect(alert);
        }

        [Fact]
        public void OrderTypeButtonLoadsItsOrderTypeAndRemovesTheOverlay() {
            Start("franchise.json");
            Expect("store 2");
            Phone.Do("choose Beispielhausen");
            Expect("label: Ich möchte...\nbutton 1: Liefern lassen\nbutton 2: Abholung\n");
            Seen();
            Phone.Do("tap Liefern lassen");
            Expect("script: window.location.href=\"" + Server.Url + "beispielhausen/?orderType=21\"\n== MainPageSingleStore\nweb view: " + Server.Url + "beispielhausen/?app=true\n");
            Assert.DoesNotContain("button", Shown());

            // Each pass restarts from the same franchise: Kleinstadt must open straight on an
            // orderType page and Leerdorf on its bare url, neither with the overlay image.
            foreach(var (city, page) in new[] { ("Kleinstadt", "kleinstadt/?orderType=41"), ("Leerdorf", "leerdorf/") }) {
                Start("franchise.json");
                // choose finds the city among the rendered cells, and FindIndex gives -1 for a
                // missing row, so the list must be full before choosing.
                Expect("store 5");
                Phone.Do("choose " + city);
                Expect("== MainPageSingleStore\nweb view: " + Server.Url + page + "\n");
                Assert.DoesNotContain("image", Shown());
            }
        }

        [Fact]
        public void InHouseButtonShowsHelpThenScannerAndOnlineShopGoesToTheOnlyOrderType() {
            OpenMusterstadt();
            Phone.Do("tap Ich bin im Laden");
            Expect("alert: Hinweis: Scanne den QR-Code auf deinem Tisch. [Ok]\nscanner: open");
            // A bare scan passes null to CodeRead, which cancels the waiting scanner and leaves
            // the page ready for the next tap.
            Phone.Do("scan");
            Phone.Do("tap Online bestellen");
            Expect("script: window.location.href=\"" + Musterstadt + "?orderType=11\"\n");
            Assert.DoesNotContain("Wo bist du?", Shown());

            Start("franchise.json");
            Expect("store 5");
            Phone.Do("choose Leerhausen");
            Expect("button 2: Online bestellen\n");
            Phone.Do("tap Online bestellen");
            Expect("script: window.location.href=\"" + Server.Url + "leerhausen/\"\n");
        }

        [Fact]
        public void TableCodeKeepsTheInHouseOrderForLaterStarts() {
            OpenMusterstadt();
            Phone.Do("tap Ich bin im Laden");
            Phone.Do("scan {\"orderTypeDetailNumber\":2,\"isInHouseOrder\":true}");
            // The scanned orderTypeDetailNumber 2 must come out as orderTypeDetailsId 102 both in
            // the url and in the saved properties.
            Expect("script: window.location.href=\"" + Musterstadt + "?orderTypeDetailsId=102&canLeaveInHouseOrder=false\"\n");
            Assert.DoesNotContain("Wo bist du?", Shown());
            var properties = Application.Current.Properties;
            // Types are checked too: the id and storeId as strings, isInHouseOrder as a bool.
            Assert.Equal(new object[] { "102", true, "1" }, new[] { properties["orderTypeDetailsId"], properties["isInHouseOrder"], properties["storeId"] });
            Phone.Do("back");
            Phone.Do("tap 1");
            Assert.DoesNotContain("StoreSelectionPage", Shown());

            // A fresh start reads the saved properties, so Musterstadt must open at the in-house
            // url with no overlay.
            Start("franchise.json");
            Expect("store 1");
            Phone.Do("choose 1");
            Expect("web view: " + Musterstadt + "?orderTypeDetailsId=102&canLeaveInHouseOrder=false\n");
            Assert.DoesNotContain("Wo bist du?", Shown());
        }

        [Fact]
        public void QrButtonTellsTablesArticlesAndBonusCodesApart() {
            OpenMusterstadt();
            var scripts = new Dictionary<string, string> {
                ["Tisch 1"] = "window.location.href=\"" + Musterstadt + "?orderTypeDetailsId=101\"",
                ["Article_42"] = "goToArticleDetailsFromOR(\"42\")",
                ["GUTSCHEIN5"] = "addBonuscode(\"GUTSCHEIN5\")"
            };
            // Each code needs its own tap on button 3, the QR button, because a scan completes
            // only the scanner currently waiting.
            foreach(var code in scripts) {
                Phone.Do("tap 3");
                Phone.Do("scan " + code.Key);
                Expect(code.Value);
            }
            // Shown still covers all three scans here, so the cart trigger may come from any of
            // them.
            Expect("script: jQuery('#headerButtonCartLink a').trigger('click')");
            Seen();
            Phone.Do("tap 3");
            // An unknown table number and a cancelled scan must print no script; the sleep gives
            // late work time to print before the check.
            Phone.Do("scan {\"orderTypeDetailNumber\":9}");
            Phone.Do("tap 3");
            Phone.Do("scan");
            Thread.Sleep(1500);
            Assert.DoesNotContain("script", Shown());
        }

        [Fact]
        public void MenuBarButtonsHandScriptsAndSettingsShowsTheOverlayAgain() {
            OpenMusterstadt();
            Phone.Do("tap Online bestellen");
            Phone.Do("tap 1");
            Phone.Do("tap 2");
            Phone.Do("tap 4");
            Expect("showMobileMenu()}\nscript: if(!ko.components.Ub[\"comp-filter\"]");
            Expect("script: if(!ko.components.Ub[\"comp-cart\"]");
            Phone.Do("tap 3");
            Expect("scanner: open");
            Phone.Do("scan");
            Phone.Do("tap 5");
            // Nein matches the pending alert's cancel text, so it answers the alert rather than
            // tapping a button.
            Phone.Do("tap Nein");
            Assert.Contains("alert: Hinweis: Möchtest du doch woanders essen? [Ja] [Nein]", Shown());
            Assert.DoesNotContain("Wo bist du?", Shown());
            Phone.Do("tap 5");
            Phone.Do("tap Ja");
            Expect("label: Wo bist du?");
        }

        [Fact]
        public void LinksLeavingTheShopAreCancelledAndTheShopsOwnLoad() {
            OpenMusterstadt();
            Phone.Do("link https://example.org/");
            Expect("link cancelled in the web view: https://example.org/");
            // Shop pages, payment and captcha hosts, avoidLoading=true and tel: links must load,
            // while the foreign host above is cancelled.
            foreach(string url in new[] { Musterstadt + "artikel", "https://www.paypal.com/pay", "https://www.google.com/recaptcha/api", "https://js.stripe.com/v3", "https://example.org/?avoidLoading=true", "tel:0123" }) {
                Phone.Do("link " + url);
                Expect("web view loads: " + url);
            }
        }

        [Fact]
        public void ResumeAfterMoreThanAnHourRestartsFromTheSplash() {
            Start("franchise.json");
            Expect("store 1");
            Seen();
            Phone.Do("sleep");
            // resume 59 moves onSleepTime back 59 minutes, too little to restart; with 61 below,
            // the app must show the splash again.
            Phone.Do("resume 59");
            // A value that is not a DateTime makes Phone skip the shift, and the resume that
            // follows must not restart the app either.
            Application.Current.Properties["onSleepTime"] = "gestern";
            Phone.Do("resume");
            Assert.DoesNotContain("SplashScreen", Shown());
            Phone.Do("sleep");
            Phone.Do("resume 61");
            Expect("== SplashScreen\n");
        }

        [Fact]
        public void SplitViewLoadsTheChosenStoreBesideTheList() {
            // Built directly without Phone: tapping row 1, store B, must put B's url in the detail
            // web view and close the master pane.
            var f = new Franchise { stores = new List<Franchise.SingleStore> { new Franchise.SingleStore { city = "A", url = "http://a.example/" }, new Franchise.SingleStore { city = "B", url = "http://b.example/" } } };
            var page = new MainPageMultiStore(f);
            var list = (ListView)((ContentPage)page.Master).Content;
            list.NotifyRowTapped(1, list.TemplatedItems[1]);
            Assert.Equal("http://b.example/", ((UrlWebViewSource)((WebView)((ContentPage)page.Detail).Content).Source).Url);
            Assert.False(page.IsPresented);
        }
    }
}

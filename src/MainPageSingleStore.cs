/*
 * Shows one store's web shop in a WebView, with an optional native button bar and an order-mode
 * overlay. The constructor builds the start URL, keeps external links out of the WebView and picks
 * icon fonts. It then calls addMenuBar and addOverlay, which both fill the shared pageGrid. The
 * overlay lets the user choose in-house ordering, which runs the QR scanner, or the online shop
 * and an order type; most choices drive the loaded shop by injecting JavaScript. A scanned table
 * code saves storeId and order details in Application.Current.Properties, and the constructor and
 * back button read these to keep the user locked to that store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZXing.Mobile;
using ZXing;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using ScrollView = Xamarin.Forms.ScrollView;

namespace ShopApp
{
    public class MainPageSingleStore : ContentPage
    {
        Franchise franchise;
        WebView wv;
        string fontFamilyMenuIcon;
        string fontFamilyFilterIcon;
        string fontFamilyQRCodeIcon;
        string fontFamilyCartIcon;
        string fontFamilySettingsIcon;

        Store store;
        /// <summary>
        /// This is the page content; addMenuBar, addOverlay and the click handlers all add to it or
        /// remove from it, so they depend on its row layout.
        /// </summary>
        Grid pageGrid;
        Grid menuBarGrid;
        /// <summary>
        /// overlay holds the choice widgets, and scrollableOverlay wraps it and is what gets
        /// removed from pageGrid once a choice is made; each addOverlay call replaces both fields.
        /// </summary>
        StackLayout overlay;
        ScrollView scrollableOverlay;
        /// <summary>
        /// Raised by the back button when no in-house order locks the page; with no subscriber,
        /// back steps through WebView history instead.
        /// </summary>
        public event EventHandler goBack;
        public MainPageSingleStore(Franchise f, int storeIndex, Store s) {
            this.franchise = f;
            store = s;
            pageGrid = new Grid();

            Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            string url = "";
            // A saved in-house order for this same store reopens at its table. The indexer throws
            // if orderTypeDetailsId was never saved, and the catch then falls back to the plain
            // app URL.
            if(Application.Current.Properties.ContainsKey("isInHouseOrder") && Application.Current.Properties.ContainsKey("storeId") && Application.Current.Properties["storeId"].ToString() == store.storeId) {
                try {
                    url = f.stores[storeIndex].url + "?orderTypeDetailsId=" + Application.Current.Properties["orderTypeDetailsId"]?.ToString() + "&canLeaveInHouseOrder=false";
                } catch {
                    url = f.stores[storeIndex].url + "?app=true";
                }
            }
            else {
                url = f.stores[storeIndex].url + "?app=true";
            }

            wv = new WebView {
                Source = new UrlWebViewSource {
                    Url = url
                }
            };

            wv.BackgroundColor = Settings.barBackgroundColor;

            // Any http link outside the store URL, the fixed hosts and the words tested here is
            // handed to the system launcher and cancelled in the WebView. Matching is by substring
            // anywhere in the URL. A launcher or malformed-URL error is ignored, but navigation is
            // still cancelled.
            wv.Navigating += (sender, e) => {
                if(e.Url.StartsWith("http") && !e.Url.Contains(f.stores[storeIndex].url) && !e.Url.Contains("soltetix.de") && !e.Url.Contains("avoidLoading=true") && !e.Url.Contains("paypal") && !e.Url.Contains("recaptcha") && !e.Url.Contains("stripe.com")) {
                    try {
                        Launcher.OpenAsync(new Uri(e.Url));
                    }catch {

                    }
                    
                    e.Cancel = true;
                }
            };

            // iOS takes a font family name, while Android and UWP take a file#family reference.
            // Any store font other than the custom one tested here falls back to the FontAwesome
            // file, and on other platforms the fields stay null.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    fontFamilyMenuIcon = store.menuIconFont.ToLower() == "soltetix" ? "soltetix" : "Fontawesome";
                    fontFamilyFilterIcon = store.filterIconFont.ToLower() == "soltetix" ? "soltetix" : "Fontawesome";
                    fontFamilyQRCodeIcon = store.qrIconFont.ToLower() == "soltetix" ? "soltetix" : "Fontawesome";
                    fontFamilyCartIcon = store.cartIconFont.ToLower() == "soltetix" ? "soltetix" : "Fontawesome";
                    fontFamilySettingsIcon = "Fontawesome";
                    break;
                case Device.Android:
                    fontFamilyMenuIcon = store.menuIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyFilterIcon = store.filterIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyQRCodeIcon = store.qrIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyCartIcon = store.cartIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilySettingsIcon = "fontawesome-webfont.ttf#SolteTix";
                    break;
                case Device.UWP:
                    fontFamilyMenuIcon = store.menuIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyFilterIcon = store.filterIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyQRCodeIcon = store.qrIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilyCartIcon = store.cartIconFont.ToLower() == "soltetix" ? "soltetix.ttf#SolteTix" : "fontawesome-webfont.ttf#SolteTix";
                    fontFamilySettingsIcon = "fontawesome-webfont.ttf#SolteTix";
                    break;
            }
            // With the menu bar, addMenuBar places the WebView in row 0; without it the WebView is
            // the grid's only child and the grid has no row definitions.
            if(store.menuBarEnabled) {
                addMenuBar(f, store);
            }
            else {
                pageGrid.Children.Add(wv);
            }
            // This negates the lock test used for the URL, so the overlay is skipped only when a
            // saved in-house order belongs to this store.
            if(!Application.Current.Properties.ContainsKey("isInHouseOrder") || !Application.Current.Properties.ContainsKey("storeId") || Application.Current.Properties["storeId"].ToString() != store.storeId) {
                addOverlay();
            }

            BackgroundColor = Settings.barBackgroundColor;
            Content = pageGrid;
        }
        private async void addMenuBar(Franchise f, Store store) {
            // Menu, cart and settings are always shown, and filter and QR add one column each;
            // with both enabled there are 5 columns of 1/5 star.
            int menuBarChildColumns = 3;
            if(store.filterEnabled) {
                menuBarChildColumns++;
            }
            if(store.qrCodeButtonEnabled) {
                menuBarChildColumns++;
            }
            // Star heights 0.92 and 0.08 give the WebView 92% and the bar 8% of the page height.
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.92, GridUnitType.Star) });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.08, GridUnitType.Star) });

            menuBarGrid = new Grid {
                RowSpacing = 1,
                ColumnSpacing = 1,
                VerticalOptions = LayoutOptions.Center
            };
            for (int i = 0; i < menuBarChildColumns; i++) {
                menuBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0 / menuBarChildColumns, GridUnitType.Star) });
            }

            Color textColor = Settings.GetTextColorFromBackground(Settings.barBackgroundColor);
            
            Button menuButton = new Button {
                FontFamily = fontFamilyMenuIcon,
                Text = store.menuIconContent,
                FontSize = 25,
                TextColor = textColor,
                BackgroundColor = Settings.barBackgroundColor
            };
            menuButton.Clicked += MenuButton_Clicked;
            Button filterButton = new Button {
                FontFamily = fontFamilyFilterIcon,
                Text = store.filterIconContent,
                FontSize = 25,
                TextColor = textColor,
                BackgroundColor = Settings.barBackgroundColor
            };
            filterButton.Clicked += FilterButton_Clicked;
            Button qrCodeButton = new Button {
                FontFamily = fontFamilyQRCodeIcon,
                Text = store.qrIconContent,
                FontSize = 25,
                TextColor = textColor,
                BackgroundColor = Settings.barBackgroundColor
            };
            qrCodeButton.Clicked += QrCodeButton_Clicked;
            Button shoppingCartButton = new Button {
                FontFamily = fontFamilyCartIcon,
                Text = store.cartIconContent,
                FontSize = 25,
                TextColor = textColor,
                BackgroundColor = Settings.barBackgroundColor
            };
            shoppingCartButton.Clicked += ShoppingcartButton_Clicked;
            Button settingsButton = new Button {
                FontFamily = fontFamilySettingsIcon,
                Text = "\uf1de",
                FontSize = 25,
                TextColor = textColor,
                BackgroundColor = Settings.barBackgroundColor
            };
            settingsButton.Clicked += SettingsButton_Clicked;

            // c is the next free column after the menu button, and each optional button advances
            // it so cart and settings always close the row. With only QR enabled, QR takes column
            // 1, cart 2 and settings 3.
            int c = 1;
            menuBarGrid.Children.Add(menuButton, 0, 0);
            if(store.filterEnabled) {
                menuBarGrid.Children.Add(filterButton, c, 0);
                c++;
            }
            if(store.qrCodeButtonEnabled) {
                menuBarGrid.Children.Add(qrCodeButton, c, 0);
                c++;
            }
            menuBarGrid.Children.Add(shoppingCartButton, c, 0);
            c++;
            menuBarGrid.Children.Add(settingsButton, c, 0);

            pageGrid.Children.Add(wv, 0, 0);
            pageGrid.Children.Add(menuBarGrid, 0, 1);

        }
        private async void addOverlay() {
            // There is nothing to choose when neither in-house ordering nor the order-type overlay
            // is on, so the WebView stays as loaded.
            if(!store.isInHouseOrderActive && !store.orderTypeOverlayEnabled) {
                return;
            }
            overlay = new StackLayout {
                BackgroundColor = Settings.backgroundColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var style = new Style(typeof(Button)) {
                Setters = {
                    new Setter() { Property = Button.TextColorProperty, Value = Settings.GetTextColorFromBackground(Settings.backgroundColor) },
                    new Setter() { Property = Button.BorderColorProperty, Value = Settings.GetTextColorFromBackground(Settings.backgroundColor)},
                    new Setter() { Property = Button.BorderWidthProperty, Value = 2},
                    new Setter() { Property = Button.BackgroundColorProperty, Value = Settings.backgroundColor},
                    new Setter() { Property = Button.PaddingProperty, Value = new Thickness(0,30,0,30)},
                    new Setter() { Property = Button.MarginProperty, Value = new Thickness(20, 2, 20, 2)}
                }
            };
            // This replaces the whole app resource dictionary, dropping earlier app-level
            // resources, and a repeat call does not hit a duplicate key in Add. Both button
            // builders look up buttonStyle here, so this must run before either of them.
            Application.Current.Resources = new Xamarin.Forms.ResourceDictionary();
            Application.Current.Resources.Add("buttonStyle", style);

            Image logoImage = new Image {
                Source = ImageSource.FromResource("Logo.png")
            };
            overlay.Children.Add(logoImage);
            scrollableOverlay = new ScrollView {
                Content = overlay
            };
            // Spans column 0 and rows 0–1, covering both the WebView and the menu bar.
            pageGrid.Children.Add(scrollableOverlay, 0, 1, 0, 2);

            // With both modes active, the user is asked which one. Online only shows order-type
            // buttons when there are several types and the overlay is enabled; otherwise it loads
            // the first type, or the bare URL, and drops the overlay. In-house only shows the help
            // text and opens the scanner.
            if(store.isInHouseOrderActive && store.isOnlineShopActive) {
                addInHouseOrderButtons();
            }
            else if(store.isOnlineShopActive) {
                if(store.ordertypes != null && store.ordertypes.Count > 1 && store.orderTypeOverlayEnabled) {
                    addOrderTypeButtons();
                }
                else if(store.ordertypes != null && store.ordertypes.Count > 0) {
                    // The string converts to a URL source, and removing the overlay makes the page
                    // usable at once.
                    this.wv.Source = store.url + "?orderType=" + store.ordertypes.First().id;
                    pageGrid.Children.Remove(scrollableOverlay);
                }
                else {
                    this.wv.Source = store.url;
                    pageGrid.Children.Remove(scrollableOverlay);
                }
            }
            else if(store.isInHouseOrderActive) {
                await DisplayAlert("Hinweis", store.helpText, "Ok");
                await startQRScanner(true);
            }
        }
        private void addInHouseOrderButtons() {
            Label questionLabel = new Label {
                Text = "Wo bist du?",
                FontSize = 30,
                TextColor = Settings.GetTextColorFromBackground(Settings.backgroundColor),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Button inHouseButton = new Button {
                Text = store.inHouseOrderButtonText,
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["buttonStyle"]
            };
            // The overlay stays up here; only a scan that matches a table removes it.
            inHouseButton.Clicked += async (sender, e) => {
                await DisplayAlert("Hinweis", store.helpText, "Ok");
                await startQRScanner(true);
            };
            Button onlineShopButton = new Button {
                Text = store.onlineShopButtonText,
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["buttonStyle"]
            };
            // Removes its own label and buttons, then follows the same order-type rules as the
            // online-only branch of addOverlay. It navigates the already loaded page through
            // JavaScript instead of setting Source.
            onlineShopButton.Clicked += (sender, e) => {
                overlay.Children.Remove(questionLabel);
                overlay.Children.Remove(inHouseButton);
                overlay.Children.Remove(onlineShopButton);
                if(store.ordertypes != null && store.ordertypes.Count > 1 && store.orderTypeOverlayEnabled) {
                    addOrderTypeButtons();
                }
                else if(store.ordertypes != null && store.ordertypes.Count > 0) {
                    this.wv.Eval("window.location.href=\"" + store.url + "?orderType=" + store.ordertypes.First().id + "\"");
                    pageGrid.Children.Remove(scrollableOverlay);
                }
                else {
                    this.wv.Eval("window.location.href=\"" + store.url + "\"");
                    pageGrid.Children.Remove(scrollableOverlay);
                }
            };
            overlay.Children.Add(questionLabel);
            overlay.Children.Add(inHouseButton);
            overlay.Children.Add(onlineShopButton);
        }

        private void addOrderTypeButtons() {
            Label questionLabel = new Label {
                Text = "Ich möchte...",
                FontSize = 35,
                TextColor = Settings.GetTextColorFromBackground(Settings.backgroundColor),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            overlay.Children.Add(questionLabel);
            // Adds one button per order type, labelled by onlineshopHint when it is non-empty and
            // otherwise by name.
            foreach(Store.OrderType ot in store.ordertypes) {
                Button orderTypeButton = new Button {
                    Text = (ot.onlineshopHint != null && ot.onlineshopHint != "" ? ot.onlineshopHint : ot.name),
                    FontSize = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = (Style)Application.Current.Resources["buttonStyle"]
                };
                orderTypeButton.Clicked += (sender, e) => {
                    try {
                        // The type is found again by comparing its computed label with the button
                        // text, so with duplicate labels the first match wins. If nothing matches,
                        // .id on null throws and the catch loads the first order type.
                        this.wv.Eval("window.location.href=\"" + store.url + "?orderType=" + store.ordertypes.FirstOrDefault(odt => (odt.onlineshopHint != null && odt.onlineshopHint != "" ? odt.onlineshopHint : odt.name) == orderTypeButton.Text).id + "\"");
                    }
                    catch {
                        this.wv.Eval("window.location.href=\"" + store.url + "?orderType=" + store.ordertypes.First().id + "\"");
                    }
                    pageGrid.Children.Remove(scrollableOverlay);
                };
                overlay.Children.Add(orderTypeButton);
            }
        }
        private void ShoppingcartButton_Clicked(object sender, EventArgs e) {
            // Toggles the shop's cart view: a falsy show() on the cart component routes into the
            // cart, otherwise it leaves it.
            this.wv.Eval("if(!ko.components.Ub[\"comp-cart\"].viewModel.instance.show()) { ko.components.Ub[\"comp-cart\"].viewModel.instance.app.routeViewModel('cart', RouteParam.RELATIVE, undefined, undefined, false)} else { ko.components.Ub[\"comp-cart\"].viewModel.instance.app.routeViewModel('cart', RouteParam.LEAVE, undefined, undefined, false)}");
        }
        private async void SettingsButton_Clicked(object sender, EventArgs e) {
            // Yes re-runs addOverlay, which builds a fresh overlay over the current page.
            if(await DisplayAlert("Hinweis", "Möchtest du doch woanders essen?", "Ja","Nein")) {
                addOverlay();
            }

        }
        private void MenuButton_Clicked(object sender, EventArgs e) {
            // A mobile menu at left offset 0 is treated as open and closed; any other offset opens
            // it.
            this.wv.Eval("if(jQuery('#mobile-menu').offset().left == 0) {MobileMenuViewModelBigPicture.prototype.closeMobileMenu()} else {MobileMenuViewModelBigPicture.prototype.showMobileMenu()}");
        }
        private async void QrCodeButton_Clicked(object sender, EventArgs e) {
            await startQRScanner(false);
        }
        /// <summary>
        /// When initInHouseOrder is true, article codes are not opened as articles and the skip for
        /// texts over 15 characters is bypassed. Unmatched codes then end in the bonus-code branch.
        /// </summary>
        private async Task startQRScanner(bool initInHouseOrder) {
            try {
                var scanner = new MobileBarcodeScanner();
                var result = await scanner.Scan();
                OrderTypeDetailQrCode qrCode = null;
                try {
                    // Only table codes are JSON; any other text, or a null result, throws here and
                    // leaves qrCode null.
                    qrCode = JsonConvert.DeserializeObject<OrderTypeDetailQrCode>(result.Text);
                }
                catch {

                }
                if(result != null) {
                    // Branches are tried in order: article code, JSON table code matched by
                    // orderTypeDetailNumber, plain table name, ignored long text, and anything
                    // else as a bonus code.
                    if(result.Text.StartsWith("Article_") && !initInHouseOrder) {
                        // Takes the text between the first and second underscore, so Article_42
                        // gives 42. SerializeObject turns it into a quoted, escaped JavaScript
                        // string literal.
                        string articleId = result.Text.Split('_')[1];
                        try {
                            this.wv.Eval("ko.components.Ub[\"comp-articles\"].viewModel.instance.goToArticleDetailsFromOR(" + JsonConvert.SerializeObject(articleId) + ")");

                        }
                        catch {

                        }
                    }
                    else if(store.tables != null && store.isInHouseOrderActive && store.tables.Count > 0 && qrCode != null && store.tables.FirstOrDefault(t => t.orderTypeDetailNumber == qrCode.orderTypeDetailNumber) != null) {
                        try {
                            Store.Table table = store.tables.FirstOrDefault(t => t.orderTypeDetailNumber == qrCode.orderTypeDetailNumber);
                            // The constructor and OnBackButtonPressed test these saved keys.
                            // isInHouseOrder is written only when the code says true, but the
                            // later checks test only for the storeId and isInHouseOrder keys.
                            // SavePropertiesAsync persists them across restarts.
                            Application.Current.Properties["orderTypeDetailsId"] = table.orderTypeDetailsId;
                            if(qrCode.isInHouseOrder) {
                                Application.Current.Properties["isInHouseOrder"] = qrCode.isInHouseOrder;
                            }
                            Application.Current.Properties["storeId"] = store.storeId;
                            await Application.Current.SavePropertiesAsync();
                            // This is the same URL the constructor builds when it finds these
                            // saved keys.
                            this.wv.Eval("window.location.href=\"" + store.url + "?orderTypeDetailsId=" + table.orderTypeDetailsId + "&canLeaveInHouseOrder=false\"");
                            pageGrid.Children.Remove(scrollableOverlay);
                        }
                        catch {

                        }

                    }
                    else if(store.tables != null && store.isInHouseOrderActive && store.tables.Count > 0 && store.tables.FirstOrDefault(t => t.name == result.Text) != null) {
                        try {
                            Store.Table table = store.tables.FirstOrDefault(t => t.name == result.Text);
                            // A table matched by name only loads its order details; nothing is
                            // saved, so the page is not locked to the store.
                            this.wv.Eval("window.location.href=\"" + store.url + "?orderTypeDetailsId=" + table.orderTypeDetailsId + "\"");
                            pageGrid.Children.Remove(scrollableOverlay);
                        }
                        catch {

                        }
                    }
                    else if(result.Text.Length > 15 && !initInHouseOrder) {

                    }
                    else {
                        try {
                            // Treats the text as a bonus code: it adds the code to the cart, waits
                            // 1000 ms, then clicks the lightbox header link and the header cart
                            // link through jQuery.
                            this.wv.Eval("ko.components.Ub[\"comp-cart\"].viewModel.instance.addBonuscode(" + JsonConvert.SerializeObject(result.Text) + ")");
                            await Task.Delay(1000);
                            this.wv.Eval("jQuery('#cart .lightboxHeaderLink').trigger('click')");
                            this.wv.Eval("jQuery('#headerButtonCartLink a').trigger('click')");
                        }
                        catch {

                        }
                    }
                }

            }
            catch(Exception ex) {
                // Errors from creating or running the scanner are shown with their message; errors
                // inside the branches are swallowed by their own catches.
                await DisplayAlert("Fehler", ex.Message, "Ok");
            }
        }

        private void FilterButton_Clicked(object sender, EventArgs e) {
            // Same toggle as the cart button, applied to the shop's filter component.
            this.wv.Eval("if(!ko.components.Ub[\"comp-filter\"].viewModel.instance.show()) { ko.components.Ub[\"comp-filter\"].viewModel.instance.app.routeViewModel('filter', RouteParam.RELATIVE, undefined, undefined, false)} else { ko.components.Ub[\"comp-filter\"].viewModel.instance.app.routeViewModel('filter', RouteParam.LEAVE, undefined, undefined, false)}");
        }

        /// <summary>
        /// Always returns true, so the platform never handles back itself. A locked in-house order
        /// ignores it, a goBack subscriber decides what happens, and without one the WebView steps
        /// back.
        /// </summary>
        protected override Boolean OnBackButtonPressed() {
            if(Application.Current.Properties.ContainsKey("isInHouseOrder") && Application.Current.Properties.ContainsKey("storeId") && Application.Current.Properties["storeId"].ToString() == store.storeId) {
                return true;
            }
            else if(goBack != null) {
                goBack(this, new EventArgs());
            }
            else {
                this.wv.GoBack();
            }
            return true;
        }
        public Color getTextColorFromBackground(Color c) {
            // Gives the same result as Settings.GetTextColorFromBackground, since multiplying the
            // root by 255 equals scaling each 0–1 channel by 255 inside it.
            if(Math.Sqrt(0.241 * c.R * c.R + 0.691 * c.G * c.G + 0.068 * c.B * c.B) * 255 < 130) {
                return Color.White;
            }
            else {
                return Color.Black;
            }
        }
    }
    /// <summary>
    /// This is the JSON shape of a table QR code; Json.NET fills these properties by name, and a
    /// code without them leaves 0 and false.
    /// </summary>
    public class OrderTypeDetailQrCode {
        public int orderTypeDetailNumber { get; set; }
        public bool isInHouseOrder { get; set; }
    }
}

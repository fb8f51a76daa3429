// Stand-in for the phone: the Android head of Xamarin.Forms and its renderers, which are not served
// and need a device. It sets Forms going, shows App.MainPage as text, prints the alerts and the
// scripts handed to the web view, and forwards what the user types: choose, tap, link, scan, back,
// sleep, resume and quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Mobile;

namespace ShopApp.PhoneHost
{
    public static class Phone {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly HashSet<WebView> webViews = new HashSet<WebView>();
        static Thread uiThread;
        static int pending;
        static App app;
        static AlertArguments alert;
        static string shown;

        public static void Main(string[] args) {
            Init();
            Start(args[0]);
            string line;
            while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
                Do(line);
            }
        }

        /// <summary>
        /// Sets Xamarin.Forms going as a platform's Forms.Init does, on a UI thread of its own.
        /// </summary>
        public static void Init() {
            if(uiThread != null) {
                return;
            }
            var platform = new Platform();
            Device.PlatformServices = platform;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            DependencyService.RegisterSingleton<IDeserializer>(platform);
            MessagingCenter.Subscribe<Page, AlertArguments>(platform, Page.AlertSignalName, (page, args) => {
                Console.WriteLine("alert: " + args.Title + ": " + args.Message + (args.Accept != null ? " [" + args.Accept + "]" : "") + " [" + args.Cancel + "]");
                // An alert with only a cancel button is answered false at once here; only one with
                // an accept button waits for a tap command. On Android, Xamarin.Forms shows a
                // dialog and waits for the user either way.
                if(args.Accept == null) {
                    args.SetResult(false);
                }
                else {
                    alert = args;
                }
            });
            uiThread = new Thread(() => {
                SynchronizationContext.SetSynchronizationContext(new UiContext());
                foreach(Action action in queue.GetConsumingEnumerable()) {
                    try {
                        action();
                        Render();
                    }
                    catch(Exception e) {
                        Console.WriteLine("error: " + e);
                    }
                    Interlocked.Decrement(ref pending);
                }
            }) { IsBackground = true };
            uiThread.Start();
        }

        /// <summary>
        /// Starts the app against the franchise at franchiseJsonUrl, as the phone does on a tap on its icon.
        /// </summary>
        public static void Start(string franchiseJsonUrl) {
            Post(() => {
                Settings.FranchiseJsonUrl = franchiseJsonUrl;
                alert = null;
                App started = new App();
                app = started;
                started.PropertyChanged += (sender, e) => {
                    if(sender == app && e.PropertyName == nameof(Application.MainPage)) {
                        Show();
                    }
                };
                Show();
            });
        }

        /// <summary>
        /// Runs one typed command on the UI thread and waits until the app has nothing left to do
        /// but wait for the network, a timer or the user.
        /// </summary>
        public static void Do(string command) {
            string[] words = command.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1] : null;
            Post(() => {
                Page page = app.MainPage;
                switch(words[0]) {
                    case "choose":
                        var list = Elements(page).OfType<ListView>().First();
                        var cells = list.TemplatedItems.ToList();
                        int row = int.TryParse(arg, out int n) ? n - 1 : cells.FindIndex(cell => ((TextCell)cell).Text == arg);
                        list.NotifyRowTapped(row, cells[row]);
                        break;
                    case "tap":
                        if(alert != null && (arg == alert.Accept || arg == alert.Cancel)) {
                            var answered = alert;
                            alert = null;
                            answered.SetResult(arg == answered.Accept);
                        }
                        else {
                            var buttons = Elements(page).OfType<Button>().ToList();
                            var button = int.TryParse(arg, out int b) ? buttons[b - 1] : buttons.First(x => x.Text == arg);
                            ((IButtonController)button).SendClicked();
                        }
                        break;
                    case "link":
                        var wv = Elements(page).OfType<WebView>().First();
                        // Only the Navigating event is raised and its Cancel flag reported;
                        // nothing is loaded afterwards, whereas a real web view goes on to load
                        // the link unless the event was cancelled.
                        var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, wv.Source, arg);
                        ((IWebViewController)wv).SendNavigating(navigating);
                        Console.WriteLine(navigating.Cancel ? "link cancelled in the web view: " + arg : "web view loads: " + arg);
                        break;
                    case "scan":
                        if(!MobileBarcodeScanner.CodeRead(arg)) {
                            Console.WriteLine("scanner: not open");
                        }
                        break;
                    case "back":
                        // Here the app keeps running after this line is printed, whereas on
                        // Android an unhandled back press lets the activity finish.
                        if(!page.SendBackButtonPressed()) {
                            Console.WriteLine("back: the app closes");
                        }
                        break;
                    case "sleep":
                        app.SendSleep();
                        break;
                    case "resume":
                        // "resume MINUTES": the phone wakes that many minutes after it went to sleep.
                        if(arg != null && app.Properties.TryGetValue("onSleepTime", out object t) && t is DateTime) {
                            app.Properties["onSleepTime"] = ((DateTime)t).AddMinutes(-int.Parse(arg));
                        }
                        app.SendResume();
                        break;
                    default:
                        Console.WriteLine("commands: choose N|CITY, tap N|TEXT, link URL, scan [TEXT], back, sleep, resume [MINUTES], quit");
                        break;
                }
            });
            while(Volatile.Read(ref pending) > 0) {
                Thread.Sleep(10);
            }
        }

        // As a renderer does: the page is shown, then enabled, which lets its waiting alerts through.
        static void Show() {
            Render();
            app.MainPage.IsPlatformEnabled = true;
        }

        static void Post(Action action) {
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        static IEnumerable<Element> Elements(Element e) {
            yield return e;
            foreach(Element child in ((IElementController)e).LogicalChildren) {
                foreach(Element d in Elements(child)) {
                    yield return d;
                }
            }
        }

        // Prints the current page whenever it looks different, as the screen would show it.
        static void Render() {
            if(app?.MainPage == null) {
                return;
            }
            var text = new StringBuilder("== " + app.MainPage.GetType().Name + "\n");
            int buttons = 0;
            foreach(Element e in Elements(app.MainPage)) {
                if(e is WebView wv) {
                    if(webViews.Add(wv)) {
                        ((IWebViewController)wv).EvalRequested += (sender, args) => Console.WriteLine("script: " + args.Script);
                        ((IWebViewController)wv).GoBackRequested += (sender, args) => Console.WriteLine("web view: back");
                    }
                    text.Append("web view: " + (wv.Source as UrlWebViewSource)?.Url + "\n");
                }
                else if(e is Image) {
                    text.Append("image\n");
                }
                else if(e is Label label) {
                    text.Append("label: " + label.Text + "\n");
                }
                else if(e is Button button) {
                    text.Append("button " + ++buttons + ": " + Escaped(button.Text) + "\n");
                }
                else if(e is ListView list) {
                    int row = 0;
                    foreach(TextCell cell in list.TemplatedItems) {
                        text.Append("store " + ++row + ": " + cell.Text + "\n");
                    }
                }
            }
            if(text.ToString() != shown) {
                shown = text.ToString();
                Console.Write(shown);
            }
        }

        // Icon glyphs of the menu bar, shown by their code.
        static string Escaped(string s) {
            return string.Concat(s.Select(c => c >= '\ue000' && c <= '\uf8ff' ? "\\u" + ((int)c).ToString("x4") : c.ToString()));
        }

        class UiContext : SynchronizationContext {
            public override void Post(SendOrPostCallback d, object state) {
                Phone.Post(() => d(state));
            }
        }

        class PhoneInfo : DeviceInfo {
            /// <summary>
            /// The screen sizes are fixed values here, not read from a device.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        // What the platform hands Forms; the properties are kept in memory for the run.
        class Platform : IPlatformServices, ISystemResourcesProvider, IDeserializer {
            IDictionary<string, object> saved = new Dictionary<string, object>();

            public bool IsInvokeRequired => Thread.CurrentThread != uiThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The theme is always Light here, whatever the device is set to.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Every named font size is 14 here, whatever size is asked for, while Android gives
            /// each NamedSize its own size.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Animations need a ticker and fail here with NotSupportedException. So do timers,
            /// opening a URI, hashing, image stream downloads, isolated storage, quitting and
            /// native sizing below, all of which Android carries out.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();

            public IResourceDictionary GetSystemResources() => new ResourceDictionary();

            public Task<IDictionary<string, object>> DeserializePropertiesAsync() {
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(saved));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties) {
                saved = new Dictionary<string, object>(properties);
                return Task.CompletedTask;
            }
        }
    }
}

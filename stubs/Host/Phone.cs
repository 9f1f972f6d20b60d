// Stands in for the phone itself: runs the app's Xamarin.Forms pages with no renderer on its own
// UI thread, shows and lays out pages as the Android platform would (appearing, disappearing,
// sizes), holds alerts open until answered, and takes a user's taps, typing and back button.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    public sealed class Phone : IDisposable
    {
        /// <summary>The screen, in device-independent units.</summary>
        public const double ScreenWidth = 360;
        public const double ScreenHeight = 640;

        static readonly TimeSpan UiTimeout = TimeSpan.FromSeconds(30);
        static readonly TimeSpan IdleCap = TimeSpan.FromSeconds(10);
        static readonly TimeSpan TimerHorizon = TimeSpan.FromMilliseconds(200);
        static readonly TimeSpan StableFor = TimeSpan.FromMilliseconds(300);
        static readonly TimeSpan StableWhileAsyncRuns = TimeSpan.FromSeconds(3);

        static readonly object s_startLock = new object();
        static readonly object s_subscriber = new object();
        static bool s_installed;
        static Phone s_current;

        readonly UiThread _ui;
        readonly Action<string> _onOpen;
        readonly List<object> _alerts = new List<object>();
        readonly List<string> _opened = new List<string>();
        readonly ConditionalWeakTable<ItemsView, ItemViewCache> _itemViews = new ConditionalWeakTable<ItemsView, ItemViewCache>();
        readonly ConditionalWeakTable<Cell, object> _shownCells = new ConditionalWeakTable<Cell, object>();
        readonly ConditionalWeakTable<WebView, string> _loadedPages = new ConditionalWeakTable<WebView, string>();
        List<Page> _shown = new List<Page>();
        Application _app;
        volatile bool _closed;
        bool _disposed;

        Phone(Action<string> onOpen)
        {
            _onOpen = onOpen;
            _ui = new UiThread("Phone UI thread");
            _ui.AfterEachItem = SyncPages;
        }

        /// <summary>The phone's position for the app's IMyLocation; null: RALRIVEL_PHONE_LOCATION, else 38.5816, -121.4944.</summary>
        public static (double Latitude, double Longitude)? Location { get; set; }

        internal static Phone Current => Volatile.Read(ref s_current);

        internal static UiThread CurrentUi => Current?._ui;

        /// <summary>The app that runs on this phone.</summary>
        public Application App => _app;

        /// <summary>The app closed itself (IAppHelper.CloseApp, Application.Quit) or was left with the back button.</summary>
        public bool Closed => _closed;

        /// <summary>Every URI the app asked the phone to open, in order.</summary>
        public IReadOnlyList<string> Opened
        {
            get
            {
                lock (_opened)
                {
                    return _opened.ToList();
                }
            }
        }

        /// <summary>The open alert's text (title, message, buttons), or null.</summary>
        public string Alert
        {
            get
            {
                lock (_alerts)
                {
                    return _alerts.Count == 0 ? null : Describe(_alerts[_alerts.Count - 1]);
                }
            }
        }

        /// <summary>The title of the page shown.</summary>
        public string Title => _closed ? "closed" : _ui.Invoke(() => Read().Title, UiTimeout);

        public static Phone Start(Func<Application> createApp)
        {
            return Start(createApp, null);
        }

        /// <summary>Starts the app; <paramref name="onOpen"/> hears each URI the app opens, when it does.</summary>
        public static Phone Start(Func<Application> createApp, Action<string> onOpen)
        {
            if (createApp == null)
            {
                throw new ArgumentNullException(nameof(createApp));
            }
            lock (s_startLock)
            {
                Current?.Dispose();
                Install();
                ResetMessaging();
                DeviceServices.Register();
                var phone = new Phone(onOpen);
                Volatile.Write(ref s_current, phone);
                try
                {
                    phone._ui.Invoke(() =>
                    {
                        Application.ClearCurrent();
                        Ticker.SetDefault(null);
                        Application app = createApp();
                        if (app == null)
                        {
                            throw new InvalidOperationException("createApp returned no Application.");
                        }
                        phone._app = app;
                        Application.SetCurrentApplication(app);
                        // Forms raises DescendantAdded for an added element and for each element inside it.
                        app.DescendantAdded += (sender, e) => Enable(e.Element);
                        app.ModalPushing += (sender, e) => EnableTree(e.Modal);
                        app.SendStart();
                    }, UiTimeout);
                    phone.WaitIdle();
                }
                catch
                {
                    phone.Dispose();
                    throw;
                }
                return phone;
            }
        }

        /// <summary>The current screen as text.</summary>
        public string Screen()
        {
            if (_closed)
            {
                return "== closed ==";
            }
            return _ui.Invoke(() => Read().Text, UiTimeout);
        }

        /// <summary>Types into an Entry or Editor (by name or placeholder), a DatePicker ("MM/dd/yyyy"), a Picker (item text) or a Slider.</summary>
        public void Type(string nameOrPlaceholder, string text)
        {
            Act(screen =>
            {
                Input input = FindInput(screen, nameOrPlaceholder);
                return () => input.Set(text ?? "");
            });
        }

        /// <summary>Presses the keyboard's Enter (Done) key in an Entry or Editor (its Completed event and ReturnCommand).</summary>
        public void Enter(string nameOrPlaceholder)
        {
            Act(screen => FindInput(screen, nameOrPlaceholder).Submit ?? throw new HostException("\"" + nameOrPlaceholder + "\" has no Enter key."));
        }

        /// <summary>Taps a button, tappable view, span, toolbar item, switch, list row or map pin by name or shown text.</summary>
        public void Tap(string nameOrText)
        {
            Act(screen =>
            {
                if (Alert != null)
                {
                    throw new HostException("An alert is open (answer it first): " + Alert);
                }
                Target target = Find(screen.Targets, t => t.Keys, nameOrText) ?? Find(screen.Targets, t => t.Inner, nameOrText);
                if (target == null)
                {
                    if (screen.Untappable.Contains(nameOrText))
                    {
                        throw new HostException("\"" + nameOrText + "\" is on screen but nothing there takes a tap.");
                    }
                    throw new HostException("Nothing called \"" + nameOrText + "\" to tap on screen:\n" + screen.Text);
                }
                if (target.Refusal != null)
                {
                    throw new HostException("\"" + nameOrText + "\" " + target.Refusal + ".");
                }
                return target.Do;
            });
        }

        /// <summary>Taps the n-th (1-based) row of the first list (ListView or CollectionView) on screen.</summary>
        public void Row(int n)
        {
            Act(screen =>
            {
                List<Target> rows = screen.RowLists.FirstOrDefault();
                if (rows == null)
                {
                    throw new HostException("No list on screen:\n" + screen.Text);
                }
                if (n < 1 || n > rows.Count)
                {
                    throw new HostException("The list has " + rows.Count + " rows; there is no row " + n + ".");
                }
                Target row = rows[n - 1];
                if (row.Refusal != null)
                {
                    throw new HostException("Row " + n + " " + row.Refusal + ".");
                }
                return row.Do;
            });
        }

        /// <summary>Opens or closes the side menu.</summary>
        public void Menu()
        {
            Act(screen =>
            {
                FlyoutPage flyout = ShownChain().OfType<FlyoutPage>().LastOrDefault();
                if (flyout == null || flyout.Flyout == null)
                {
                    throw new HostException("No side menu on this screen.");
                }
                return () => flyout.IsPresented = !flyout.IsPresented;
            });
        }

        /// <summary>The hardware back button: closes an open alert or menu, else asks the shown page.</summary>
        public void Back()
        {
            Act(screen => () =>
            {
                object alert = TopAlert();
                if (alert != null)
                {
                    Close(alert, null);
                    return;
                }
                FlyoutPage flyout = ShownChain().OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
                if (flyout != null)
                {
                    flyout.IsPresented = false;
                    return;
                }
                Page top = TopPage();
                if (top != null && !top.SendBackButtonPressed())
                {
                    // Android finishes the activity: the app is left.
                    _app.SendSleep();
                    _closed = true;
                }
            });
        }

        /// <summary>Closes the open alert or action sheet with the button that has that text.</summary>
        public void Answer(string button)
        {
            Act(screen =>
            {
                object alert = TopAlert();
                if (alert == null)
                {
                    throw new HostException("No alert is open.");
                }
                List<string> buttons = Buttons(alert);
                string chosen = buttons.FirstOrDefault(b => b == button)
                    ?? buttons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
                if (chosen == null)
                {
                    throw new HostException("The alert has no button \"" + button + "\": " + Describe(alert));
                }
                return () => Close(alert, chosen);
            });
        }

        /// <summary>The app goes to the background (Application.OnSleep, and Properties saved).</summary>
        public void Sleep()
        {
            Act(screen => () => _app.SendSleep());
        }

        /// <summary>The app comes back to the foreground (Application.OnResume).</summary>
        public void Resume()
        {
            Act(screen => () => _app.SendResume());
        }

        /// <summary>The camera sees that barcode (UPC-A): true when a scanning scanner view on screen took it.</summary>
        public bool Scan(string digits)
        {
            bool taken = false;
            Act(screen =>
            {
                ZXingScannerView scanner = screen.Scanners.FirstOrDefault(s => s.IsScanning && s.IsAnalyzing) ?? screen.Scanners.FirstOrDefault();
                if (scanner == null)
                {
                    return () => { };
                }
                return () => taken = scanner.RaiseScanResult(new ZXing.Result(digits, null, null, ZXing.BarcodeFormat.UPC_A));
            });
            return taken;
        }

        /// <summary>Lets the app run that long, then until it is idle.</summary>
        public void Wait(double seconds)
        {
            ThrowIfClosed();
            Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, seconds)));
            WaitIdle();
        }

        /// <summary>Waits until the screen shows <paramref name="text"/> (then until idle); else throws with the screen.</summary>
        public void WaitFor(string text, double timeoutSeconds = 10)
        {
            ThrowIfClosed();
            var clock = Stopwatch.StartNew();
            while (true)
            {
                ThrowIfAppFailed();
                string screen = Screen();
                if (screen.Contains(text))
                {
                    WaitIdle();
                    return;
                }
                if (_closed || clock.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    throw new TimeoutException("The screen did not show \"" + text + "\" within " + timeoutSeconds + " s. It shows:\n" + screen);
                }
                Thread.Sleep(25);
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            Interlocked.CompareExchange(ref s_current, null, this);
            _ui.Dispose();
            if (_app != null && Application.Current == _app)
            {
                Application.ClearCurrent();
            }
            lock (_alerts)
            {
                _alerts.Clear();
            }
        }

        // ---- what the platform does ----

        static void Install()
        {
            if (s_installed)
            {
                return;
            }
            s_installed = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
        }

        /// <summary>
        /// A new start is a new process on a phone: nothing the previous app subscribed to MessagingCenter is
        /// left (Forms' own ClearSubscribers, internal), and the phone listens again for alerts and action sheets.
        /// </summary>
        static void ResetMessaging()
        {
            typeof(MessagingCenter).GetMethod("ClearSubscribers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
            MessagingCenter.Subscribe<Page, AlertArguments>(s_subscriber, Page.AlertSignalName, (page, args) => Current?.Open(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(s_subscriber, Page.ActionSheetSignalName, (page, args) => Current?.Open(args));
        }

        internal void RecordOpened(Uri uri)
        {
            string text = uri.OriginalString;
            lock (_opened)
            {
                _opened.Add(text);
            }
            _onOpen?.Invoke(text);
        }

        internal void CloseApp()
        {
            _closed = true;
            _ui.Dispose();
        }

        internal ItemViewCache ItemViews(ItemsView view)
        {
            return _itemViews.GetValue(view, _ => new ItemViewCache());
        }

        /// <summary>A list cell is shown: it appears once, as the list renderer makes it appear.</summary>
        internal void CellShown(Cell cell)
        {
            if (!_shownCells.TryGetValue(cell, out _))
            {
                _shownCells.Add(cell, null);
                cell.SendAppearing();
            }
        }

        /// <summary>
        /// A web view on screen loads its URL once per URL, as the Android renderer does: Navigating
        /// (the app may cancel it, say to open the URL in the browser), then Navigated.
        /// </summary>
        internal void WebViewShown(WebView web)
        {
            string url = (web.Source as UrlWebViewSource)?.Url;
            if (url == null || (_loadedPages.TryGetValue(web, out string loaded) && loaded == url))
            {
                return;
            }
            _loadedPages.AddOrUpdate(web, url);
            WebViewSource source = web.Source;
            _ui.Post(() =>
            {
                var controller = (IWebViewController)web;
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                controller.SendNavigating(navigating);
                if (!navigating.Cancel)
                {
                    controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
                }
            });
        }

        /// <summary>The pin whose info window is open (after a tap on the pin), or null.</summary>
        internal Pin OpenInfoWindow { get; private set; }

        /// <summary>A tap on a pin opens its info window (unless a handler keeps it closed); a tap on the open one taps the window.</summary>
        internal void TapPin(Pin pin)
        {
            if (OpenInfoWindow == pin)
            {
                if (pin.SendInfoWindowClick())
                {
                    OpenInfoWindow = null;
                }
                return;
            }
            OpenInfoWindow = pin.SendMarkerClick() ? null : pin;
        }

        object TopAlert()
        {
            lock (_alerts)
            {
                return _alerts.LastOrDefault();
            }
        }

        void Open(object alert)
        {
            lock (_alerts)
            {
                _alerts.Add(alert);
            }
        }

        void Close(object alert, string button)
        {
            lock (_alerts)
            {
                _alerts.Remove(alert);
            }
            switch (alert)
            {
                case AlertArguments a:
                    a.SetResult(button != null && button == a.Accept);
                    break;
                case ActionSheetArguments s:
                    s.SetResult(button ?? s.Cancel);
                    break;
            }
        }

        static List<string> Buttons(object alert)
        {
            var buttons = new List<string>();
            switch (alert)
            {
                case AlertArguments a:
                    buttons.Add(a.Accept);
                    buttons.Add(a.Cancel);
                    break;
                case ActionSheetArguments s:
                    buttons.AddRange(s.Buttons ?? Enumerable.Empty<string>());
                    buttons.Add(s.Destruction);
                    buttons.Add(s.Cancel);
                    break;
            }
            return buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
        }

        /// <summary>"title: message [button] [button]".</summary>
        static string Describe(object alert)
        {
            string title = null, message = null;
            switch (alert)
            {
                case AlertArguments a:
                    title = a.Title;
                    message = a.Message;
                    break;
                case ActionSheetArguments s:
                    title = s.Title;
                    break;
            }
            string text = (ScreenReader.Clean(title) ?? "") + ":";
            if (ScreenReader.Clean(message) != null)
            {
                text += " " + ScreenReader.Clean(message);
            }
            foreach (string button in Buttons(alert))
            {
                text += " [" + button + "]";
            }
            return text;
        }

        /// <summary>The top of the modal stack, else the main page.</summary>
        Page TopPage()
        {
            if (_app == null)
            {
                return null;
            }
            IReadOnlyList<Page> modals = _app.NavigationProxy?.ModalStack;
            if (modals != null && modals.Count > 0)
            {
                return modals[modals.Count - 1];
            }
            return _app.MainPage;
        }

        /// <summary>The pages shown, outermost first: the top page and, inside it, each container's current page.</summary>
        List<Page> ShownChain()
        {
            Page top = TopPage();
            return top == null ? new List<Page>() : Chain(top);
        }

        internal static List<Page> Chain(Page page)
        {
            var chain = new List<Page>();
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                if (page is FlyoutPage flyout)
                {
                    page = flyout.Detail;
                }
                else if (page is IPageContainer<Page> container)
                {
                    page = container.CurrentPage;
                }
                else
                {
                    page = null;
                }
            }
            return chain;
        }

        /// <summary>Every page on screen: the shown chain and the side menus' pages (drawn beside their detail).</summary>
        List<Page> PagesOnScreen()
        {
            var pages = new List<Page>();
            foreach (Page page in ShownChain())
            {
                pages.Add(page);
                if (page is FlyoutPage flyout && flyout.Flyout != null)
                {
                    foreach (Page menuPage in Chain(flyout.Flyout))
                    {
                        if (!pages.Contains(menuPage))
                        {
                            pages.Add(menuPage);
                        }
                    }
                }
            }
            return pages;
        }

        /// <summary>
        /// After every UI work item: pages that left the screen disappear, pages that came on it are
        /// enabled, appear and get the screen's size, as the Android renderers do.
        /// </summary>
        void SyncPages()
        {
            if (_app == null || _closed)
            {
                return;
            }
            for (int round = 0; round < 20; round++)
            {
                List<Page> now = PagesOnScreen();
                List<Page> gone = _shown.Where(p => !now.Contains(p)).Reverse().ToList();
                List<Page> fresh = now.Where(p => !_shown.Contains(p)).ToList();
                if (gone.Count == 0 && fresh.Count == 0)
                {
                    break;
                }
                _shown = now;
                foreach (Page page in gone)
                {
                    page.SendDisappearing();
                }
                foreach (Page page in fresh)
                {
                    EnableTree(page);
                    page.SendAppearing();
                }
            }
            var screen = new Rectangle(0, 0, ScreenWidth, ScreenHeight);
            foreach (Page page in _shown.ToList())
            {
                if (page is FlyoutPage flyout)
                {
                    var controller = (IFlyoutPageController)flyout;
                    controller.FlyoutBounds = screen;
                    controller.DetailBounds = screen;
                    if (flyout.Flyout == null || flyout.Detail == null)
                    {
                        continue;
                    }
                }
                if (page.Bounds != screen)
                {
                    page.Layout(screen);
                }
            }
        }

        /// <summary>
        /// Marks the element as having a native view (VisualElement.IsPlatformEnabled), which a renderer
        /// would do: Forms holds back alerts, action sheets and layout for elements without one.
        /// </summary>
        static void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
            }
        }

        static void EnableTree(Element element)
        {
            if (element == null)
            {
                return;
            }
            Enable(element);
            foreach (Element descendant in element.Descendants().ToList())
            {
                Enable(descendant);
            }
        }

        ScreenReader Read()
        {
            var reader = new ScreenReader(this);
            List<Page> chain = ShownChain();
            if (chain.Count == 0)
            {
                reader.Lines.Add("== (no page) ==");
                return reader;
            }
            List<string> alerts;
            lock (_alerts)
            {
                alerts = _alerts.Select(Describe).ToList();
            }
            reader.Read(chain, alerts);
            return reader;
        }

        // ---- actions and idleness ----

        /// <summary>
        /// Reads the screen and picks what to do on the UI thread (a HostException there is the
        /// Host's complaint), does it (an exception there is the app's), then waits until idle.
        /// </summary>
        void Act(Func<ScreenReader, Action> pick)
        {
            ThrowIfClosed();
            ThrowIfAppFailed();
            Exception appError = null;
            _ui.Invoke(() =>
            {
                Action action = pick(Read());
                try
                {
                    action();
                }
                catch (Exception e) when (!(e is HostException))
                {
                    appError = e;
                }
            }, UiTimeout);
            if (appError != null)
            {
                var errors = new List<Exception> { appError };
                errors.AddRange(_ui.TakeErrors());
                throw new AppException(errors);
            }
            WaitIdle();
        }

        /// <summary>
        /// Idle: nothing queued or running on the UI thread, no timer due within 200 ms, and the
        /// screen unchanged for 300 ms; while async void methods the app started are still running
        /// (awaiting the server, a delay) the screen must stay unchanged for 3 s instead, unless an
        /// alert is open. At most 10 s.
        /// </summary>
        void WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            string last = null;
            TimeSpan changedAt = TimeSpan.Zero;
            while (!_closed)
            {
                ThrowIfAppFailed();
                bool quiet = _ui.IsQuiet(TimerHorizon);
                string screen;
                try
                {
                    screen = Screen();
                }
                catch (ObjectDisposedException) when (_closed)
                {
                    break;
                }
                if (screen != last)
                {
                    last = screen;
                    changedAt = clock.Elapsed;
                }
                TimeSpan stable = clock.Elapsed - changedAt;
                bool settled = _ui.PendingAsyncOperations <= 0 || Alert != null || stable >= StableWhileAsyncRuns;
                if (quiet && stable >= StableFor && settled)
                {
                    break;
                }
                if (clock.Elapsed >= IdleCap)
                {
                    break;
                }
                Thread.Sleep(20);
            }
            ThrowIfAppFailed();
        }

        void ThrowIfAppFailed()
        {
            List<Exception> errors = _ui.TakeErrors();
            if (errors.Count > 0)
            {
                throw new AppException(errors);
            }
        }

        void ThrowIfClosed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(Phone));
            }
            if (_closed)
            {
                throw new HostException("The app has closed.");
            }
        }

        static Input FindInput(ScreenReader screen, string nameOrPlaceholder)
        {
            Input input = Find(screen.Inputs, i => i.Keys, nameOrPlaceholder);
            if (input == null)
            {
                throw new HostException("Nothing to type into called \"" + nameOrPlaceholder + "\" on screen:\n" + screen.Text);
            }
            if (input.Refusal != null)
            {
                throw new HostException("\"" + nameOrPlaceholder + "\" " + input.Refusal + ".");
            }
            return input;
        }

        /// <summary>Exact match first, then ignoring case; the first in screen order.</summary>
        static T Find<T>(List<T> items, Func<T, List<string>> keys, string wanted) where T : class
        {
            if (wanted == null)
            {
                return null;
            }
            wanted = wanted.Trim();
            return items.FirstOrDefault(i => keys(i).Contains(wanted))
                ?? items.FirstOrDefault(i => keys(i).Any(k => string.Equals(k, wanted, StringComparison.OrdinalIgnoreCase)));
        }
    }
}

// Stands in for the phone's platform layer under Xamarin.Forms (what Xamarin.Forms.Platform.Android does):
// the one UI thread the app runs on, its start/sleep/resume, the back button, the alerts shown to the user,
// and what is on screen. The Phone console program and the tests drive the app through Host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xamarin.Essentials;

namespace Xamarin.Forms.Platform
{
    /// <summary>A question on screen (DisplayAlert or DisplayActionSheet) waiting for the user's answer.</summary>
    public sealed class Alert
    {
        internal Alert(string title, string message, string accept, string cancel, IReadOnlyList<string> buttons, bool sheet, Action<string> complete)
        { Title = title; Message = message; Accept = accept; Cancel = cancel; Buttons = buttons; IsActionSheet = sheet; Complete = complete; }
        public string Title { get; }
        public string Message { get; }
        /// <summary>The accept button (null for a one-button alert).</summary>
        public string Accept { get; }
        public string Cancel { get; }
        /// <summary>All buttons in order (accept, cancel; or the sheet's buttons, destruction, cancel).</summary>
        public IReadOnlyList<string> Buttons { get; }
        public bool IsActionSheet { get; }
        internal Action<string> Complete { get; }
        public override string ToString() => $"[{Title}] {Message} ({string.Join(" | ", Buttons)})";
    }

    /// <summary>An exception that escaped the app's code on the UI thread (an async void handler): the app crashed.</summary>
    public sealed class AppCrashedException : Exception
    {
        public AppCrashedException(Exception inner) : base("The app crashed: " + inner.GetType().Name + ": " + inner.Message, inner) { }
    }

    /// <summary>
    /// The phone under the app: one dedicated UI thread with its own SynchronizationContext (async continuations
    /// and Device.BeginInvokeOnMainThread come back to it). One Host runs at a time (Host.Current).
    /// Usage: <c>using var host = Host.Start(() =&gt; new App(), "prefs.json"); host.WaitIdle(); var page = host.CurrentPage;</c>
    /// then act as the user on the UI thread: <c>host.Invoke(() =&gt; button.SendClicked()); host.WaitIdle();</c>.
    /// </summary>
    public sealed class Host : IDisposable
    {
        sealed class Work { public Action Action; public bool Crash; public Exception Error; public ManualResetEventSlim Done; }

        sealed class UiContext : SynchronizationContext
        {
            readonly Host _h;
            public UiContext(Host h) { _h = h; }
            /// <summary>
            /// The base SynchronizationContext queues to the thread pool; this one queues to the UI
            /// thread, so async continuations resume there, and an exception in them is kept as a
            /// crash.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _h.Enqueue(() => d(state), true);
            /// <summary>
            /// The base Send runs the callback on the caller's thread; this one runs it on the UI
            /// thread and waits, calling it directly when already there so the thread never waits
            /// on itself.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) { if (Thread.CurrentThread == _h._thread) d(state); else _h.Invoke(() => d(state)); }
            /// <summary>
            /// The base OperationStarted and OperationCompleted do nothing; here they count async
            /// void work in flight, which IsIdle reads.
            /// </summary>
            public override void OperationStarted() => Interlocked.Increment(ref _h._ops);
            public override void OperationCompleted() => Interlocked.Decrement(ref _h._ops);
            /// <summary>
            /// The base CreateCopy returns a plain context that posts to the thread pool; returning
            /// this keeps every copy bound to the UI thread.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;
        }

        static Host _current;
        readonly BlockingCollection<Work> _queue = new BlockingCollection<Work>();
        readonly Thread _thread;
        readonly List<Exception> _crashes = new List<Exception>();
        int _pending, _ops, _reported;

        /// <summary>The running host, or null.</summary>
        public static Host Current => _current;
        /// <summary>The application made by Start.</summary>
        public Application App { get; private set; }

        Host()
        {
            var ctx = new UiContext(this);
            _thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(ctx);
                foreach (var w in _queue.GetConsumingEnumerable())
                {
                    try { w.Action(); }
                    catch (Exception e) { if (w.Crash) lock (_crashes) _crashes.Add(e); else w.Error = e; }
                    finally { Interlocked.Decrement(ref _pending); w.Done?.Set(); }
                }
            }) { IsBackground = true, Name = "UI thread" };
        }

        /// <summary>
        /// Starts the UI thread, makes the app on it with <paramref name="create"/>, sends OnStart and shows MainPage
        /// (its OnAppearing). Preferences are kept in <paramref name="preferencesFile"/> (JSON, read now and written on
        /// every change) and SecureStorage in that path with ".secure" added, or in memory when it is null. Call WaitIdle()
        /// next to let OnStart/OnAppearing work finish.
        /// </summary>
        public static Host Start(Func<Application> create, string preferencesFile = null)
        {
            if (_current != null) throw new InvalidOperationException("A Host is already running: Dispose it first.");
            HttpTracker.Hook();
            Preferences.Use(preferencesFile);
            SecureStorage.Use(preferencesFile == null ? null : preferencesFile + ".secure");
            var h = new Host();
            _current = h;
            h._thread.Start();
            try
            {
                h.Invoke(() =>
                {
                    var app = create();
                    h.App = app;
                    Application.Current = app;
                    app.SendStart();
                    app.Shown = true;
                    Nav.Update();
                });
            }
            catch { h.Dispose(); throw; }
            return h;
        }

        internal static bool IsUiThread => _current != null && Thread.CurrentThread == _current._thread;

        internal static void PostToUi(Action action)
        {
            var h = _current;
            if (h != null) h.Enqueue(action, true); else action();
        }

        void Enqueue(Action a, bool crash, ManualResetEventSlim done = null, Work w = null)
        {
            w = w ?? new Work { Action = a, Crash = crash, Done = done };
            Interlocked.Increment(ref _pending);
            try { _queue.Add(w); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref _pending); done?.Set(); }
        }

        /// <summary>Queues an action on the UI thread without waiting (an exception in it is a crash).</summary>
        public void Post(Action action) => Enqueue(action, true);

        /// <summary>Runs the action on the UI thread and waits for it; its exception is rethrown here.</summary>
        public void Invoke(Action action)
        {
            if (Thread.CurrentThread == _thread) { action(); return; }
            using (var done = new ManualResetEventSlim())
            {
                var w = new Work { Action = action, Done = done };
                Enqueue(null, false, done, w);
                done.Wait();
                if (w.Error != null) ExceptionDispatchInfo.Capture(w.Error).Throw();
            }
        }

        /// <summary>Runs the function on the UI thread and returns its result.</summary>
        public T Invoke<T>(Func<T> func) { T r = default(T); Invoke(() => { r = func(); }); return r; }

        /// <summary>True when nothing is queued or running on the UI thread, no async void work (event handlers,
        /// OnStart, OnAppearing...) is in flight except the ones waiting for an open alert, and no HTTP request is out.</summary>
        public bool IsIdle
        {
            get
            {
                int alerts; lock (Alerts.Open) alerts = Alerts.Open.Count;
                return Volatile.Read(ref _pending) == 0 && Volatile.Read(ref _ops) - alerts <= 0 && HttpTracker.InFlight == 0;
            }
        }

        /// <summary>Waits until the app is idle (see IsIdle; it must stay so for a few milliseconds). Rethrows an app
        /// crash (AppCrashedException) as soon as one happens; throws TimeoutException after <paramref name="timeout"/> (30 s).</summary>
        public void WaitIdle(TimeSpan? timeout = null)
        {
            var deadline = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(30));
            int stable = 0;
            while (true)
            {
                ThrowCrash();
                if (IsIdle) { if (++stable >= 3) { ThrowCrash(); return; } }
                else stable = 0;
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException($"The app is not idle: queued={_pending}, async operations={_ops}, http={HttpTracker.InFlight}, alerts={Alerts.Open.Count}");
                Thread.Sleep(stable > 0 ? 10 : 3);
            }
        }

        void ThrowCrash()
        {
            Exception e = null;
            lock (_crashes) if (_reported < _crashes.Count) e = _crashes[_reported++];
            if (e != null) throw new AppCrashedException(e);
        }

        /// <summary>Every exception that escaped the app on the UI thread, in order.</summary>
        public IReadOnlyList<Exception> Crashes { get { lock (_crashes) return _crashes.ToList(); } }

        /// <summary>The alert on screen (the first one opened and not answered), or null.</summary>
        public Alert Alert { get { lock (Alerts.Open) return Alerts.Open.FirstOrDefault(); } }
        /// <summary>All open alerts, oldest first.</summary>
        public IReadOnlyList<Alert> OpenAlerts { get { lock (Alerts.Open) return Alerts.Open.ToList(); } }

        /// <summary>Answers the open alert with one of its buttons (case-insensitive); the awaiting code resumes on the UI thread.</summary>
        public void Answer(string button)
        {
            Invoke(() =>
            {
                Alert a;
                lock (Alerts.Open) a = Alerts.Open.FirstOrDefault();
                if (a == null) throw new InvalidOperationException("No alert is open.");
                var b = a.Buttons.FirstOrDefault(x => x == button) ?? a.Buttons.FirstOrDefault(x => string.Equals(x, button, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException($"The alert has no button '{button}': {a}");
                lock (Alerts.Open) Alerts.Open.Remove(a);
                a.Complete(b);
            });
        }

        /// <summary>The page on top: the top modal page, else the page shown in MainPage (the Shell's current tab's
        /// top page, a NavigationPage's top page), else MainPage.</summary>
        public Page CurrentPage => Invoke(() => Nav.Chain().LastOrDefault());
        /// <summary>The pages shown, outermost first (e.g. the Shell, then its current page).</summary>
        public IReadOnlyList<Page> ShownPages => Invoke(() => (IReadOnlyList<Page>)Nav.Chain());

        /// <summary>The phone's back button: the top modal page (else MainPage) gets SendBackButtonPressed; returns its answer
        /// (false: the app would close).</summary>
        public bool SendBackButton() => Invoke(() =>
        {
            var app = Application.Current;
            var top = app?.Modals.LastOrDefault() ?? app?.MainPage;
            return top != null && top.SendBackButtonPressed();
        });

        /// <summary>Sends OnSleep (the app goes to the background).</summary>
        public void SendSleep() => Invoke(() => App.SendSleep());
        /// <summary>Sends OnResume (the app comes back).</summary>
        public void SendResume() => Invoke(() => App.SendResume());

        /// <summary>The elements under <paramref name="root"/> in screen order (pre-order over LogicalChildren, root first);
        /// with <paramref name="visibleOnly"/>, subtrees whose IsVisible is false are skipped.</summary>
        public static IEnumerable<Element> Descendants(Element root, bool visibleOnly = true)
        {
            if (root == null || visibleOnly && root is VisualElement v && !v.IsVisible) yield break;
            yield return root;
            foreach (var c in root.LogicalChildren.ToList())
                foreach (var d in Descendants(c, visibleOnly)) yield return d;
        }

        /// <summary>The element's name: its x:Name (StyleId), else the name of the field of its page (or any ancestor)
        /// that holds it (pages built in code); null if none.</summary>
        public static string NameOf(Element e)
        {
            if (e == null) return null;
            if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
            for (var p = e.Parent; p != null; p = p.Parent)
            {
                if (!(p is Page || p is Application)) continue;
                for (var t = p.GetType(); t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (typeof(Element).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(p), e)) return f.Name;
            }
            return null;
        }

        /// <summary>The first element under <paramref name="root"/> (visible or not) whose NameOf is <paramref name="name"/>.</summary>
        public static Element Find(Element root, string name) => Descendants(root, false).FirstOrDefault(e => NameOf(e) == name);

        /// <summary>Stops the UI thread and forgets the app: Application.Current, MessagingCenter subscriptions,
        /// DependencyService registrations, open alerts and in-memory Preferences and SecureStorage (their files stay on disk).</summary>
        public void Dispose()
        {
            if (_current != this) return;
            try { Invoke(() => { if (App != null) App.Shown = false; Nav.Reset(); }); } catch { }
            _queue.CompleteAdding();
            _thread.Join(TimeSpan.FromSeconds(5));
            Application.Current = null;
            MessagingCenter.Clear();
            DependencyService.Clear();
            lock (Alerts.Open) Alerts.Open.Clear();
            Preferences.Use(null);
            SecureStorage.Use(null);
            _current = null;
        }
        /// <summary>Same as Dispose.</summary>
        public void Stop() => Dispose();
    }

    /// <summary>Counts HTTP requests in flight (through the runtime's HttpHandlerDiagnosticListener) so WaitIdle waits for them.</summary>
    internal static class HttpTracker
    {
        static int _inFlight, _hooked;
        internal static int InFlight => Volatile.Read(ref _inFlight);

        internal static void Hook()
        {
            if (Interlocked.Exchange(ref _hooked, 1) == 1) return;
            try
            {
                var t = Type.GetType("System.Diagnostics.DiagnosticListener, System.Diagnostics.DiagnosticSource");
                var all = t?.GetProperty("AllListeners")?.GetValue(null);
                if (all == null) return;
                var obs = Activator.CreateInstance(typeof(ListenerObserver<>).MakeGenericType(t));
                typeof(IObservable<>).MakeGenericType(t).GetMethod("Subscribe").Invoke(all, new[] { obs });
            }
            catch { }
        }

        sealed class ListenerObserver<T> : IObserver<T>
        {
            public void OnNext(T listener)
            {
                if ((string)listener.GetType().GetProperty("Name")?.GetValue(listener) == "HttpHandlerDiagnosticListener")
                    ((IObservable<KeyValuePair<string, object>>)listener).Subscribe(new HttpObserver());
            }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        sealed class HttpObserver : IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref _inFlight);
                else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref _inFlight);
            }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}

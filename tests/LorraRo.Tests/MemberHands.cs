/*
 * A test harness in which each Member starts its own GymApi server on a free loopback port and
 * points the app at it, through an environment variable and CommonUtility.BaseUrl. It then starts
 * App in a Host. Each action runs on the host's UI thread through Host.Invoke and then waits in
 * Host.WaitIdle, so the next check sees settled screens. Lookups go by name or shown text through
 * Host.Find and Host.Descendants. A miss throws XunitException naming the page and its visible
 * texts. Tests run one at a time for the assembly, because the API address is set in process-wide
 * state that members running at once would overwrite.
 */
using System.Net;
using System.Net.Sockets;
using LorraRo.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorraRo.Tests;

/// <summary>The member's hands: a fresh GymApi, the app started on the Host, and what a member does on screen.</summary>
public sealed class Member : IDisposable
{
    /// <summary>
    /// This instance initializer runs before the constructor body, so every Member starts a new
    /// server before Start runs.
    /// </summary>
    public readonly string Url = StartServer();
    /// <summary>An address where no server answers (the discard port on loopback).</summary>
    public const string OutOfReach = "http://127.0.0.1:9";
    public Host Host { get; private set; }

    /// <summary>
    /// Holds the preferences files given to Start. The set keeps one entry per path across
    /// restarts, so Dispose deletes each file once.
    /// </summary>
    readonly HashSet<string> _files = new();
    public Member(string preferencesFile = null) => Start(preferencesFile);

    public void Start(string preferencesFile = null, string url = null)
    {
        // A url argument, such as OutOfReach, replaces this member's own server for both the
        // environment variable and the static base URL.
        Environment.SetEnvironmentVariable("LORRARO_API_URL", url ?? Url);
        CommonUtility.BaseUrl = url ?? Url;
        if (preferencesFile != null) _files.Add(preferencesFile);
        // The preferences file is passed to the host, and Idle waits until the first page is
        // shown.
        Host = Host.Start(() => new App(), preferencesFile);
        Idle();
    }

    /// <summary>Closes the app and starts it again (a new start of the phone app).</summary>
    public void Restart(string preferencesFile, string url = null) { Host.Dispose(); Start(preferencesFile, url); }

    public void Dispose()
    {
        Host?.Dispose();
        // File.Delete does not throw for a file that was never written, so this also covers a file
        // that was recorded but never created.
        foreach (var f in _files) { File.Delete(f); File.Delete(f + ".secure"); }
    }

    static string StartServer()
    {
        // Port 0 lets the operating system choose a free port. The listener is stopped so the
        // server can bind that port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        // Runs the GymApi assembly's entry point with --urls on a background thread, so the server
        // does not block the process from exiting.
        new Thread(() => typeof(GymApi.Gym).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
        using var http = new HttpClient();
        // Polls POST /Token every 50 ms. Any HTTP reply, even an error status, returns the url,
        // because PostAsync throws only when no connection is made. After 20 seconds the filter
        // stops catching, and the last connection error reaches the test.
        for (var deadline = DateTime.UtcNow.AddSeconds(20); ; Thread.Sleep(50))
        {
            try { http.PostAsync(url + "/Token", new StringContent("")).GetAwaiter().GetResult(); return url; }
            catch when (DateTime.UtcNow < deadline) { }
        }
    }

    /// <summary>Asks the server directly (as <paramref name="user"/>), to see what the app has done there.</summary>
    public System.Text.Json.JsonElement Api(string user, string password, string path, object body)
    {
        // Gets a password-grant token from this member's own Url, not from a url passed to Start,
        // then posts the body as JSON with that bearer token.
        using var http = new HttpClient();
        var token = System.Text.Json.JsonDocument.Parse(http.PostAsync(Url + "/Token", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["grant_type"] = "password", ["username"] = user, ["password"] = password })).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("access_token").GetString();
        http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        var r = http.PostAsync(Url + path, new StringContent(System.Text.Json.JsonSerializer.Serialize(body), System.Text.Encoding.UTF8, "application/json")).Result;
        return System.Text.Json.JsonDocument.Parse(r.Content.ReadAsStringAsync().Result).RootElement;
    }

    // ---- seeing ----
    public Page Page => Host.CurrentPage;
    public void Idle() => Host.WaitIdle();
    public T Ui<T>(Func<T> f) => Host.Invoke(f);

    /// <summary>
    /// The lookup runs on the UI thread, and a null result throws with the page name. An element of
    /// another type fails the cast instead.
    /// </summary>
    public T Get<T>(string name, Element root = null) where T : Element
        => Ui(() => (T)Host.Find(root ?? Page, name)) ?? throw new Xunit.Sdk.XunitException($"No '{name}' on {Page.GetType().Name}");
    public string Text(string name, Element root = null) => Ui(() => Get<Element>(name, root) switch
    {
        Label l => l.Text, InputView i => i.Text, Button b => b.Text, Element e => e.ToString(),
    });
    /// <summary>
    /// Gives null for elements that show no text, so Texts can drop them together with empty
    /// strings.
    /// </summary>
    public static string TextOf(Element e) => e switch { Label l => l.Text, Button b => b.Text, InputView i => i.Text, _ => null };

    /// <summary>Texts of the visible labels and buttons under root (default: the page on top).</summary>
    public List<string> Texts(Element root = null)
        => Ui(() => Host.Descendants(root ?? Page).Select(TextOf).Where(t => !string.IsNullOrEmpty(t)).ToList());
    public string Screen(Element root = null) => string.Join(" | ", Texts(root));

    /// <summary>
    /// Returns the item views the list has created. Tests pass one of them as a root to search
    /// inside a single row.
    /// </summary>
    public IReadOnlyList<View> Items(string listName) => Ui(() => Get<ItemsView>(listName).ItemViews.ToList());

    // ---- acting (each waits until the app is idle) ----
    public void Type(string name, string text) { Host.Invoke(() => Get<InputView>(name).Text = text); Idle(); }
    public void Pick(string name, int index) { Host.Invoke(() => Get<Picker>(name).SelectedIndex = index); Idle(); }
    public void Select(string listName, object item) { Host.Invoke(() => Get<CollectionView>(listName).SelectedItem = item); Idle(); }

    /// <summary>Taps the visible element under root named <paramref name="nameOrText"/> or showing that text: a button, or the
    /// nearest element with a tap gesture around it (a tile).</summary>
    public void Tap(string nameOrText, Element root = null)
    {
        // A match by name is tried before a match by shown text, across the whole tree, and the
        // first match wins. Repeated texts such as Book therefore need a row as root.
        Host.Invoke(() =>
        {
            var all = Host.Descendants(root ?? Page).ToList();
            var e = all.FirstOrDefault(x => Host.NameOf(x) == nameOrText) ?? all.FirstOrDefault(x => TextOf(x) == nameOrText)
                    ?? throw new Xunit.Sdk.XunitException($"Nothing to tap named or showing '{nameOrText}' on {Page.GetType().Name}: {Screen(root)}");
            TapOn(e);
        });
        Idle();
    }

    /// <summary>
    /// Buttons and menu items are clicked directly. Anything else walks up its parents to the first
    /// View with a tap gesture, so tapping a tile's label fires the tile's tap.
    /// </summary>
    static void TapOn(Element e)
    {
        switch (e)
        {
            case Button b: b.SendClicked(); return;
            case ImageButton ib: ib.SendClicked(); return;
            case MenuItem mi: mi.SendClicked(); return;
        }
        for (var p = e; p != null; p = p.Parent)
            if (p is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer g) { g.SendTapped(v); return; }
        throw new Xunit.Sdk.XunitException($"'{TextOf(e) ?? Host.NameOf(e)}' cannot be tapped");
    }

    public Alert Alert => Host.Alert;
    /// <summary>The open alert's message, answered with <paramref name="button"/>.</summary>
    public string Answer(string button = null)
    {
        // With no button given, the alert's first button is used. The alert is captured before
        // answering so its message can still be returned.
        var a = Alert ?? throw new Xunit.Sdk.XunitException($"No alert on {Page.GetType().Name}: {Screen()}");
        Host.Answer(button ?? a.Buttons[0]);
        Idle();
        return a.Message;
    }

    // ---- the Shell ----
    public Shell Shell => Ui(() => Application.Current.MainPage as Shell) ?? throw new Xunit.Sdk.XunitException($"Not in the Shell: {Page.GetType().Name}");
    public void Tab(string title)
    {
        Host.Invoke(() =>
        {
            // Only the sections of the current Shell item are searched by Title; an unknown title
            // makes First throw.
            var item = Shell.CurrentItem;
            item.CurrentItem = item.Items.First(t => t.Title == title);
        });
        Idle();
    }
    /// <summary>
    /// Clicks the flyout menu entry whose text matches; an unknown text makes First throw.
    /// </summary>
    public void Menu(string text) { Host.Invoke(() => Shell.Items.OfType<MenuShellItem>().First(m => m.MenuItem.Text == text).MenuItem.SendClicked()); Idle(); }

    /// <summary>Logs in through the Login page.</summary>
    public void Login(string user, string password)
    {
        Type("txtUserName", user);
        Type("txtPassword", password);
        Tap("btnLogin");
    }

    /// <summary>
    /// Does not wait: the page must already be on top. The failure message includes the screen
    /// texts and any open alert.
    /// </summary>
    public T On<T>() where T : Page
        => Page as T ?? throw new Xunit.Sdk.XunitException($"Expected {typeof(T).Name}, on {Page.GetType().Name}: {Screen()} {Alert}");
}

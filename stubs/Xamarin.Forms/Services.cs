// Stands in for Xamarin.Forms' services (MessagingCenter, DependencyService, Device, XamlCompilation,
// DisplayAlert's question to the user) and for Xamarin.Essentials (Preferences, SecureStorage, DeviceDisplay,
// VersionTracking, Connectivity, Permissions, MainThread).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms.Platform;

namespace Xamarin.Forms
{
    internal static class Alerts
    {
        internal static readonly List<Alert> Open = new List<Alert>();

        static void Ask(string title, string message, string accept, string cancel, string destruction, string[] buttons, bool sheet, Action<string> complete)
        {
            var all = new List<string>();
            if (sheet) { all.AddRange(buttons ?? new string[0]); if (destruction != null) all.Add(destruction); if (cancel != null) all.Add(cancel); }
            else { if (accept != null) all.Add(accept); if (cancel != null) all.Add(cancel); }
            lock (Open) Open.Add(new Alert(title, message, accept, cancel, all, sheet, complete));
        }
        internal static Task Show(string title, string message, string accept, string cancel)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Ask(title, message, accept, cancel, null, null, false, b => tcs.TrySetResult(b == accept));
            return tcs.Task;
        }
        internal static Task<bool> ShowBool(string title, string message, string accept, string cancel) => (Task<bool>)Show(title, message, accept, cancel);
    }

    public static class MessagingCenter
    {
        sealed class Sub { public object Subscriber, Source; public string Message; public Type Sender, Args; public Action<object, object> Callback; }
        /// <summary>
        /// Each subscriber and callback is held by a strong reference until Unsubscribe or Clear
        /// removes it. Xamarin.Forms' MessagingCenter holds subscribers weakly, so there a
        /// collected subscriber stops getting messages without unsubscribing.
        /// </summary>
        static readonly List<Sub> Subs = new List<Sub>();

        static void Add(object subscriber, string message, Type sender, Type args, Action<object, object> cb, object source)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            lock (Subs) Subs.Add(new Sub { Subscriber = subscriber, Message = message, Sender = sender, Args = args, Callback = cb, Source = source });
        }
        static void Raise(object sender, string message, Type senderType, Type args, object value)
        {
            List<Sub> list;
            lock (Subs) list = Subs.Where(s => s.Message == message && s.Sender == senderType && s.Args == args).ToList();
            foreach (var s in list)
                if (s.Source == null || ReferenceEquals(s.Source, sender))
                {
                    bool still; lock (Subs) still = Subs.Contains(s);
                    if (still) s.Callback(sender, value);
                }
        }
        static void Remove(object subscriber, string message, Type sender, Type args)
        { lock (Subs) Subs.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == sender && s.Args == args); }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), (s, a) => callback((TSender)s, (TArgs)a), source);
        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, (s, a) => callback((TSender)s), source);
        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Raise(sender, message, typeof(TSender), typeof(TArgs), args);
        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Raise(sender, message, typeof(TSender), null, null);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), typeof(TArgs));
        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), null);
        internal static void Clear() { lock (Subs) Subs.Clear(); }
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        internal Type Implementor { get; }
    }

    /// <summary>Register&lt;T&gt;(), Register&lt;TIface,TImpl&gt;(), RegisterSingleton, Get&lt;T&gt;() (also honours [assembly: Dependency]).</summary>
    public static class DependencyService
    {
        static readonly List<Type> Types = new List<Type>();
        static readonly Dictionary<Type, Type> Maps = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
        static readonly object Lock = new object();
        static bool _scanned;

        public static void Register<T>() where T : class { lock (Lock) if (!Types.Contains(typeof(T))) Types.Add(typeof(T)); }
        public static void Register<T, TImpl>() where T : class where TImpl : class, T { lock (Lock) Maps[typeof(T)] = typeof(TImpl); }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (Lock)
            {
                if (Instances.TryGetValue(typeof(T), out var single)) return (T)single;
                if (!_scanned)
                {
                    _scanned = true;
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (asm.IsDynamic) continue;
                        try { foreach (var d in asm.GetCustomAttributes<DependencyAttribute>()) if (!Types.Contains(d.Implementor)) Types.Add(d.Implementor); }
                        catch { }
                    }
                }
                if (!Maps.TryGetValue(typeof(T), out var impl)) impl = Types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl, true);
                if (!Instances.TryGetValue(impl, out var inst)) Instances[impl] = inst = Activator.CreateInstance(impl, true);
                return (T)inst;
            }
        }
        internal static void Clear() { lock (Lock) { Types.Clear(); Maps.Clear(); Instances.Clear(); _scanned = false; } }
    }

    public static class Device
    {
        /// <summary>Queues the action on the UI thread (runs it at once when no host runs).</summary>
        public static void BeginInvokeOnMainThread(Action action) => Host.PostToUi(action);
    }

    namespace PlatformConfiguration.iOSSpecific
    {
        /// <summary>iOS page settings (accepted and kept; nothing to do on this phone).</summary>
        public static class Page
        {
            public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);
            public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
            public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);
        }
    }
}

namespace Xamarin.Forms.Xaml
{
    [Flags] public enum XamlCompilationOptions { Skip = 1, Compile = 2 }
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }
}

namespace Xamarin.Essentials
{
    /// <summary>Strings kept in a JSON file (read on Use, written on every change), in memory when no file is named.</summary>
    internal sealed class KeptValues
    {
        readonly object _lock = new object();
        Dictionary<string, string> _values = new Dictionary<string, string>();
        string _file;

        internal void Use(string file)
        {
            lock (_lock)
            {
                _file = file;
                _values = file != null && File.Exists(file) ? MiniJson.Read(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
        }

        internal string Raw(string key) { lock (_lock) return _values.TryGetValue(key, out var v) ? v : null; }
        internal bool ContainsKey(string key) { lock (_lock) return _values.ContainsKey(key); }
        internal void Clear() { lock (_lock) { _values.Clear(); Put("\0", null); } }
        internal void Put(string key, string value)
        {
            lock (_lock)
            {
                if (value == null) _values.Remove(key); else _values[key] = value;
                if (_file != null)
                {
                    var dir = Path.GetDirectoryName(Path.GetFullPath(_file));
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(_file, MiniJson.Write(_values));
                }
            }
        }
    }

    /// <summary>Key/value settings kept in the JSON file the host names (Host.Start), in memory when none is named.</summary>
    public static class Preferences
    {
        static readonly KeptValues Store = new KeptValues();
        internal static void Use(string file) => Store.Use(file);
        static string Raw(string key) => Store.Raw(key);
        static void Put(string key, string value) => Store.Put(key, value);
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static bool ContainsKey(string key) => Store.ContainsKey(key);
        public static void Remove(string key) => Put(key, null);
        public static void Clear() => Store.Clear();

        public static string Get(string key, string defaultValue) => Raw(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => Raw(key) is string s && bool.TryParse(s, out var v) ? v : defaultValue;
        public static int Get(string key, int defaultValue) => Raw(key) is string s && int.TryParse(s, NumberStyles.Integer, Inv, out var v) ? v : defaultValue;
        public static long Get(string key, long defaultValue) => Raw(key) is string s && long.TryParse(s, NumberStyles.Integer, Inv, out var v) ? v : defaultValue;
        public static double Get(string key, double defaultValue) => Raw(key) is string s && double.TryParse(s, NumberStyles.Float, Inv, out var v) ? v : defaultValue;
        public static DateTime Get(string key, DateTime defaultValue) => Raw(key) is string s && long.TryParse(s, NumberStyles.Integer, Inv, out var v) ? DateTime.FromBinary(v) : defaultValue;

        public static void Set(string key, string value) => Put(key, value);
        public static void Set(string key, bool value) => Put(key, value.ToString());
        public static void Set(string key, int value) => Put(key, value.ToString(Inv));
        public static void Set(string key, long value) => Put(key, value.ToString(Inv));
        public static void Set(string key, double value) => Put(key, value.ToString("R", Inv));
        public static void Set(string key, DateTime value) => Put(key, value.ToBinary().ToString(Inv));
    }

    /// <summary>Stands in for the phone's secure storage (Keychain, Keystore), which is not here: the values are kept apart
    /// from Preferences, in the file the host names for them (Host.Start), in memory when none is named.</summary>
    public static class SecureStorage
    {
        static readonly KeptValues Store = new KeptValues();
        internal static void Use(string file) => Store.Use(file);
        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Raw(key));
        public static Task SetAsync(string key, string value)
        {
            Store.Put(key, value ?? throw new ArgumentNullException(nameof(value)));
            return Task.CompletedTask;
        }
        public static bool Remove(string key)
        {
            var had = Store.ContainsKey(key);
            Store.Put(key, null);
            return had;
        }
    }

    /// <summary>A flat JSON object of strings.</summary>
    internal static class MiniJson
    {
        internal static string Write(Dictionary<string, string> d)
            => "{\n" + string.Join(",\n", d.Select(kv => "  " + Q(kv.Key) + ": " + Q(kv.Value))) + "\n}\n";
        static string Q(string s) => "\"" + Regex.Replace(s, "[\"\\\\\u0000-\u001f]", m => m.Value == "\"" || m.Value == "\\" ? "\\" + m.Value : "\\u" + ((int)m.Value[0]).ToString("x4")) + "\"";
        internal static Dictionary<string, string> Read(string json)
            => Regex.Matches(json, "\"((?:[^\"\\\\]|\\\\.)*)\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"").Cast<Match>()
                .ToDictionary(m => Regex.Unescape(m.Groups[1].Value), m => Regex.Unescape(m.Groups[2].Value));
    }

    public enum DisplayOrientation { Unknown, Portrait, Landscape }
    public enum DisplayRotation { Unknown, Rotation0, Rotation90, Rotation180, Rotation270 }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation, float rate = 60)
        { Width = width; Height = height; Density = density; Orientation = orientation; Rotation = rotation; RefreshRate = rate; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
        public float RefreshRate { get; }
        public override string ToString() => $"{Width}x{Height} @{Density}";
    }
    public static class DeviceDisplay
    {
        static DisplayInfo _info = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        /// <summary>The phone's screen in pixels; the host may set it (default 1080x2340 at density 2.75).</summary>
        public static DisplayInfo MainDisplayInfo { get => _info; set => _info = value; }
    }

    public static class VersionTracking
    {
        /// <summary>
        /// This stub does nothing here. Xamarin.Essentials' Track records the current version and
        /// build in preferences, and that record is what its first-launch and version-history
        /// properties read.
        /// </summary>
        public static void Track() { }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    /// <summary>The phone is online (the host may change NetworkAccess).</summary>
    public static class Connectivity
    {
        static NetworkAccess _access = NetworkAccess.Internet;
        /// <summary>
        /// The host can set this, but no ConnectivityChanged event is raised when it changes. The
        /// Xamarin.Essentials property is read-only and reports network changes through that event.
        /// </summary>
        public static NetworkAccess NetworkAccess { get => _access; set => _access = value; }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    /// <summary>Every permission is granted on this phone.</summary>
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }
        public class BasePlatformPermission : BasePermission { }
        public class Camera : BasePlatformPermission { }
        public class StorageWrite : BasePlatformPermission { }
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();
    }
}

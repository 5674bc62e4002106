// Stands in for Xamarin.Forms' core object model: BindableObject/BindableProperty, bindings, Element
// (parent, logical children, inherited BindingContext, name scope), resources, styles and DataTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal BindingPropertyChangedDelegate Changed;

        /// <summary>
        /// Unlike Xamarin.Forms, which throws ArgumentNullException for a null propertyName,
        /// returnType or declaringType, this stub checks none of them; a null returnType fails,
        /// with NullReferenceException, only when defaultValue is null too.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
        {
            if (defaultValue == null && returnType.IsValueType) defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty
            {
                PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode, Changed = propertyChanged
            };
        }
        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);

        /// <summary>Finds the static field NAMEProperty on the type or its bases (how XAML and Setters name properties).</summary>
        public static BindableProperty Find(Type type, string name)
        {
            var key = (type, name);
            lock (Found) if (Found.TryGetValue(key, out var f)) return f;
            BindableProperty bp = null;
            for (var t = type; t != null && bp == null; t = t.BaseType)
            {
                bp = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) as BindableProperty;
                var pi = bp == null ? t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
                if (pi?.GetCustomAttribute<BPAttribute>() is BPAttribute a)
                    lock (Found) bp = Found.TryGetValue((t, name), out var own) ? own : Found[(t, name)] = Create(name, pi.PropertyType, t, Conv.To(a.Default, pi.PropertyType), a.Mode);
            }
            lock (Found) Found[key] = bp;
            return bp;
        }
        static readonly Dictionary<(Type, string), BindableProperty> Found = new Dictionary<(Type, string), BindableProperty>();
        public override string ToString() => PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        internal sealed class Slot
        {
            public object Value; public bool Set, FromStyle, Applying; public BindingBase Binding;
            public List<Action> Unsubscribe;
        }
        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        object _context; bool _contextSet;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        /// <summary>Helper that declares a bindable property of type T on TOwner.</summary>
        internal static BindableProperty P<TOwner, T>(string name, object def = null, BindingPropertyChangedDelegate changed = null, BindingMode mode = BindingMode.OneWay)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), def, mode, changed);

        /// <summary>Get/set of a property marked [BP] (its bindable property is made from the CLR property).</summary>
        internal T GV<T>([CallerMemberName] string name = null) => (T)GetValue(BindableProperty.Find(GetType(), name));
        internal void SV(object value, [CallerMemberName] string name = null) => SetValue(BindableProperty.Find(GetType(), name), value);

        public object BindingContext
        {
            get => _context;
            set { _contextSet = true; SetContext(value); }
        }

        internal void SetInheritedContext(object value) { if (!_contextSet) SetContext(value); }
        public static void SetInheritedBindingContext(BindableObject bindable, object value) => bindable.SetInheritedContext(value);

        void SetContext(object value)
        {
            if (ReferenceEquals(_context, value)) return;
            _context = value;
            foreach (var kv in _slots.ToList())
                if (kv.Value.Binding != null && kv.Value.Binding.SourceObject == null) kv.Value.Binding.Apply(this, kv.Key, kv.Value);
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public object GetValue(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var s) && s.Set ? s.Value : property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => _slots.TryGetValue(property, out var s) && s.Set;

        public void SetValue(BindableProperty property, object value) => SetCore(property, value, 0);

        Slot SlotOf(BindableProperty p)
        {
            if (!_slots.TryGetValue(p, out var s)) _slots[p] = s = new Slot();
            return s;
        }

        static BindingMode ModeOf(BindingBase b, BindableProperty p) => b.Mode == BindingMode.Default ? p.DefaultBindingMode : b.Mode;

        /// <summary>kind 0: local value, 1: from a binding, 2: from a style.</summary>
        internal void SetCore(BindableProperty p, object value, int kind)
        {
            value = Conv.To(value, p.ReturnType);
            var s = SlotOf(p);
            if (kind == 2 && s.Set && !s.FromStyle) return;
            if (kind == 0 && s.Binding != null && !s.Applying)
            {
                var m = ModeOf(s.Binding, p);
                if (m == BindingMode.OneWay || m == BindingMode.OneTime) RemoveBinding(p);
            }
            var old = GetValue(p);
            bool changed = !Equals(old, value);
            s.Value = value; s.Set = true; s.FromStyle = kind == 2;
            if (!changed) return;
            p.Changed?.Invoke(this, old, value);
            OnPropertyChanged(p.PropertyName);
            if (kind != 1 && s.Binding is Binding b)
            {
                var m = ModeOf(b, p);
                if (m == BindingMode.TwoWay || m == BindingMode.OneWayToSource) b.PushBack(this, value);
            }
        }

        internal void ClearStyleValue(BindableProperty p)
        {
            if (_slots.TryGetValue(p, out var s) && s.Set && s.FromStyle)
            {
                var old = s.Value; s.Set = false; s.FromStyle = false; s.Value = null;
                if (!Equals(old, p.DefaultValue)) { p.Changed?.Invoke(this, old, p.DefaultValue); OnPropertyChanged(p.PropertyName); }
            }
        }

        public void ClearValue(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var s) && s.Set)
            {
                var old = s.Value; s.Set = false; s.Value = null;
                var now = GetValue(property);
                if (!Equals(old, now)) { property.Changed?.Invoke(this, old, now); OnPropertyChanged(property.PropertyName); }
            }
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            // A null binding removes any existing binding in this stub, whereas Xamarin.Forms
            // throws ArgumentNullException.
            if (binding == null) { RemoveBinding(targetProperty); return; }
            var s = SlotOf(targetProperty);
            Drop(s);
            s.Binding = binding;
            binding.Apply(this, targetProperty, s);
        }

        /// <summary>Binds to a path of the BindingContext (Xamarin.Forms' BindableObjectExtensions.SetBinding).</summary>
        public void SetBinding(BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
            => SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var s)) { Drop(s); s.Binding = null; }
        }

        internal BindingBase GetBinding(BindableProperty p) => _slots.TryGetValue(p, out var s) ? s.Binding : null;

        static void Drop(Slot s)
        {
            if (s.Unsubscribe != null) foreach (var u in s.Unsubscribe) u();
            s.Unsubscribe = null;
        }
    }

    /// <summary>Marks a CLR property backed by a bindable property (default value, default binding mode).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class BPAttribute : Attribute
    {
        public BPAttribute(object def = null, BindingMode mode = BindingMode.OneWay) { Default = def; Mode = mode; }
        public object Default { get; }
        public BindingMode Mode { get; }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }
        internal virtual object SourceObject => null;
        internal abstract void Apply(BindableObject target, BindableProperty p, BindableObject.Slot slot);
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }
        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        internal override object SourceObject => Source;
        internal override void Apply(BindableObject target, BindableProperty p, BindableObject.Slot slot)
        {
            if (slot.Unsubscribe != null) foreach (var u in slot.Unsubscribe) u();
            slot.Unsubscribe = new List<Action>();
            var src = Source ?? target.BindingContext;
            var subs = slot.Unsubscribe;
            bool ok = Resolve(src, Parts, Parts.Length, out var value, (inpc, name) =>
            {
                PropertyChangedEventHandler h = (o, e) =>
                {
                    if ((string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) && ReferenceEquals(subs, slot.Unsubscribe) && slot.Binding == this)
                        Apply(target, p, slot);
                };
                inpc.PropertyChanged += h;
                subs.Add(() => inpc.PropertyChanged -= h);
            });
            if ((Mode == BindingMode.OneWayToSource)) return;
            if (!ok) value = FallbackValue ?? p.DefaultValue;
            else
            {
                if (Converter != null) value = Converter.Convert(value, p.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
                if (StringFormat != null && value != null) value = string.Format(CultureInfo.CurrentCulture, StringFormat, value);
                if (value == null && TargetNullValue != null) value = TargetNullValue;
            }
            slot.Applying = true;
            try { target.SetCore(p, value, 1); } finally { slot.Applying = false; }
        }

        /// <summary>
        /// Paths are split only on dots, so an indexer step such as Items[0], which Xamarin.Forms
        /// bindings support, is looked up here as a property of that name; the lookup fails and the
        /// target gets FallbackValue or the property default.
        /// </summary>
        string[] Parts => string.IsNullOrWhiteSpace(Path) || Path.Trim() == "." ? new string[0] : Path.Split('.').Select(s => s.Trim()).ToArray();

        static bool Resolve(object src, string[] parts, int n, out object value, Action<INotifyPropertyChanged, string> watch)
        {
            value = src;
            if (src == null) return false;
            for (int i = 0; i < n; i++)
            {
                if (value == null) return false;
                if (watch != null && value is INotifyPropertyChanged inpc) watch(inpc, parts[i]);
                var pi = value.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance);
                if (pi == null) return false;
                value = pi.GetValue(value);
            }
            return true;
        }

        internal void PushBack(BindableObject target, object value)
        {
            var parts = Parts;
            if (parts.Length == 0) return;
            if (!Resolve(Source ?? target.BindingContext, parts, parts.Length - 1, out var owner, null) || owner == null) return;
            var pi = owner.GetType().GetProperty(parts[parts.Length - 1], BindingFlags.Public | BindingFlags.Instance);
            if (pi == null || !pi.CanWrite) return;
            if (Converter != null) value = Converter.ConvertBack(value, pi.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
            pi.SetValue(owner, Conv.To(value, pi.PropertyType));
        }
    }

    /// <summary>Element: parent, logical children (in order), inherited BindingContext, x:Name scope.</summary>
    public class Element : BindableObject
    {
        Element _parent;
        internal Dictionary<string, object> NameScope;
        public string StyleId { get; set; }

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                _parent = value;
                SetInheritedContext(value?.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }
        protected virtual void OnParentSet() { }

        /// <summary>The element's children in order (layout children, page content, list items, shell items...).</summary>
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();
        /// <summary>Everything the BindingContext flows to (logical children plus gesture recognizers, grid definitions...).</summary>
        internal virtual IEnumerable<BindableObject> ContextChildren => LogicalChildren;

        protected override void OnBindingContextChanged()
        {
            foreach (var c in ContextChildren.ToList()) c?.SetInheritedContext(BindingContext);
            base.OnBindingContextChanged();
        }

        internal void Adopt(Element child) { if (child != null) child.Parent = this; }
        internal void Disown(Element child) { if (child != null && child.Parent == this) child.Parent = null; }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e.NameScope != null) return e.NameScope.TryGetValue(name, out var o) ? o : null;
            return null;
        }

        internal virtual ResourceDictionary ResourcesOrNull => null;

        /// <summary>StaticResource lookup: this element's resources, its parents', then the Application's.</summary>
        internal bool TryFindResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e.ResourcesOrNull != null && e.ResourcesOrNull.TryGetValue(key, out value)) return true;
            value = null;
            return Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value);
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => element.FindByName(name) is T t ? t : default(T);
    }

    /// <summary>A list of child elements that sets their Parent to the owner.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : class
    {
        readonly Element _owner;
        internal ElementCollection(Element owner) { _owner = owner; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _owner?.Adopt(item as Element); }
        protected override void RemoveItem(int index) { var old = this[index]; base.RemoveItem(index); _owner?.Disown(old as Element); }
        protected override void SetItem(int index, T item) { var old = this[index]; base.SetItem(index, item); _owner?.Disown(old as Element); _owner?.Adopt(item as Element); }
        protected override void ClearItems() { var old = this.ToList(); base.ClearItems(); foreach (var o in old) _owner?.Disown(o as Element); }
    }

    /// <summary>
    /// Unlike Xamarin.Forms' ResourceDictionary, this one has no MergedDictionaries or Source, so a
    /// lookup sees only the keys added to it directly.
    /// </summary>
    public class ResourceDictionary : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => base[key] = value;
        }
        public void Add(Style implicitStyle) => base[implicitStyle.TargetType.FullName] = implicitStyle;
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }
    }

    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        IEnumerable<Setter> All => (BasedOn?.All ?? Enumerable.Empty<Setter>()).Concat(Setters);

        internal void Apply(BindableObject target)
        {
            foreach (var s in All)
            {
                if (s.Value is BindingBase b) { if (!target.IsSet(s.Property)) target.SetBinding(s.Property, b); }
                else target.SetCore(s.Property, s.Value, 2);
            }
        }
        internal void Unapply(BindableObject target) { foreach (var s in All) target.ClearStyleValue(s.Property); }
    }

    /// <summary>A template: CreateContent makes the content anew each time.</summary>
    public class DataTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) { LoadTemplate = () => Activator.CreateInstance(type); }
        public DataTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }
        public Func<object> LoadTemplate { get; set; }
        public object CreateContent() => (LoadTemplate ?? throw new InvalidOperationException("LoadTemplate should not be null"))();
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
        /// <summary>
        /// Xamarin.Forms throws NotSupportedException when OnSelectTemplate returns another
        /// DataTemplateSelector; this stub returns whatever template it gets.
        /// </summary>
        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

// Stands in for Xamarin.Forms' value types (Color, Thickness, LayoutOptions, GridLength, Keyboard,
// ImageSource, Constraint...), its enums and event args, and its type conversion of XAML strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum TextAlignment { Start, Center, End }
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum GridUnitType { Absolute, Star, Auto }
    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
    public enum SelectionMode { None, Single, Multiple }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum LayoutAlignment { Start, Center, End, Fill }
    public enum FlyoutHeaderBehavior { Default, Fixed, Scroll, CollapseOnScroll }
    public enum FlyoutBehavior { Disabled, Flyout, Locked }
    public enum EditorAutoSizeOption { Disabled, TextChanges }

    public struct Color
    {
        public Color(double r, double g, double b, double a) { R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a); _set = true; }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        readonly bool _set;
        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        /// <summary>default(Color) is Color.Default.</summary>
        public bool IsDefault => !_set;
        /// <summary>
        /// default(Color) reads 0 for R, G, B and A here. Xamarin.Forms' Color.Default reports -1
        /// for each of them.
        /// </summary>
        public static Color Default => default(Color);
        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromHex(string hex)
        {
            hex = (hex ?? "").Trim().TrimStart('#');
            int H(int i, int n) => int.Parse(n == 1 ? new string(hex[i], 2) : hex.Substring(i, 2), NumberStyles.HexNumber);
            switch (hex.Length)
            {
                case 3: return FromRgb(H(0, 1), H(1, 1), H(2, 1));
                case 4: return FromRgba(H(1, 1), H(2, 1), H(3, 1), H(0, 1));
                case 6: return FromRgb(H(0, 2), H(2, 2), H(4, 2));
                case 8: return FromRgba(H(2, 2), H(4, 2), H(6, 2), H(0, 2));
                // A length other than 3, 4, 6 or 8 throws FormatException here. Xamarin.Forms'
                // FromHex returns Color.Default for such input instead of throwing.
                default: throw new FormatException($"'{hex}' is not a hex color");
            }
        }

        public string ToHex() => IsDefault ? "Default" : $"#{(int)Math.Round(A * 255):X2}{(int)Math.Round(R * 255):X2}{(int)Math.Round(G * 255):X2}{(int)Math.Round(B * 255):X2}";
        /// <summary>
        /// ToString gives the same "#AARRGGBB" text as ToHex, and "Default" for the default color.
        /// Xamarin.Forms' Color.ToString gives a bracketed list of A, R, G, B, Hue, Saturation and
        /// Luminosity.
        /// </summary>
        public override string ToString() => ToHex();
        public override bool Equals(object obj) => obj is Color c && c._set == _set && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => (R, G, B, A, _set).GetHashCode();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
        public static readonly Color Orange = FromRgb(255, 165, 0);

        internal static Color Parse(string s)
        {
            s = s.Trim();
            if (s.StartsWith("#")) return FromHex(s);
            if (s.Equals("Default", StringComparison.OrdinalIgnoreCase)) return Default;
            var f = typeof(Color).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null) return (Color)f.GetValue(null);
            throw new FormatException($"Cannot convert \"{s}\" into Xamarin.Forms.Color");
        }
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public static implicit operator Thickness(double uniform) => new Thickness(uniform);
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
        internal static Thickness Parse(string s)
        {
            var p = s.Split(',').Select(x => double.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            switch (p.Length)
            {
                case 1: return new Thickness(p[0]);
                case 2: return new Thickness(p[0], p[1]);
                case 4: return new Thickness(p[0], p[1], p[2], p[3]);
                default: throw new FormatException($"Cannot convert \"{s}\" into Xamarin.Forms.Thickness");
            }
        }
    }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public override string ToString() => IsAuto ? "Auto" : IsStar ? Value + "*" : Value.ToString(CultureInfo.InvariantCulture);
        internal static GridLength Parse(string s)
        {
            s = s.Trim();
            if (s.Equals("auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (s.EndsWith("*")) return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name) { _name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Plain { get; } = new Keyboard("Plain");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public override string ToString() => _name;
        internal static Keyboard Parse(string s) => (Keyboard)typeof(Keyboard).GetProperty(s.Trim(), BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
            ?? throw new FormatException($"Cannot convert \"{s}\" into Xamarin.Forms.Keyboard");
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public virtual bool IsEmpty => false;
        public static implicit operator ImageSource(string source)
            => source == null ? null : Uri.TryCreate(source, UriKind.Absolute, out var u) && (u.Scheme == "http" || u.Scheme == "https") ? FromUri(u) : FromFile(source);
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
    }
    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override bool IsEmpty => string.IsNullOrEmpty(File);
        public override string ToString() => File;
        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
        public static implicit operator string(FileImageSource file) => file?.File;
    }
    public sealed class UriImageSource : ImageSource
    {
        /// <summary>
        /// IsEmpty stays false here even when Uri is null, since this class does not override it.
        /// Xamarin.Forms' UriImageSource is empty when its Uri is null.
        /// </summary>
        public Uri Uri { get; set; }
        public override string ToString() => Uri?.ToString();
    }
    public enum ConstraintType { RelativeToParent, RelativeToView, Constant }

    public sealed class Constraint
    {
        internal Func<RelativeLayout, double> Measure;
        public static Constraint Constant(double size) => new Constraint { Measure = p => size };
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint { Measure = measure };
        public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure) => new Constraint { Measure = p => measure(p, view) };
    }

    public sealed class ConstraintExpression
    {
        public double Constant { get; set; }
        public string ElementName { get; set; }
        public double Factor { get; set; }
        public string Property { get; set; }
        public ConstraintType Type { get; set; }
        public Constraint ProvideValue()
        {
            var pi = typeof(VisualElement).GetProperty(Property ?? "Width");
            switch (Type)
            {
                case ConstraintType.Constant: return Constraint.Constant(Constant);
                // RelativeToView is handled like RelativeToParent here, and ElementName is
                // ignored, so the named view's property is never read. For example, Factor 0.5 and
                // Constant 10 on Width give the parent's width × 0.5 + 10. Xamarin.Forms measures
                // the view named by ElementName instead.
                default: return Constraint.RelativeToParent(p => (double)pi.GetValue(p) * Factor + Constant);
            }
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }
    public class TappedEventArgs : EventArgs { public TappedEventArgs(object parameter) { Parameter = parameter; } public object Parameter { get; } }
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection) { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    /// <summary>Conversion of values (and XAML strings) to a property's type, as Xamarin.Forms' type converters do.</summary>
    internal static class Conv
    {
        /// <summary>
        /// These are fixed point sizes, for example Large always gives 22. Xamarin.Forms asks the
        /// platform for each named size through Device.GetNamedSize, so the real values vary by
        /// device and element.
        /// </summary>
        static readonly Dictionary<NamedSize, double> Sizes = new Dictionary<NamedSize, double>
        { [NamedSize.Default] = 14, [NamedSize.Micro] = 10, [NamedSize.Small] = 14, [NamedSize.Medium] = 17, [NamedSize.Large] = 22,
          [NamedSize.Body] = 16, [NamedSize.Header] = 96, [NamedSize.Title] = 24, [NamedSize.Subtitle] = 16, [NamedSize.Caption] = 12 };
        internal static double FontSize(NamedSize s) => Sizes[s];

        public static object To(object v, Type t)
        {
            if (t == null || t == typeof(object)) return v;
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (v == null) return t.IsValueType && u == t ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (v is string s) return FromString(s, u);
            if (u == typeof(string)) return v is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : v.ToString();
            if (u.IsEnum) return Enum.ToObject(u, v);
            if (u == typeof(GridLength) && v is IConvertible) return new GridLength(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            if (u == typeof(Thickness) && v is IConvertible) return new Thickness(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            var op = Implicit(u, v.GetType());
            if (op != null) return op.Invoke(null, new[] { v });
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(u)) return Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
            throw new InvalidCastException($"Cannot convert {v.GetType().Name} '{v}' to {t.Name}");
        }

        static MethodInfo Implicit(Type to, Type from)
            => to.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(from.GetMethods(BindingFlags.Public | BindingFlags.Static))
                 .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        public static object FromString(string s, Type t)
        {
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (u == typeof(string) || u == typeof(object)) return s;
            var inv = CultureInfo.InvariantCulture;
            s = s.Trim();
            try
            {
                if (u == typeof(bool)) return bool.Parse(s);
                if (u == typeof(double))
                {
                    // Here any double-typed property accepts a NamedSize name such as "Large"
                    // (giving 22 from the table above). Xamarin.Forms accepts such names only for
                    // font-size properties, through its FontSizeConverter. The digit check keeps
                    // numeric strings like "1" from matching a NamedSize by its number, so they
                    // are parsed as ordinary numbers.
                    if (Enum.TryParse<NamedSize>(s, out var ns) && !char.IsDigit(s[0])) return Sizes[ns];
                    return double.Parse(s, NumberStyles.Float, inv);
                }
                if (u == typeof(float)) return float.Parse(s, NumberStyles.Float, inv);
                if (u == typeof(int)) return int.Parse(s, inv);
                if (u == typeof(long)) return long.Parse(s, inv);
                if (u == typeof(decimal)) return decimal.Parse(s, inv);
                if (u.IsEnum) return Enum.Parse(u, s, true);
                if (u == typeof(Color)) return Color.Parse(s);
                if (u == typeof(Thickness)) return Thickness.Parse(s);
                if (u == typeof(GridLength)) return GridLength.Parse(s);
                if (u == typeof(Keyboard)) return Keyboard.Parse(s);
                if (u == typeof(LayoutOptions))
                    return typeof(LayoutOptions).GetField(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) ?? throw new FormatException();
                if (u == typeof(ImageSource)) return (ImageSource)s;
                if (u == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
                if (u == typeof(TimeSpan)) return TimeSpan.Parse(s, inv);
                if (u == typeof(DateTime)) return DateTime.Parse(s, inv);
                if (u == typeof(Type)) return Type.GetType(s, true);
                var op = Implicit(u, typeof(string));
                if (op != null) return op.Invoke(null, new object[] { s });
            }
            catch (Exception e) when (!(e is FormatException)) { throw new FormatException($"Cannot convert \"{s}\" into {u.FullName}", e); }
            catch (FormatException e) { throw new FormatException($"Cannot convert \"{s}\" into {u.FullName}", e); }
            throw new FormatException($"Cannot convert \"{s}\" into {u.FullName}");
        }
    }
}

// Stands in for Xamarin.Forms' views and layouts (VisualElement, Label, Entry, Editor, Button, ImageButton,
// Image, Picker, StackLayout, Grid, RelativeLayout, ScrollView, Frame, CollectionView, CarouselView, gestures).
// It draws nothing: it keeps the values, raises the events and makes list items from their templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Keeps the state of views and layouts as bindable values and links children into the element
    /// tree through Adopt and Disown. Send methods stand in for user input. IContentHost lets a
    /// caller hand a parsed child to whichever child list or Content slot a container has.
    /// </summary>
    internal interface IContentHost { void AddContent(object child); }

    public class VisualElement : Element
    {
        public static readonly BindableProperty StyleProperty = P<VisualElement, Style>("Style", null,
            (b, o, n) => { ((Style)o)?.Unapply(b); ((Style)n)?.Apply(b); });
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        [BP(true)] public bool IsVisible { get => GV<bool>(); set => SV(value); }
        [BP(true)] public bool IsEnabled { get => GV<bool>(); set => SV(value); }
        [BP(1)] public double Opacity { get => GV<double>(); set => SV(value); }
        [BP(1)] public double Scale { get => GV<double>(); set => SV(value); }
        [BP] public Color BackgroundColor { get => GV<Color>(); set => SV(value); }
        [BP(-1)] public double WidthRequest { get => GV<double>(); set => SV(value); }
        [BP(-1)] public double HeightRequest { get => GV<double>(); set => SV(value); }
        [BP] public FlowDirection FlowDirection { get => GV<FlowDirection>(); set => SV(value); }
        /// <summary>Nothing is laid out: -1, as Xamarin.Forms reports before layout.</summary>
        public double Width => -1;
        public double Height => -1;

        ResourceDictionary _resources;
        public ResourceDictionary Resources { get => _resources ?? (_resources = new ResourceDictionary()); set => _resources = value; }
        internal override ResourceDictionary ResourcesOrNull => _resources;

        INavigation _navigation;
        public INavigation Navigation => _navigation ?? (_navigation = new NavigationImpl(this));
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = P<View, LayoutOptions>("HorizontalOptions", LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = P<View, LayoutOptions>("VerticalOptions", LayoutOptions.Fill);
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        [BP] public Thickness Margin { get => GV<Thickness>(); set => SV(value); }
        IList<IGestureRecognizer> _gestures;
        public IList<IGestureRecognizer> GestureRecognizers => _gestures ?? (_gestures = new ElementCollection<IGestureRecognizer>(this));
        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren.Concat((_gestures ?? new IGestureRecognizer[0]).OfType<BindableObject>());
    }

    public interface IGestureRecognizer { }
    public class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        [BP] public ICommand Command { get => GV<ICommand>(); set => SV(value); }
        [BP] public object CommandParameter { get => GV<object>(); set => SV(value); }
        [BP(1)] public int NumberOfTapsRequired { get => GV<int>(); set => SV(value); }
        public event EventHandler Tapped;
        /// <summary>Raises Tapped (and runs Command) as the user's tap on <paramref name="sender"/> does.</summary>
        public void SendTapped(View sender)
        {
            var p = CommandParameter;
            if (Command != null && Command.CanExecute(p)) Command.Execute(p);
            Tapped?.Invoke(sender, new TappedEventArgs(p));
        }
    }

    public abstract class Layout : View
    {
        [BP] public Thickness Padding { get => GV<Thickness>(); set => SV(value); }
        [BP(false)] public bool IsClippedToBounds { get => GV<bool>(); set => SV(value); }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout, IContentHost where T : View
    {
        ElementCollection<T> _children;
        internal ElementCollection<T> ChildList => _children ?? (_children = MakeChildren());
        internal virtual ElementCollection<T> MakeChildren() => new ElementCollection<T>(this);
        public IList<T> Children => ChildList;
        public override IEnumerable<Element> LogicalChildren => ChildList;
        void IContentHost.AddContent(object child) => ChildList.Add((T)child);
    }

    public class StackLayout : Layout<View>
    {
        [BP] public StackOrientation Orientation { get => GV<StackOrientation>(); set => SV(value); }
        [BP(6)] public double Spacing { get => GV<double>(); set => SV(value); }
    }

    public sealed class RowDefinition : BindableObject { [BP("*")] public GridLength Height { get => GV<GridLength>(); set => SV(value); } }
    public sealed class ColumnDefinition : BindableObject { [BP("*")] public GridLength Width { get => GV<GridLength>(); set => SV(value); } }
    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition> { }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static int GetRow(BindableObject b) => (int)b.GetValue(RowProperty);
        public static int GetColumn(BindableObject b) => (int)b.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject b) => (int)b.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject b) => (int)b.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject b, int value) => b.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject b, int value) => b.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject b, int value) => b.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject b, int value) => b.SetValue(ColumnSpanProperty, value);
        [BP(6)] public double RowSpacing { get => GV<double>(); set => SV(value); }
        [BP(6)] public double ColumnSpacing { get => GV<double>(); set => SV(value); }
        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        internal override ElementCollection<View> MakeChildren() => new GridChildren(this);
        public new IGridList<View> Children => (GridChildren)ChildList;
        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren.Concat(RowDefinitions).Concat(ColumnDefinitions);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
        }
        sealed class GridChildren : ElementCollection<View>, IGridList<View>
        {
            public GridChildren(Grid g) : base(g) { }
            /// <summary>
            /// Neither Add overload checks its ranges, unlike Xamarin.Forms, which throws
            /// ArgumentOutOfRangeException for a negative left or top, or when right is not above
            /// left or bottom not above top. Here the spans are stored as they come: left 2 and
            /// right 2 give ColumnSpan 0.
            /// </summary>
            public void Add(View view, int left, int top) { SetColumn(view, left); SetRow(view, top); base.Add(view); }
            public void Add(View view, int left, int right, int top, int bottom)
            { SetColumn(view, left); SetRow(view, top); SetColumnSpan(view, right - left); SetRowSpan(view, bottom - top); base.Add(view); }
        }
    }

    public class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout));
        public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout));
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout));
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout));
        public static void SetXConstraint(BindableObject b, Constraint c) => b.SetValue(XConstraintProperty, c);
        public static void SetYConstraint(BindableObject b, Constraint c) => b.SetValue(YConstraintProperty, c);
        public static void SetWidthConstraint(BindableObject b, Constraint c) => b.SetValue(WidthConstraintProperty, c);
        public static void SetHeightConstraint(BindableObject b, Constraint c) => b.SetValue(HeightConstraintProperty, c);
        internal override ElementCollection<View> MakeChildren() => new RelativeChildren(this);
        public new IRelativeList<View> Children => (RelativeChildren)ChildList;

        public interface IRelativeList<T> : IList<T> where T : View
        {
            void Add(T view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null);
        }
        sealed class RelativeChildren : ElementCollection<View>, IRelativeList<View>
        {
            public RelativeChildren(RelativeLayout r) : base(r) { }
            public void Add(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
            {
                if (xConstraint != null) SetXConstraint(view, xConstraint);
                if (yConstraint != null) SetYConstraint(view, yConstraint);
                if (widthConstraint != null) SetWidthConstraint(view, widthConstraint);
                if (heightConstraint != null) SetHeightConstraint(view, heightConstraint);
                base.Add(view);
            }
        }
    }

    /// <summary>Base of the views with one Content view (ContentView, Frame, ScrollView).</summary>
    [ContentProperty("Content")]
    public abstract class SingleContentLayout : Layout, IContentHost
    {
        View _content;
        public View Content
        {
            get => _content;
            set { if (_content == value) return; Disown(_content); _content = value; Adopt(value); OnPropertyChanged(); }
        }
        public override IEnumerable<Element> LogicalChildren => _content == null ? Enumerable.Empty<Element>() : new Element[] { _content };
        void IContentHost.AddContent(object child) => Content = (View)child;
    }

    public class ContentView : SingleContentLayout { }
    public class Frame : ContentView
    {
        [BP(-1)] public float CornerRadius { get => GV<float>(); set => SV(value); }
    }
    public class ScrollView : SingleContentLayout { [BP] public ScrollOrientation Orientation { get => GV<ScrollOrientation>(); set => SV(value); } }

    /// <summary>Text properties shared by Label, InputView, Button and Picker.</summary>
    public abstract class TextView : View
    {
        [BP] public Color TextColor { get => GV<Color>(); set => SV(value); }
        [BP(14)] public double FontSize { get => GV<double>(); set => SV(value); }
        [BP] public FontAttributes FontAttributes { get => GV<FontAttributes>(); set => SV(value); }
        [BP] public TextAlignment HorizontalTextAlignment { get => GV<TextAlignment>(); set => SV(value); }
        [BP] public TextAlignment VerticalTextAlignment { get => GV<TextAlignment>(); set => SV(value); }
    }

    [ContentProperty("Text")]
    public class Label : TextView
    {
        public static readonly BindableProperty TextProperty = P<Label, string>("Text");
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        [BP] public Thickness Padding { get => GV<Thickness>(); set => SV(value); }
        [BP(LineBreakMode.WordWrap)] public LineBreakMode LineBreakMode { get => GV<LineBreakMode>(); set => SV(value); }
    }

    /// <summary>Entry and Editor: Text (two-way bindable), TextChanged, Completed.</summary>
    public abstract class InputView : TextView
    {
        public static readonly BindableProperty TextProperty = P<InputView, string>("Text", null,
            (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)), BindingMode.TwoWay);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        [BP] public string Placeholder { get => GV<string>(); set => SV(value); }
        [BP] public Keyboard Keyboard { get => GV<Keyboard>() ?? Keyboard.Default; set => SV(value); }
        [BP(false)] public bool IsReadOnly { get => GV<bool>(); set => SV(value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;
        /// <summary>Raises Completed, as the keyboard's return key does.</summary>
        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class Entry : InputView { [BP(false)] public bool IsPassword { get => GV<bool>(); set => SV(value); } }
    public class Editor : InputView { [BP] public EditorAutoSizeOption AutoSize { get => GV<EditorAutoSizeOption>(); set => SV(value); } }

    public class Button : TextView
    {
        public static readonly BindableProperty TextProperty = P<Button, string>("Text");
        public static readonly BindableProperty CommandParameterProperty = P<Button, object>("CommandParameter");
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        [BP] public ICommand Command { get => GV<ICommand>(); set => SV(value); }
        [BP] public Color BorderColor { get => GV<Color>(); set => SV(value); }
        [BP(-1)] public double BorderWidth { get => GV<double>(); set => SV(value); }
        [BP(-1)] public int CornerRadius { get => GV<int>(); set => SV(value); }
        [BP] public Thickness Padding { get => GV<Thickness>(); set => SV(value); }
        public event EventHandler Clicked;
        /// <summary>The user's tap: Command, then Clicked. A disabled button ignores it.</summary>
        public void SendClicked() => Tap.Send(this, Command, CommandParameter, Clicked);
    }

    internal static class Tap
    {
        /// <summary>
        /// Only IsEnabled and CanExecute at the moment of the tap gate the command here.
        /// Xamarin.Forms sets a Button's or ImageButton's IsEnabled from its Command's CanExecute
        /// and follows CanExecuteChanged, but this stub never changes IsEnabled. So a button whose
        /// command cannot execute still raises Clicked.
        /// </summary>
        internal static void Send(View v, ICommand cmd, object p, EventHandler clicked)
        {
            if (!v.IsEnabled) return;
            if (cmd != null && cmd.CanExecute(p)) cmd.Execute(p);
            clicked?.Invoke(v, EventArgs.Empty);
        }
    }

    public class ImageButton : View
    {
        [BP] public ImageSource Source { get => GV<ImageSource>(); set => SV(value); }
        [BP] public Aspect Aspect { get => GV<Aspect>(); set => SV(value); }
        [BP] public ICommand Command { get => GV<ICommand>(); set => SV(value); }
        [BP] public object CommandParameter { get => GV<object>(); set => SV(value); }
        public event EventHandler Clicked;
        /// <summary>The user's tap: Command, then Clicked. A disabled button ignores it.</summary>
        public void SendClicked() => Tap.Send(this, Command, CommandParameter, Clicked);
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = P<Image, ImageSource>("Source");
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        [BP] public Aspect Aspect { get => GV<Aspect>(); set => SV(value); }
    }

    public class BoxView : View
    {
        [BP] public Color Color { get => GV<Color>(); set => SV(value); }
        [BP] public double CornerRadius { get => GV<double>(); set => SV(value); }
    }

    public class ActivityIndicator : View
    {
        [BP(false)] public bool IsRunning { get => GV<bool>(); set => SV(value); }
        [BP] public Color Color { get => GV<Color>(); set => SV(value); }
    }

    /// <summary>Picker: Items (display texts), ItemsSource + ItemDisplayBinding, SelectedIndex/SelectedItem kept in step;
    /// SelectedIndexChanged when the index changes.</summary>
    public class Picker : TextView
    {
        public static readonly BindableProperty ItemsSourceProperty = P<Picker, IList>("ItemsSource", null, (b, o, n) => ((Picker)b).OnItemsSource((IList)o, (IList)n));
        /// <summary>
        /// No coercion in this stub, unlike Xamarin.Forms, which clamps SelectedIndex to the range
        /// -1 to Items.Count-1. Here setting 5 with three items keeps 5, and SyncItem makes
        /// SelectedItem null. Only Refill pulls an index that has run past the end back to Count-1.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = P<Picker, int>("SelectedIndex", -1, (b, o, n) => ((Picker)b).OnIndex(), BindingMode.TwoWay);
        public static readonly BindableProperty SelectedItemProperty = P<Picker, object>("SelectedItem", null, (b, o, n) => ((Picker)b).OnItem(n), BindingMode.TwoWay);
        [BP] public string Title { get => GV<string>(); set => SV(value); }
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// A plain collection in this stub. Xamarin.Forms locks Items while ItemsSource is set and
        /// throws InvalidOperationException on any change. Here callers may edit Items, and the
        /// next Refill overwrites what they wrote.
        /// </summary>
        public IList<string> Items { get; } = new ObservableCollection<string>();
        BindingBase _display;
        public BindingBase ItemDisplayBinding { get => _display; set { _display = value; Refill(); } }

        bool _sync;
        void OnItemsSource(IList o, IList n)
        {
            if (o is INotifyCollectionChanged oc) oc.CollectionChanged -= Changed;
            if (n is INotifyCollectionChanged nc) nc.CollectionChanged += Changed;
            Refill();
        }
        void Changed(object s, NotifyCollectionChangedEventArgs e) => Refill();

        /// <summary>
        /// Follows only the binding's Path, by reflection, so a Converter or StringFormat on
        /// ItemDisplayBinding is ignored. Xamarin.Forms applies the whole binding to each item.
        /// </summary>
        string Display(object item)
        {
            if (item == null) return null;
            if (_display is Binding b && !string.IsNullOrEmpty(b.Path) && b.Path != ".")
                foreach (var part in b.Path.Split('.')) item = item?.GetType().GetProperty(part)?.GetValue(item);
            return item?.ToString();
        }

        void Refill()
        {
            if (ItemsSource == null) return;
            Items.Clear();
            foreach (var i in ItemsSource) Items.Add(Display(i));
            if (SelectedIndex >= Items.Count) SelectedIndex = Items.Count - 1;
            else SyncItem();
        }

        void SyncItem()
        {
            _sync = true;
            try
            {
                int i = SelectedIndex, n = ItemsSource?.Count ?? Items.Count;
                SelectedItem = i < 0 || i >= n ? null : ItemsSource != null ? ItemsSource[i] : Items[i];
            }
            finally { _sync = false; }
        }

        void OnIndex()
        {
            if (!_sync) SyncItem();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnItem(object item)
        {
            if (_sync) return;
            _sync = true;
            try { SelectedIndex = item == null ? -1 : ItemsSource != null ? ItemsSource.IndexOf(item) : Items.IndexOf(item as string); }
            finally { _sync = false; }
        }
    }

    public abstract class ItemsLayout : BindableObject { protected ItemsLayout(ItemsLayoutOrientation o) { Orientation = o; } public ItemsLayoutOrientation Orientation { get; set; } }
    public class LinearItemsLayout : ItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public static readonly LinearItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly LinearItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
    }
    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout() : base(ItemsLayoutOrientation.Vertical) { }
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get; set; } = 1;
        public double HorizontalItemSpacing { get; set; }
        public double VerticalItemSpacing { get; set; }
    }

    /// <summary>CollectionView/CarouselView base: one view per item of ItemsSource from ItemTemplate, with the item as
    /// BindingContext (remade when ItemsSource or its collection changes); EmptyView when there is no item.</summary>
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = P<ItemsView, IEnumerable>("ItemsSource", null, (b, o, n) => ((ItemsView)b).OnSource((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = P<ItemsView, DataTemplate>("ItemTemplate", null, (b, o, n) => ((ItemsView)b).Remake());
        public static readonly BindableProperty EmptyViewProperty = P<ItemsView, object>("EmptyView", null, (b, o, n) => ((ItemsView)b).Remake());
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }

        readonly List<View> _itemViews = new List<View>();
        View _emptyView;
        /// <summary>The items of ItemsSource, in order.</summary>
        public IReadOnlyList<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        /// <summary>The views made for the items, in order (each one's BindingContext is its item).</summary>
        public IReadOnlyList<View> ItemViews => _itemViews;

        void OnSource(IEnumerable o, IEnumerable n)
        {
            if (o is INotifyCollectionChanged oc) oc.CollectionChanged -= Changed;
            if (n is INotifyCollectionChanged nc) nc.CollectionChanged += Changed;
            Remake();
        }
        void Changed(object s, NotifyCollectionChangedEventArgs e) => Remake();

        internal void Remake()
        {
            foreach (var v in _itemViews) Disown(v);
            _itemViews.Clear();
            Disown(_emptyView); _emptyView = null;
            var items = Items;
            foreach (var item in items)
            {
                var t = ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, this) : ItemTemplate;
                var v = t == null ? new Label { Text = item?.ToString() } : t.CreateContent() as View;
                if (v == null) continue;
                v.BindingContext = item;
                _itemViews.Add(v);
                Adopt(v);
            }
            if (items.Count == 0 && EmptyView != null) Adopt(_emptyView = EmptyView as View ?? new Label { Text = EmptyView.ToString() });
        }
        internal virtual IEnumerable<Element> Before => Enumerable.Empty<Element>();
        public override IEnumerable<Element> LogicalChildren
            => Before.Concat(_itemViews).Concat(_emptyView == null ? Enumerable.Empty<Element>() : new Element[] { _emptyView });
    }

    /// <summary>CollectionView: Header, ItemsLayout, SelectionMode, SelectedItem (two-way bindable) and
    /// SelectionChanged with the previous and current selection.</summary>
    public class CollectionView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = P<CollectionView, object>("Header", null, (b, o, n) => ((CollectionView)b).OnHeader(n));
        public static readonly BindableProperty SelectedItemProperty = P<CollectionView, object>("SelectedItem", null,
            (b, o, n) => ((CollectionView)b).OnSelected(o, n), BindingMode.TwoWay);
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        [BP] public ItemsLayout ItemsLayout { get => GV<ItemsLayout>() ?? LinearItemsLayout.Vertical; set => SV(value); }
        [BP] public SelectionMode SelectionMode { get => GV<SelectionMode>(); set => SV(value); }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        View _header;
        void OnHeader(object value)
        {
            Disown(_header);
            Adopt(_header = value == null ? null : value as View ?? new Label { Text = value.ToString() });
        }
        internal override IEnumerable<Element> Before => _header == null ? Enumerable.Empty<Element>() : new Element[] { _header };
        void OnSelected(object o, object n)
            => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(o == null ? new object[0] : new[] { o }, n == null ? new object[0] : new[] { n }));
    }

    public class CarouselView : ItemsView { }

    /// <summary>Visual states are accepted and not applied (nothing is drawn); the XAML loader skips them.</summary>
    public static class VisualStateManager { }
}

// Stands in for Xamarin.Forms' Application, pages (Page, ContentPage, NavigationPage, Shell with
// FlyoutItem/Tab/ShellContent/MenuItem) and navigation (INavigation: push/pop, modal stack), including
// OnAppearing/OnDisappearing when a page comes to or leaves the top, and DisplayAlert.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        static Application _current;
        public static Application Current { get => _current; set => _current = value; }
        public Application() { Current = this; }

        Page _main;
        internal readonly List<Page> Modals = new List<Page>();
        internal bool Shown;

        /// <summary>Setting it shows the page (OnAppearing once the app is shown) and drops the modal stack.</summary>
        public Page MainPage
        {
            get => _main;
            // A null page is accepted here and simply leaves no main page, whereas Xamarin.Forms'
            // Application throws ArgumentNullException.
            set
            {
                if (_main == value) return;
                Disown(_main);
                foreach (var m in Modals) Disown(m);
                Modals.Clear();
                _main = value;
                Adopt(value);
                OnPropertyChanged();
                Nav.Update();
            }
        }

        ResourceDictionary _resources;
        public ResourceDictionary Resources { get => _resources ?? (_resources = new ResourceDictionary()); set => _resources = value; }
        internal override ResourceDictionary ResourcesOrNull => _resources;
        public override IEnumerable<Element> LogicalChildren => (_main == null ? new Element[0] : new Element[] { _main }).Concat(Modals);

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        internal void SendStart() => OnStart();
        internal void SendSleep() => OnSleep();
        internal void SendResume() => OnResume();
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    /// <summary>A stack of pages: a Shell tab's (root = the tab's content page).</summary>
    internal interface IPageStack
    {
        List<Page> Pages { get; }   // including the root at [0]
        Element Owner { get; }
    }

    /// <summary>Navigation of any element: pushes go to the Shell's current tab (none without a Shell, as on Android);
    /// modal pushes go to the application's modal stack.</summary>
    internal sealed class NavigationImpl : INavigation
    {
        readonly Element _element;
        public NavigationImpl(Element element) { _element = element; }

        IPageStack Stack()
        {
            for (var e = _element; e != null; e = e.Parent)
            {
                if (e is Shell sh) return sh.CurrentItem?.CurrentItem;
                if (e is Application) break;
            }
            return null;
        }
        static Application App => Application.Current ?? throw new InvalidOperationException("No Application");
        static Task<T> Fail<T>(string message) => Task.FromException<T>(new InvalidOperationException(message));

        public IReadOnlyList<Page> ModalStack => Application.Current?.Modals.ToList() ?? new List<Page>();
        public IReadOnlyList<Page> NavigationStack => Stack()?.Pages.ToList() ?? new List<Page>();

        public Task PushAsync(Page page) => PushAsync(page, true);
        /// <summary>
        /// The animated flag is ignored here and in the other push and pop methods: the stack
        /// changes at once and the task is already finished when returned, while in Xamarin.Forms
        /// the task finishes once the navigation completes.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            var s = Stack();
            if (s == null) return Fail<Page>("PushAsync is not supported globally on Android, please use a NavigationPage.");
            if (s.Pages.Contains(page)) return Fail<Page>("Page must not already have a parent.");
            s.Pages.Add(page);
            s.Owner.Adopt(page);
            Nav.Update();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            var s = Stack();
            if (s == null) return Fail<Page>("PopAsync is not supported globally on Android, please use a NavigationPage.");
            if (s.Pages.Count <= 1) return Fail<Page>("Can't pop last page off stack");
            var page = s.Pages[s.Pages.Count - 1];
            s.Pages.RemoveAt(s.Pages.Count - 1);
            s.Owner.Disown(page);
            Nav.Update();
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            var s = Stack();
            if (s == null) return Fail<Page>("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");
            while (s.Pages.Count > 1) { var p = s.Pages[s.Pages.Count - 1]; s.Pages.RemoveAt(s.Pages.Count - 1); s.Owner.Disown(p); }
            Nav.Update();
            return Task.CompletedTask;
        }

        public void RemovePage(Page page)
        {
            var s = Stack() ?? throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
            int i = s.Pages.IndexOf(page);
            if (i < 0) return;
            if (i == 0) throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
            s.Pages.RemoveAt(i);
            s.Owner.Disown(page);
            Nav.Update();
        }

        public void InsertPageBefore(Page page, Page before)
        {
            var s = Stack() ?? throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");
            int i = s.Pages.IndexOf(before);
            if (i < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            s.Pages.Insert(i, page);
            s.Owner.Adopt(page);
            Nav.Update();
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated)
        {
            var app = App;
            app.Modals.Add(page);
            app.Adopt(page);
            Nav.Update();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            var app = App;
            if (app.Modals.Count == 0) return Fail<Page>("PopModalAsync failed because modal stack is currently empty.");
            var page = app.Modals[app.Modals.Count - 1];
            app.Modals.RemoveAt(app.Modals.Count - 1);
            app.Disown(page);
            Nav.Update();
            return Task.FromResult(page);
        }
    }

    /// <summary>Keeps track of the pages shown (top modal or MainPage, and the page shown inside it) and sends
    /// OnDisappearing/OnAppearing to those that leave or come to the top.</summary>
    internal static class Nav
    {
        static List<Page> _shown = new List<Page>();
        static bool _busy, _dirty;

        internal static void Reset() { _shown = new List<Page>(); _busy = _dirty = false; }

        internal static List<Page> Chain()
        {
            var chain = new List<Page>();
            var app = Application.Current;
            if (app == null) return chain;
            var p = app.Modals.Count > 0 ? app.Modals[app.Modals.Count - 1] : app.MainPage;
            while (p != null && !chain.Contains(p))
            {
                chain.Add(p);
                p = p is Shell sh ? sh.VisiblePage : null;
            }
            return chain;
        }

        internal static void Update()
        {
            var app = Application.Current;
            if (app == null || !app.Shown) return;
            if (_busy) { _dirty = true; return; }
            _busy = true;
            try
            {
                do
                {
                    _dirty = false;
                    var chain = Chain();
                    var old = _shown;
                    _shown = chain;
                    foreach (var p in Enumerable.Reverse(old)) if (!chain.Contains(p)) p.SendDisappearing();
                    foreach (var p in chain) if (!old.Contains(p)) p.SendAppearing();
                } while (_dirty);
            }
            finally { _busy = false; }
        }
    }

    public class Page : VisualElement
    {
        [BP] public string Title { get => GV<string>(); set => SV(value); }
        [BP] public Thickness Padding { get => GV<Thickness>(); set => SV(value); }
        [BP] public ImageSource IconImageSource { get => GV<ImageSource>(); set => SV(value); }
        public event EventHandler Appearing, Disappearing;

        /// <summary>True while the page is on screen (between OnAppearing and OnDisappearing).</summary>
        public bool IsAppeared { get; private set; }
        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        public void SendAppearing() { if (IsAppeared) return; IsAppeared = true; OnAppearing(); Appearing?.Invoke(this, EventArgs.Empty); }
        public void SendDisappearing() { if (!IsAppeared) return; IsAppeared = false; OnDisappearing(); Disappearing?.Invoke(this, EventArgs.Empty); }

        /// <summary>The phone's back button. A modal page pops itself by default.</summary>
        public bool SendBackButtonPressed() => OnBackButtonPressed();
        protected virtual bool OnBackButtonPressed()
        {
            if (Parent is Application app && app.MainPage != this && app.Modals.Contains(this))
            {
                Navigation.PopModalAsync();
                return true;
            }
            return false;
        }

        public Task DisplayAlert(string title, string message, string cancel) => Alerts.Show(title, message, null, cancel);
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => Alerts.ShowBool(title, message, accept, cancel);
    }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage, IContentHost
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

    public class TemplatedPage : Page { }

    /// <summary>Only NavigationPage's attached properties are used by LorraRo (a NavigationPage is never shown).</summary>
    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage));
        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(BindableObject page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(BindableObject page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
    }

    public class MenuItem : Element
    {
        [BP] public string Text { get => GV<string>(); set => SV(value); }
        [BP] public ImageSource IconImageSource { get => GV<ImageSource>(); set => SV(value); }
        [BP] public ICommand Command { get => GV<ICommand>(); set => SV(value); }
        [BP] public object CommandParameter { get => GV<object>(); set => SV(value); }
        [BP(true)] public bool IsEnabled { get => GV<bool>(); set => SV(value); }
        public event EventHandler Clicked;
        /// <summary>The user's tap on the menu item: Command, then Clicked.</summary>
        public void SendClicked()
        {
            if (!IsEnabled) return;
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
    // ---------------- Shell ----------------

    public class BaseShellItem : VisualElement
    {
        [BP] public string Title { get => GV<string>(); set => SV(value); }
        [BP] public ImageSource Icon { get => GV<ImageSource>(); set => SV(value); }
        public string Route { get; set; }
    }

    public class ShellGroupItem : BaseShellItem { }

    /// <summary>A top item of the Shell (FlyoutItem, TabBar): its tabs (Items) and the one shown (CurrentItem).</summary>
    [ContentProperty("Items")]
    public class ShellItem : ShellGroupItem, IContentHost
    {
        public ShellItem() { Items = new ElementCollection<ShellSection>(this); }
        public IList<ShellSection> Items { get; }
        ShellSection _current;
        public ShellSection CurrentItem
        {
            get => _current ?? Items.FirstOrDefault();
            set { if (_current == value) return; _current = value; OnPropertyChanged(); Nav.Update(); }
        }
        public override IEnumerable<Element> LogicalChildren => Items;
        void IContentHost.AddContent(object child) => Items.Add(child as ShellSection ?? (ShellSection)(ShellContent)child);
        public static implicit operator ShellItem(ShellSection section) { var i = new ShellItem { Title = section.Title }; i.Items.Add(section); return i; }
        public static implicit operator ShellItem(ShellContent content) => (ShellSection)content;
        public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;
        public static implicit operator ShellItem(MenuItem menuItem) => new MenuShellItem(menuItem);
    }
    public class FlyoutItem : ShellItem { }
    public class TabBar : ShellItem { }

    /// <summary>A MenuItem placed in the Shell's flyout.</summary>
    public sealed class MenuShellItem : ShellItem
    {
        internal MenuShellItem(MenuItem item) { MenuItem = item; Adopt(item); Title = item.Text; }
        public MenuItem MenuItem { get; }
        public override IEnumerable<Element> LogicalChildren => new Element[] { MenuItem };
    }

    /// <summary>A tab: its contents, and its navigation stack (root = the current content's page).</summary>
    [ContentProperty("Items")]
    public class ShellSection : ShellGroupItem, IContentHost, IPageStack
    {
        public ShellSection() { Items = new ElementCollection<ShellContent>(this); }
        public IList<ShellContent> Items { get; }
        ShellContent _current;
        public ShellContent CurrentItem
        {
            get => _current ?? Items.FirstOrDefault();
            set { if (_current == value) return; _current = value; OnPropertyChanged(); Nav.Update(); }
        }
        readonly List<Page> _stack = new List<Page>();
        /// <summary>The tab's pages: its content page, then the pages pushed on it.</summary>
        public IReadOnlyList<Page> Stack => ((IPageStack)this).Pages.ToList();
        List<Page> IPageStack.Pages
        {
            get
            {
                var root = CurrentItem?.GetOrCreatePage();
                if (_stack.Count == 0) _stack.Add(root); else _stack[0] = root;
                return _stack;
            }
        }
        Element IPageStack.Owner => this;
        internal Page VisiblePage => ((IPageStack)this).Pages.LastOrDefault();
        internal int PushedCount => ((IPageStack)this).Pages.Count - 1;
        public override IEnumerable<Element> LogicalChildren => Items.Cast<Element>().Concat(_stack.Skip(1));
        void IContentHost.AddContent(object child) => Items.Add(child as ShellContent ?? (ShellContent)(TemplatedPage)child);
        public static implicit operator ShellSection(ShellContent content) { var s = new ShellSection { Title = content.Title }; s.Items.Add(content); return s; }
        public static implicit operator ShellSection(TemplatedPage page) => (ShellContent)page;
    }
    public class Tab : ShellSection { }

    /// <summary>The page of a tab: Content, or ContentTemplate's page made when the tab is first shown.</summary>
    [ContentProperty("Content")]
    public class ShellContent : BaseShellItem, IContentHost
    {
        [BP] public DataTemplate ContentTemplate { get => GV<DataTemplate>(); set => SV(value); }
        object _content; Page _page;
        public object Content { get => _content; set { _content = value; if (value is Page p) { _page = p; Adopt(p); } } }
        internal Page GetOrCreatePage()
        {
            if (_page == null && ContentTemplate != null) { _page = (Page)ContentTemplate.CreateContent(); Adopt(_page); }
            return _page;
        }
        /// <summary>The page if it has been made.</summary>
        public Page Page => _page;
        public override IEnumerable<Element> LogicalChildren => _page == null ? Enumerable.Empty<Element>() : new Element[] { _page };
        void IContentHost.AddContent(object child) => Content = child;
        public static implicit operator ShellContent(TemplatedPage page) => new ShellContent { Content = page, Title = page.Title };
    }

    /// <summary>Shell: flyout items (Items: FlyoutItem &gt; Tab &gt; ShellContent, and MenuItems), CurrentItem,
    /// FlyoutHeader, FlyoutIsPresented; pushes go on the current tab's stack.</summary>
    [ContentProperty("Items")]
    public class Shell : Page, IContentHost
    {
        public static Shell Current => Application.Current?.MainPage as Shell;
        public Shell() { Items = new ElementCollection<ShellItem>(this); }
        public IList<ShellItem> Items { get; }
        ShellItem _current;
        public ShellItem CurrentItem
        {
            get => _current ?? Items.FirstOrDefault(i => !(i is MenuShellItem));
            set { if (_current == value) return; _current = value; OnPropertyChanged(); Nav.Update(); }
        }
        internal Page VisiblePage => CurrentItem?.CurrentItem?.VisiblePage;

        public static readonly BindableProperty FlyoutIsPresentedProperty = P<Shell, bool>("FlyoutIsPresented", false, null, BindingMode.TwoWay);
        public static readonly BindableProperty FlyoutHeaderProperty = P<Shell, object>("FlyoutHeader", null, (b, o, n) => { ((Shell)b).Disown(o as Element); ((Shell)b).Adopt(n as Element); });
        public bool FlyoutIsPresented { get => (bool)GetValue(FlyoutIsPresentedProperty); set => SetValue(FlyoutIsPresentedProperty, value); }
        public object FlyoutHeader { get => GetValue(FlyoutHeaderProperty); set => SetValue(FlyoutHeaderProperty, value); }
        public Color FlyoutBackgroundColor { get; set; }
        public DataTemplate FlyoutHeaderTemplate { get; set; }
        public FlyoutHeaderBehavior FlyoutHeaderBehavior { get; set; }
        public FlyoutBehavior FlyoutBehavior { get; set; } = FlyoutBehavior.Flyout;
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate MenuItemTemplate { get; set; }

        public override IEnumerable<Element> LogicalChildren => (FlyoutHeader is Element h ? new[] { h } : new Element[0]).Concat(Items);
        void IContentHost.AddContent(object child)
        {
            switch (child)
            {
                case ShellItem i: Items.Add(i); break;
                case ShellSection s: Items.Add(s); break;
                case ShellContent c: Items.Add(c); break;
                case TemplatedPage p: Items.Add(p); break;
                case MenuItem m: Items.Add(m); break;
                default: throw new InvalidOperationException($"{child?.GetType().Name} cannot be a Shell item");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (VisiblePage != null && VisiblePage != this && VisiblePage.SendBackButtonPressed()) return true;
            var section = CurrentItem?.CurrentItem;
            if (section != null && section.PushedCount > 0) { Navigation.PopAsync(); return true; }
            return false;
        }

        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static bool GetTabBarIsVisible(BindableObject obj) => (bool)obj.GetValue(TabBarIsVisibleProperty);
        /// <summary>
        /// In this stub the value is only stored and read back by GetTabBarIsVisible; in
        /// Xamarin.Forms Shell hides its tab bar while such a page is shown.
        /// </summary>
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
    }
}

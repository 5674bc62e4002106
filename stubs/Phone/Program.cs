// Stand-in for the phone: starts the real LorraRo App on the Xamarin.Forms stand-in's UI thread,
// prints the page on top as text and takes the member's commands, one a line, until `quit`.
// Preferences are kept in preferences.json beside this program (secure storage in preferences.json.secure),
// so a new start finds them as on a phone.
using LorraRo;
using Xamarin.Forms;
using Xamarin.Forms.Platform;

const string Help = "commands: type NAME TEXT | tap NAME-or-TEXT | tap LIST INDEX | pick NAME INDEX | select NAME INDEX | tab TITLE | menu TEXT | back | answer BUTTON | quit";
var host = Host.Start(() => new App(), Path.Combine(AppContext.BaseDirectory, "preferences.json"));
Settle();
Console.WriteLine(Help);
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0) continue;
    var verb = parts[0].ToLowerInvariant();
    var rest = parts.Length > 1 ? parts[1] : "";
    if (verb == "quit") break;
    try
    {
        var said = host.Invoke(() => Do(verb, rest));
        if (said != null) { Console.WriteLine("? " + said); continue; }
    }
    catch (Exception e) { Console.WriteLine("? " + e.Message); continue; }
    Settle();
    Print();
}
host.Dispose();

void Settle()
{
    try { host.WaitIdle(); }
    catch (AppCrashedException e) { Console.WriteLine("!! the app crashed: " + e.InnerException); }
    catch (TimeoutException) { Console.WriteLine("!! the app is still busy"); }
}

// Carries out one command on the UI thread; returns what was wrong with it, or null.
string Do(string verb, string rest)
{
    var page = host.CurrentPage;
    var (name, arg) = Split(rest);
    switch (verb)
    {
        case "type":
            if (!(Host.Find(page, name) is InputView input)) return "no entry " + name;
            input.Text = arg;
            return null;
        case "tap":
            if (int.TryParse(arg, out var index) && Host.Find(page, name) is ItemsView list)
                return index < list.ItemViews.Count ? Tap(list.ItemViews[index]) : "no item " + index;
            return Tap(Host.Find(page, rest) ?? Host.Descendants(page).FirstOrDefault(e => TextOf(e) == rest));
        case "pick":
            if (!(Host.Find(page, name) is Picker picker)) return "no picker " + name;
            picker.SelectedIndex = int.Parse(arg);
            return null;
        case "select":
            if (!(Host.Find(page, name) is CollectionView view)) return "no list " + name;
            view.SelectedItem = view.Items[int.Parse(arg)];
            return null;
        case "tab":
            var tab = (host.App.MainPage as Shell)?.CurrentItem?.Items.FirstOrDefault(t => t.Title == rest);
            if (tab == null) return "no tab " + rest;
            ((Shell)host.App.MainPage).CurrentItem.CurrentItem = tab;
            return null;
        case "menu":
            var shell = host.App.MainPage as Shell;
            var item = shell?.Items.FirstOrDefault(i => i.Title == rest || (i as MenuShellItem)?.MenuItem.Text == rest);
            if (item == null) return "no menu item " + rest;
            if (item is MenuShellItem menu) menu.MenuItem.SendClicked(); else shell.CurrentItem = item;
            return null;
        case "back":
            host.SendBackButton();
            return null;
        case "answer":
            if (host.Alert == null) return "no alert is open";
            host.Answer(rest);
            return null;
        default:
            return Help;
    }
}

// A tap on a button, or on the nearest view that takes taps (a tile, a tab header).
string Tap(Element target)
{
    if (target is Button button) { button.SendClicked(); return null; }
    if (target is ImageButton imageButton) { imageButton.SendClicked(); return null; }
    for (var e = target; e != null; e = e.Parent)
    {
        if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
        {
            tap.SendTapped(view);
            return null;
        }
    }
    var inner = target == null ? null : Host.Descendants(target).FirstOrDefault(e => e is Button || e is ImageButton);
    return inner != null ? Tap(inner) : "nothing to tap there";
}

(string, string) Split(string text)
{
    var parts = text.Split(' ', 2);
    return (parts[0], parts.Length > 1 ? parts[1] : "");
}

string TextOf(Element e) => e switch
{
    Label label => label.Text,
    Button button => button.Text,
    _ => null,
};

void Print()
{
    host.Invoke(() =>
    {
        var page = host.CurrentPage;
        Console.WriteLine();
        Console.WriteLine("==== " + page.Title + " ====");
        if (host.App.MainPage is Shell shell && shell.Navigation.ModalStack.Count == 0)
        {
            var header = shell.FlyoutHeader is Element h ? Host.Descendants(h).OfType<Label>().Select(l => l.Text) : Enumerable.Empty<string>();
            Console.WriteLine("flyout: " + string.Join(" / ", header.Where(t => !string.IsNullOrEmpty(t))));
            Console.WriteLine("menu: " + string.Join(", ", shell.Items.Select(i => (i as MenuShellItem)?.MenuItem.Text ?? i.Title)));
            Console.WriteLine("tabs: " + string.Join(", ", shell.CurrentItem.Items.Select(t => t == shell.CurrentItem.CurrentItem ? "[" + t.Title + "]" : t.Title)));
        }
        PrintTree(page, "  ");
        foreach (var alert in host.OpenAlerts)
            Console.WriteLine($"!! ALERT {alert.Title} {alert.Message}  [{string.Join(" | ", alert.Buttons)}]".Replace("\n", " "));
    });
}

void PrintTree(Element root, string indent)
{
    foreach (var e in root.LogicalChildren)
    {
        if (e is VisualElement v && !v.IsVisible) continue;
        var name = Host.NameOf(e);
        var tag = string.IsNullOrEmpty(name) ? "" : name + ": ";
        switch (e)
        {
            case Label label:
                if (!string.IsNullOrEmpty(label.Text)) Console.WriteLine(indent + tag + label.Text);
                continue;
            case Entry entry:
                Console.WriteLine($"{indent}{tag}[{(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)}] {entry.Placeholder}");
                continue;
            case Editor editor:
                Console.WriteLine($"{indent}{tag}[{editor.Text}]");
                continue;
            case Picker picker:
                Console.WriteLine($"{indent}{tag}picker {picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "-")}");
                Console.WriteLine(indent + "  " + string.Join(", ", picker.Items.Select((t, i) => i + ") " + t)));
                continue;
            case Button button:
                Console.WriteLine($"{indent}{tag}({button.Text}){(button.IsEnabled ? "" : " disabled")}");
                continue;
            case ImageButton imageButton:
                Console.WriteLine($"{indent}{tag}(image {Source(imageButton.Source)})");
                continue;
            case Image image:
                if (image.Source is UriImageSource) Console.WriteLine($"{indent}{tag}image {Source(image.Source)}");
                continue;
            case ItemsView list:
                Console.WriteLine($"{indent}{tag}list of {list.ItemViews.Count}");
                for (int i = 0; i < list.ItemViews.Count; i++)
                {
                    var texts = Host.Descendants(list.ItemViews[i]).Select(Shown).Where(t => !string.IsNullOrEmpty(t));
                    Console.WriteLine($"{indent}  {i}) {string.Join(" | ", texts)}");
                }
                continue;
            case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                Console.WriteLine($"{indent}{tag}[tile {string.Join(" ", Host.Descendants(view).OfType<Label>().Select(l => l.Text))}]");
                continue;
        }
        PrintTree(e, indent);
    }
}

string Shown(Element e) => e switch
{
    Label label => label.Text,
    Button button => "(" + button.Text + ")",
    ImageButton imageButton => "(image " + Source(imageButton.Source) + ")",
    Image image when image.Source is UriImageSource => "image " + Source(image.Source),
    _ => null,
};

string Source(ImageSource source) => source switch
{
    FileImageSource file => file.File,
    UriImageSource uri => uri.Uri.ToString(),
    _ => "",
};

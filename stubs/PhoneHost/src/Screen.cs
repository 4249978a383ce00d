// Stand-in for the phone's screen and touch: shows the top dialog, popup or page as text lines, numbering what a finger can use.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Controls.UserDialogs.Maui;
using SyroNex.Popups;

namespace PhoneHost;

public class Screen
{
    private static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    private readonly IWindow _window;
    private readonly List<string> _lines = new();
    private readonly List<Item> _items = new();
    private readonly ConditionalWeakTable<Element, Dictionary<object, Element>> _rows = new();
    private readonly List<DevExpress.Maui.Controls.DXPopup> _dropDowns = new();
    private ToastConfig _toast;
    private bool _transparent;
    private bool _masked;

    /// <summary>
    /// Looks for the top page often, as a phone's renderer shows each new page at once: a shell
    /// content's page is made then, and MAUI tells it that it appears.
    /// </summary>
    public Screen(IWindow window)
    {
        _window = window;
        var timer = Platform.MainLoop.CreateTimer();
        timer.Interval = TimeSpan.FromMilliseconds(100);
        timer.Tick += (_, _) => TopPage();
        timer.Start();
    }

    public const string Commands = "commands: show, type <name> <text>, tap <name>, answer <button>, back, wait [seconds], quit";

    private sealed record Item(string Text, Action Tap, Action<string> Type);

    /// <summary>
    /// Runs one command on the main thread and returns what the phone answers. Names are read
    /// afresh from the screen, so a number from the last show still names the same thing.
    /// </summary>
    public string Run(string verb, string rest)
    {
        Read();
        return verb switch
        {
            "show" => Show(),
            "tap" => Act(rest, item => item.Tap, (item, act) => { act(); return $"tapped {item.Text}"; }),
            "type" => Type(rest),
            "answer" => UserDialogs.Instance.Dialogs.Count == 0 ? "no dialog is open"
                : UserDialogs.Instance.Answer(rest) ? $"answered {rest}" : $"the dialog has no button {rest}",
            "back" => Back(),
            "wait" => "waited",
            _ => $"unknown command {verb}; {Commands}"
        };
    }

    private string Type(string rest)
    {
        var quoted = rest.StartsWith('"') && rest.IndexOf('"', 1) > 0;
        var end = quoted ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ') is var space and > 0 ? space : rest.Length;
        var text = rest[end..].Trim();
        return Act(rest[..end].Trim('"'), item => item.Type, (item, type) => { type(text); return $"typed into {item.Text}"; });
    }

    /// <summary>
    /// Finds the named thing by its number or its text and does what it takes.
    /// </summary>
    private string Act<T>(string name, Func<Item, T> action, Func<Item, T, string> act) where T : Delegate
    {
        if (_masked)
            return $"the loading overlay \"{UserDialogs.Instance.Hud}\" takes the touch; nothing beneath it is reached";
        var named = int.TryParse(name, out var n) && n >= 1 && n <= _items.Count ? new[] { _items[n - 1] }
            : _items.Where(i => i.Text.Contains($"\"{name}\"", StringComparison.OrdinalIgnoreCase))
                .Concat(_items.Where(i => i.Text.Contains(name, StringComparison.OrdinalIgnoreCase))).ToArray();
        if (named.Length == 0)
            return $"nothing named {name} on the screen";
        var item = named.FirstOrDefault(i => action(i) != null);
        if (item == null)
            return $"{named[0].Text} does not take that";
        // An open drop-down popup closes first: a tap outside it closes it, and a choice in it is made in a list that opens outside it.
        _dropDowns.ForEach(d => d.IsOpen = false);
        return act(item, action(item));
    }

    /// <summary>
    /// The phone's back key: a dialog waits for its answer, a popup may keep it or is hidden,
    /// otherwise the window passes it to its modal or page.
    /// </summary>
    private string Back()
    {
        if (UserDialogs.Instance.Dialogs.Count > 0)
            return "a dialog is open: answer it";
        if (PopupService.Current.PopupStack.LastOrDefault() is { } popup)
        {
            if (!popup.SendBackButtonPressed())
                PopupService.Current.HidePopupAsync();
            return "back";
        }
        return _window.BackButtonClicked() ? "back" : "back: the app would close";
    }

    private string Show()
    {
        var lines = new List<string>(_lines);
        if (UserDialogs.Instance.LastToast is { } toast && toast != _toast)
            lines.Add($"toast: {(_toast = toast).Message}");
        if (UserDialogs.Instance.Hud is { } hud)
            lines.Add($"loading: {hud}{(_masked ? $" ({UserDialogs.Instance.HudMask} mask: nothing beneath takes a touch)".ToLowerInvariant() : "")}");
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Reads the top of the screen into lines and numbered items.
    /// </summary>
    private void Read()
    {
        _lines.Clear();
        _items.Clear();
        _dropDowns.Clear();
        _transparent = _masked = false;
        var page = TopPage();
        if (UserDialogs.Instance.Dialogs.LastOrDefault() is { } dialog)
        {
            _lines.Add($"dialog{Title(dialog.Title)}");
            _lines.AddRange((dialog.Message ?? "").Split('\n').Where(m => m.Length > 0).Select(m => "  " + m));
            foreach (var button in dialog.Buttons)
                Add(1, "button", button, () => UserDialogs.Instance.Answer(button));
            return;
        }
        // A loading overlay with a mask takes every touch until it is hidden: what is beneath it gets no number.
        _transparent = _masked = UserDialogs.Instance.Hud != null && UserDialogs.Instance.HudMask != MaskType.None;
        if (PopupService.Current.PopupStack.LastOrDefault() is { } popup)
        {
            _lines.Add($"popup {popup.GetType().Name}{Title(popup.Title)}");
            if (popup.BackgroundClickedCommand != null)
                Add(1, "background", "", popup.SendBackgroundClicked);
            Walk(popup, 1);
            return;
        }
        if (page == null)
        {
            _lines.Add("no page is shown");
            return;
        }
        _lines.Add($"page {page.GetType().Name}{Title(page.Title)}");
        if (_window.Content is Shell shell && shell.Navigation.ModalStack.Count == 0)
            Flyout(shell);
        foreach (var tool in page.ToolbarItems)
            Add(1, "toolbar", tool.Text ?? ImageName(tool.IconImageSource), () => ((IMenuItemController)tool).Activate());
        Walk(page, 1);
    }

    private static string Title(string title) => string.IsNullOrEmpty(title) ? "" : $" \"{title}\"";

    /// <summary>
    /// The page on top: the top modal, else the window's page, down through shell, navigation,
    /// flyout and tab pages. A shell content not yet shown gets its page made, as its renderer would.
    /// </summary>
    private Page TopPage()
    {
        var page = _window.Content as Page;
        page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
        while (true)
        {
            var inner = page switch
            {
                Shell shell => shell.CurrentPage ?? (shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController)?.GetOrCreateContent(),
                NavigationPage navigation => navigation.CurrentPage,
                FlyoutPage flyout => flyout.Detail,
                TabbedPage tabs => tabs.CurrentPage,
                _ => null
            };
            if (inner == null)
                return page;
            page = inner;
        }
    }

    /// <summary>
    /// The shell's flyout header and entries (items and menu items as the flyout lists them), then the tabs
    /// of the shown item and section.
    /// </summary>
    private void Flyout(Shell shell)
    {
        var controller = (IShellController)shell;
        if (shell.FlyoutHeader is Element header)
            _lines.Add($"{Indent(1)}flyout header \"{Texts(header)}\"");
        if (shell.FlyoutBehavior != FlyoutBehavior.Disabled)
            foreach (var entry in controller.GenerateFlyoutGrouping().SelectMany(g => g))
                Add(1, "flyout", entry is MenuItem menu ? menu.Text : ((BaseShellItem)entry).Title, () => controller.OnFlyoutItemSelected(entry));
        var item = shell.CurrentItem;
        if (item?.Items.Count > 1)
            foreach (var section in item.Items)
                Add(1, "tab", section.Title, () => item.CurrentItem = section);
        if (item?.CurrentItem is { Items.Count: > 1 } current)
            foreach (var content in current.Items)
                Add(1, "tab", content.Title, () => current.CurrentItem = content);
    }

    /// <summary>
    /// Walks the logical tree (headless MAUI makes no handlers): labels as text, inputs and tappable
    /// things numbered, list rows made from their templates, maps (their lines and pins) and chart
    /// series read by name, a web view's page as its text and links, swipe gestures numbered by their direction.
    /// Labels inside a tappable thing or a row are said once on its line. A tap falls through an
    /// input-transparent thing, so it and what is inside it are said without a number.
    /// </summary>
    private void Walk(Element element, int depth, bool said = false, TapGestureRecognizer skip = null)
    {
        if (Hidden(element))
            return;
        if (element is VisualElement { InputTransparent: true } && !_transparent)
        {
            _transparent = true;
            Walk(element, depth, said, skip);
            _transparent = false;
            return;
        }
        if (element is DevExpress.Maui.Controls.DXPopup dropDown)
            _dropDowns.Add(dropDown);
        if (!_transparent && element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap && tap != skip && element is not Button)
        {
            Add(depth, "tap", element is CheckBox box ? (box.IsChecked ? "[x]" : "[ ]") : Texts(element), () => SendTapped.Invoke(tap, new object[] { view, null }));
            if (element is CheckBox)
                return;
            said = true;
        }
        if (!_transparent && element is View swiped)
            foreach (var swipe in swiped.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                Add(depth, "swipe", $"{swipe.Direction}".ToLowerInvariant(), () => swipe.SendSwiped(swiped, swipe.Direction));
        switch (element)
        {
            case Label label:
                if (!said && Text(label) is { Length: > 0 } text)
                    _lines.Add($"{Indent(depth)}label \"{text}\"");
                return;
            case Button button:
                Add(depth, "button", button.Text ?? ImageName(button.ImageSource), button.SendClicked, null, button.IsEnabled ? "" : " (disabled)");
                return;
            case ImageButton imageButton:
                Add(depth, "button", Texts(imageButton), ((IButtonController)imageButton).SendClicked);
                return;
            case SearchBar search:
                Input(depth, "search", search, search.Placeholder, search.Text, t => { search.Text = t; search.OnSearchButtonPressed(); });
                return;
            case InputView input:
                Input(depth, "entry", input, input.Placeholder, input is Entry { IsPassword: true } && input.Text?.Length > 0 ? "***" : input.Text, t => input.Text = t[..Math.Min(t.Length, input.MaxLength)]);
                if (input is DevExpress.Maui.Editors.TextEdit { HasError: true } edit)
                    _lines.Add($"{Indent(depth + 1)}error \"{edit.ErrorText}\"");
                return;
            case CheckBox check:
                Add(depth, "check", check.IsChecked ? "[x]" : "[ ]", () => check.IsChecked = !check.IsChecked);
                return;
            case Switch toggle:
                Add(depth, "switch", toggle.IsToggled ? "on" : "off", () => toggle.IsToggled = !toggle.IsToggled);
                return;
            case DatePicker date:
                Input(depth, "date", date, "", $"{date.Date:yyyy-MM-dd}", t => date.Date = DateTime.Parse(t, CultureInfo.InvariantCulture));
                return;
            case TimePicker time:
                Input(depth, "time", time, "", $"{time.Time:hh\\:mm}", t => time.Time = TimeSpan.Parse(t, CultureInfo.InvariantCulture));
                return;
            case Picker picker:
                Choice(depth, picker.Title, picker.Items.ToList(), picker.SelectedIndex, i => picker.SelectedIndex = i);
                return;
            case WebView web:
                var html = (web.Source as HtmlWebViewSource)?.Html ?? (web.Source as UrlWebViewSource)?.Url ?? "";
                _lines.Add($"{Indent(depth)}web \"{Regex.Replace(Regex.Replace(html, "(?s)<style.*?</style>|<(?!a )[^>]*>", " "), @"\s+", " ").Trim()}\"");
                return;
            case RefreshView refresh:
                Add(depth, "refresh", "", () => ((IRefreshView)refresh).IsRefreshing = true);
                break;
            case ListView list:
                Rows(list, list.ItemsSource, list.ItemTemplate, list.IsGroupingEnabled, list.GroupHeaderTemplate, depth,
                    (group, index, row) => list.NotifyRowTapped(group, index, row as Cell));
                return;
            case ItemsView items:
                var selectable = items as SelectableItemsView;
                Rows(items, items.ItemsSource, items.ItemTemplate, (items as GroupableItemsView)?.IsGrouped == true, (items as GroupableItemsView)?.GroupHeaderTemplate, depth,
                    selectable is { SelectionMode: not SelectionMode.None } ? (_, _, row) => selectable.SelectedItem = row.BindingContext : null);
                if (items.RemainingItemsThreshold >= 0)
                    Add(depth, "scroll", "to the end", items.SendRemainingItemsThresholdReached);
                return;
        }
        if (Found(element) is { } value)
        {
            Extra(element, value, depth);
            return;
        }
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Walk(child, depth, said, skip);
    }

    /// <summary>
    /// Stand-ins this phone does not reference, found by their members: a map's pins, a chart's
    /// series, a timeline's parts, a drop-down's items.
    /// </summary>
    private static object Found(Element element) =>
        element.GetType().GetProperty("Pins")?.GetValue(element) as IEnumerable
        ?? element.GetType().GetProperty("Series")?.GetValue(element) as IEnumerable
        ?? element.GetType().GetProperty("TimelineElements")?.GetValue(element) as IEnumerable
        ?? (object)(element is View && element.GetType().GetProperty("SelectedItem") != null ? element.GetType().GetProperty("ItemsSource")?.GetValue(element) as IList ?? Array.Empty<object>() : null);

    private void Extra(Element element, object value, int depth)
    {
        var type = element.GetType();
        if (type.GetMethod("SendPinClicked") is { } click)
        {
            if (Get(element, "CameraPosition") is { } camera)
                Add(depth, "map", $"{Get(element, "MapType")}", () => type.GetMethod("SendMapClicked").Invoke(element, new[] { Get(camera, "Target") }), null,
                    $" at {Get(Get(camera, "Target"), "Latitude"):0.####}, {Get(Get(camera, "Target"), "Longitude"):0.####}, zoom {Get(camera, "Zoom"):0.#}");
            foreach (var line in (IEnumerable)Get(element, "Polylines"))
            {
                var points = ((IEnumerable)Get(line, "Positions")).Cast<object>().ToList();
                _lines.Add($"{Indent(depth)}polyline {points.Count} points from {At(points.FirstOrDefault())} to {At(points.LastOrDefault())}");
            }
            foreach (var pin in (IEnumerable)value)
                Add(depth, "pin", $"{(Get(pin, "Label") is string { Length: > 0 } label ? label : Get(Get(pin, "Icon"), "ViewFactory") is Func<View> icon ? Texts(icon()) : Get(Get(pin, "Icon"), "BundleName"))}",
                    () => click.Invoke(element, new[] { pin }), null, $" at {At(Get(pin, "Position"))}");
        }
        else if (type.GetProperty("Series") != null)
        {
            var press = Get(element, "PointsPressable") is true ? type.GetMethod("SendChartPointPointerDown") : null;
            foreach (var series in (IEnumerable)value)
                _lines.Add($"{Indent(depth)}chart series \"{Get(series, "Name")}\"" + (press != null ? "" : $": {string.Join(", ", ((Get(series, "Values") as IEnumerable) ?? Array.Empty<object>()).Cast<object>().Take(30).Select(v => Get(v, "Value") ?? v))}"));
            if (press != null)
                foreach (var point in (IEnumerable)type.GetMethod("ChartPoints").Invoke(element, null))
                    Add(depth, "bar", Bar(element, point), () => press.Invoke(element, new[] { point }));
        }
        else if (type.GetProperty("TimelineElements") != null)
            _lines.Add($"{Indent(depth)}timeline: {string.Join(", ", ((IEnumerable)value).Cast<object>().Select(e => $"{Get(Get(e, "Range"), "DateFrom"):HH:mm}-{Get(Get(e, "Range"), "DateTo"):HH:mm} {(Get(e, "ElementColor") as Color)?.ToArgbHex()}"))}");
        else
        {
            var items = ((IList)value).Cast<object>().ToList();
            var selected = type.GetProperty("SelectedItem");
            Choice(depth, $"{Get(element, "LabelText")}", items.Select(i => $"{i}").ToList(), items.IndexOf(selected.GetValue(element)), i => selected.SetValue(element, items[i]));
        }
    }

    /// <summary>
    /// A chart point named by its series (when there are several), its label on the first x axis and its value.
    /// </summary>
    private static string Bar(Element chart, object point)
    {
        var at = Get(point, "Coordinate");
        var labels = Get((Get(chart, "XAxes") as IEnumerable)?.Cast<object>().FirstOrDefault(), "Labels") as IList;
        var index = Convert.ToInt32(Get(at, "SecondaryValue"));
        var label = labels != null && index < labels.Count ? $"{labels[index]}".Replace(Environment.NewLine, " ") : $"{index}";
        var series = (Get(chart, "Series") as IEnumerable)?.Cast<object>().Count() > 1 ? $"{Get(Get(Get(point, "Context"), "Series"), "Name")} " : "";
        return $"{series}{label}: {Get(at, "PrimaryValue")}";
    }

    private static string At(object position) => $"{Get(position, "Latitude")}, {Get(position, "Longitude")}";

    private static object Get(object target, string property) =>
        target?.GetType().GetProperty(property)?.GetValue(target) ?? target?.GetType().GetField(property)?.GetValue(target);

    /// <summary>
    /// A list's rows, each made once from its template for the very item (not an equal one) with it
    /// as binding context and the list as parent, as a list's cell is; rows of items no longer listed
    /// are let go. A row is tapped by
    /// selecting it, else through its tap gesture.
    /// </summary>
    private void Rows(Element list, IEnumerable source, DataTemplate template, bool grouped, DataTemplate header, int depth, Action<int, int, Element> select)
    {
        var made = _rows.GetValue(list, _ => new(ReferenceEqualityComparer.Instance));
        var shown = new Dictionary<object, Element>(ReferenceEqualityComparer.Instance);
        var groups = grouped ? source?.Cast<object>().ToList() : source == null ? new List<object>() : new List<object> { source };
        for (var g = 0; g < groups?.Count; g++)
        {
            var head = grouped && header != null ? Row(made, shown, list, header, groups[g]) : null;
            if (grouped)
                _lines.Add($"{Indent(depth)}group \"{(head == null ? $"{groups[g]}" : Texts(head))}\"");
            if ((head as View ?? (head as ViewCell)?.View) is { } headContent)
                Walk(headContent, depth + 1, true);
            var index = 0;
            foreach (var item in (IEnumerable)groups[g])
            {
                var row = Row(made, shown, list, template, item);
                var (group, at) = (g, index++);
                var tap = FirstTap(row as View ?? (row as ViewCell)?.View);
                Add(depth, "row", Texts(row), select != null ? () => select(group, at, row)
                    : tap != null ? () => SendTapped.Invoke(tap.Value.Tap, new object[] { tap.Value.View, null }) : null);
                if ((row as View ?? (row as ViewCell)?.View) is { } content)
                    Walk(content, depth + 1, true, select == null ? tap?.Tap : null);
            }
        }
        _rows.AddOrUpdate(list, shown);
    }

    private static Element Row(Dictionary<object, Element> made, Dictionary<object, Element> shown, Element list, DataTemplate template, object item)
    {
        if (made.TryGetValue(item, out var row))
            return shown[item] = row;
        row = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template)?.CreateContent() as Element ?? new Label { Text = $"{item}" };
        row.BindingContext = item;
        row.Parent = list;
        return shown[item] = row;
    }

    private static (TapGestureRecognizer Tap, View View)? FirstTap(View view) =>
        view == null ? null
        : view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap ? (tap, view)
        : ((IVisualTreeElement)view).GetVisualChildren().OfType<View>().Select(FirstTap).FirstOrDefault(t => t != null);

    /// <summary>
    /// The texts shown in an element; with none, its name in the XAML or the images it shows.
    /// </summary>
    private static string Texts(Element element)
    {
        var texts = new List<string>();
        var images = new List<string>();
        void Collect(Element e)
        {
            if (Hidden(e))
                return;
            texts.AddRange(new[] { (e as Label is { } label ? Text(label) : (e as Button)?.Text), (e as TextCell)?.Text, (e as TextCell)?.Detail }.Where(t => t?.Length > 0));
            images.Add(ImageName((e as IImageSourcePart)?.Source as ImageSource));
            foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
                Collect(child);
        }
        Collect(element is ViewCell cell ? cell.View : element);
        return string.Join(" | ", texts.Count > 0 ? texts : new[] { element.StyleId ?? element.AutomationId }.Where(n => n != null).DefaultIfEmpty(string.Join(" ", images.Where(i => i.Length > 0))));
    }

    /// <summary>
    /// Not shown, or given no height or width, itself or by the grid rows or columns it lies in: nothing of it is on the screen.
    /// </summary>
    private static bool Hidden(Element element) => element is VisualElement { IsVisible: false } or VisualElement { HeightRequest: 0 } or VisualElement { WidthRequest: 0 }
        || element is View { Parent: Grid grid } view && (None(grid.RowDefinitions.Select(r => r.Height), Grid.GetRow(view), Grid.GetRowSpan(view))
            || None(grid.ColumnDefinitions.Select(c => c.Width), Grid.GetColumn(view), Grid.GetColumnSpan(view)));

    private static bool None(IEnumerable<GridLength> lengths, int at, int span) =>
        lengths.Skip(at).Take(span).ToList() is { Count: > 0 } given && given.All(l => l is { IsAbsolute: true, Value: 0 });

    private static string Text(Label label) =>
        label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text?.Replace("\n", " ");

    private static string ImageName(ImageSource source) => (source as FileImageSource)?.File ?? "";

    /// <summary>
    /// An input is named by its placeholder, else by its name in the XAML.
    /// </summary>
    private void Input(int depth, string kind, Element input, string placeholder, string text, Action<string> type) =>
        Add(depth, kind, string.IsNullOrEmpty(placeholder) ? input.StyleId ?? "" : placeholder, null, type, $" = \"{text}\"");

    private void Choice(int depth, string title, List<string> items, int selected, Action<int> select) =>
        Add(depth, "choice", title ?? "", null, t => select(items.FindIndex(i => string.Equals(i, t, StringComparison.OrdinalIgnoreCase)) is var i and >= 0 ? i
            : throw new ArgumentException($"no choice {t}; choices: {string.Join(", ", items)}")),
            $" = \"{(selected >= 0 && selected < items.Count ? items[selected] : "")}\" of {string.Join(" / ", items)}");

    private void Add(int depth, string kind, string text, Action tap, Action<string> type = null, string after = "")
    {
        if (!_transparent)
            _items.Add(new Item($"{kind} \"{text}\"", tap, type));
        _lines.Add($"{Indent(depth)}{(_transparent ? "" : $"[{_items.Count}] ")}{kind} \"{text}\"{after}");
    }

    private static string Indent(int depth) => new(' ', depth * 2);
}

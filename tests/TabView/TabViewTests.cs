/*
 * Checks the tab control's selection behaviour. Create builds a control with a label as the header
 * template and a button as the selected-header template, hosts it in a page with TabViewStyle
 * merged, then adds three tabs. Headers reaches the header views through the one ItemsPresenter in
 * the visual tree, and Shown joins the headers of the visible tabs. Each test asserts which
 * content is visible and which header is drawn as a button.
 */
using SyroNex.TabView;

namespace Lormenex.Mobile.Tests.TabView;

public class TabViewTests
{
    // The app merges TabViewStyle into its resources; the tabs come after the template here, as in
    // the car filter popup.
    static SyroNex.TabView.TabView Create()
    {
        var tabs = new SyroNex.TabView.TabView
        {
            HeaderTemplate = new DataTemplate(() => new Label()),
            SelectedHeaderTemplate = new DataTemplate(() => new Button()),
        };
        var page = new ContentPage { Content = tabs };
        page.Resources.MergedDictionaries.Add(new TabViewStyle());
        foreach (var header in new[] { "info", "track", "report" })
            tabs.Tabs.Add(new TabViewItem { Header = header, Content = new Label { Text = header } });
        return tabs;
    }

    /// <summary>
    /// The presenter's Content is cast to Layout, which is an IList&lt;IView&gt;. Single throws if
    /// the tree holds no presenter or more than one.
    /// </summary>
    static IList<IView> Headers(SyroNex.TabView.TabView tabs) =>
        (Layout)tabs.GetVisualTreeDescendants().OfType<ItemsPresenter>().Single().Content;

    /// <summary>
    /// Visibility is read from each TabViewItem. Right after Create this yields "info"; with one
    /// tab selected it is always a single header.
    /// </summary>
    static string Shown(SyroNex.TabView.TabView tabs) =>
        string.Join(",", tabs.Tabs.Where(t => t.IsVisible).Select(t => t.Header));

    [Fact]
    public void SelectedTabIndexShowsThatTabAloneAndMarksItsHeader()
    {
        var tabs = Create();
        Assert.Equal("info", Shown(tabs));

        tabs.SelectedTabIndex = 2;

        Assert.Equal("report", Shown(tabs));
        // Only the selected index gets the button template, so index 2 gives false, false, true.
        Assert.Equal(new[] { false, false, true }, Headers(tabs).Select(h => h is Button));
        // Each header view is bound to its tab's Header string.
        Assert.Equal("report", ((View)Headers(tabs)[2]).BindingContext);
    }

    [Fact]
    public void TabsBindToTheControlsBindingContext()
    {
        var tabs = Create();
        tabs.BindingContext = "model";

        Assert.All(tabs.Tabs, tab => Assert.Equal("model", tab.Content.BindingContext));
    }

    [Fact]
    public void HeaderTapSelectsItsTab()
    {
        var tabs = Create();
        var changed = new List<string>();
        tabs.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

        // The header's first gesture recognizer is cast to a tap recognizer. Running its command
        // exercises the tap path without a platform touch event.
        var tap = (TapGestureRecognizer)((View)Headers(tabs)[1]).GestureRecognizers[0];
        tap.Command.Execute(null);

        Assert.Equal(1, tabs.SelectedTabIndex);
        Assert.Contains(nameof(tabs.SelectedTabIndex), changed);
        Assert.Equal("track", Shown(tabs));
    }
}

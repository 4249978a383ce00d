/*
 * Places tabs and generated headers into a control template and shows only the selected tab.
 * Changes to Tabs and applying the template both lead to ShowTabs, which waits until the template
 * parts are found, so tabs may arrive before or after the template. ShowTabs hands the control's
 * binding context to the tabs and then runs ShowSelection, which also runs on every change to the
 * selection, the header templates, the header layout or the selected header colour. A header tap
 * sets SelectedTabIndex, and a new index rebuilds all headers.
 */
using System.Collections.ObjectModel;

namespace SyroNex.TabView;

/// <summary>
/// Tab control drawn by the template of TabViewStyle: the headers go into the ItemsPresenter,
/// every tab into PART_ContentContainer, and only the tab at SelectedTabIndex is visible. Tapping
/// a header selects its tab.
/// </summary>
public class TabView : TemplatedView
{
    /// <summary>
    /// HeaderBarAlignment, HeaderBarBackgroundColor, HeaderHeightRequest and ContentBackgroundColor
    /// have no change callback, so setting them rebuilds neither tabs nor headers.
    /// </summary>
    public static readonly BindableProperty HeaderBarAlignmentProperty =
        BindableProperty.Create(nameof(HeaderBarAlignment), typeof(Alignment), typeof(TabView), Alignment.Top);
    public static readonly BindableProperty HeaderBarBackgroundColorProperty =
        BindableProperty.Create(nameof(HeaderBarBackgroundColor), typeof(Color), typeof(TabView));
    public static readonly BindableProperty HeaderHeightRequestProperty =
        BindableProperty.Create(nameof(HeaderHeightRequest), typeof(double), typeof(TabView), -1d);
    public static readonly BindableProperty ContentBackgroundColorProperty =
        BindableProperty.Create(nameof(ContentBackgroundColor), typeof(Color), typeof(TabView));
    public static readonly BindableProperty SelectedHeaderBackgroundColorProperty =
        BindableProperty.Create(nameof(SelectedHeaderBackgroundColor), typeof(Color), typeof(TabView), propertyChanged: OnSelectionChanged);
    public static readonly BindableProperty SelectedTabIndexProperty =
        BindableProperty.Create(nameof(SelectedTabIndex), typeof(int), typeof(TabView), 0, propertyChanged: OnSelectionChanged);
    public static readonly BindableProperty HeaderItemsLayoutProperty =
        BindableProperty.Create(nameof(HeaderItemsLayout), typeof(Layout), typeof(TabView), propertyChanged: OnSelectionChanged);
    public static readonly BindableProperty HeaderTemplateProperty =
        BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(TabView), propertyChanged: OnSelectionChanged);
    public static readonly BindableProperty SelectedHeaderTemplateProperty =
        BindableProperty.Create(nameof(SelectedHeaderTemplate), typeof(DataTemplate), typeof(TabView), propertyChanged: OnSelectionChanged);

    /// <summary>
    /// Both stay null until OnApplyTemplate looks them up; ShowTabs and ShowSelection return early
    /// while the container is null.
    /// </summary>
    private Grid _contentContainer;
    private ItemsPresenter _itemsPresenter;

    public TabView()
    {
        // Any add, remove, move or reset of Tabs places all tabs again.
        Tabs.CollectionChanged += (s, e) => ShowTabs();
    }

    public ObservableCollection<TabViewItem> Tabs { get; } = new ObservableCollection<TabViewItem>();

    public Alignment HeaderBarAlignment
    {
        get => (Alignment)GetValue(HeaderBarAlignmentProperty);
        set => SetValue(HeaderBarAlignmentProperty, value);
    }

    public Color HeaderBarBackgroundColor
    {
        get => (Color)GetValue(HeaderBarBackgroundColorProperty);
        set => SetValue(HeaderBarBackgroundColorProperty, value);
    }

    public double HeaderHeightRequest
    {
        get => (double)GetValue(HeaderHeightRequestProperty);
        set => SetValue(HeaderHeightRequestProperty, value);
    }

    public Color ContentBackgroundColor
    {
        get => (Color)GetValue(ContentBackgroundColorProperty);
        set => SetValue(ContentBackgroundColorProperty, value);
    }

    public Color SelectedHeaderBackgroundColor
    {
        get => (Color)GetValue(SelectedHeaderBackgroundColorProperty);
        set => SetValue(SelectedHeaderBackgroundColorProperty, value);
    }

    public int SelectedTabIndex
    {
        get => (int)GetValue(SelectedTabIndexProperty);
        set => SetValue(SelectedTabIndexProperty, value);
    }

    public Layout HeaderItemsLayout
    {
        get => (Layout)GetValue(HeaderItemsLayoutProperty);
        set => SetValue(HeaderItemsLayoutProperty, value);
    }

    public DataTemplate HeaderTemplate
    {
        get => (DataTemplate)GetValue(HeaderTemplateProperty);
        set => SetValue(HeaderTemplateProperty, value);
    }

    public DataTemplate SelectedHeaderTemplate
    {
        get => (DataTemplate)GetValue(SelectedHeaderTemplateProperty);
        set => SetValue(SelectedHeaderTemplateProperty, value);
    }

    protected override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // A template part of another type gives null here. Once the grid is found, ShowSelection
        // sets the presenter's Content, so the template also needs a ScrollView named
        // PART_HeadersScrollView whose direct content is an ItemsPresenter.
        _contentContainer = GetTemplateChild("PART_ContentContainer") as Grid;
        _itemsPresenter = (GetTemplateChild("PART_HeadersScrollView") as ScrollView)?.Content as ItemsPresenter;
        ShowTabs();
    }

    private static void OnSelectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((TabView)bindable).ShowSelection();
    }

    /// <summary>
    /// Puts every tab into the content container; the template may come before or after the tabs.
    /// </summary>
    private void ShowTabs()
    {
        if (_contentContainer == null)
            return;
        // Tabs are added in collection order with no row or column set, so they share the grid's
        // first cell and overlap; IsVisible decides which one shows.
        _contentContainer.Children.Clear();
        foreach (var tab in Tabs)
            _contentContainer.Children.Add(tab);
        // Newly added tabs get the binding context here, so bindings set on a tab, such as on its
        // Header, resolve before ShowSelection reads them.
        OnBindingContextChanged();
        ShowSelection();
    }

    /// <summary>
    /// The tabs sit in the template, which does not take the control's binding context: they get it here.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var tab in Tabs)
            SetInheritedBindingContext(tab, BindingContext);
    }

    /// <summary>
    /// Shows the selected tab alone and builds the headers again, the selected one from
    /// SelectedHeaderTemplate (or HeaderTemplate when it has none).
    /// </summary>
    private void ShowSelection()
    {
        if (_contentContainer == null)
            return;
        // A supplied HeaderItemsLayout is emptied and reused; without one a new
        // HorizontalStackLayout is made on each call. Header views are created afresh every time,
        // so tap recognizers never pile up on an old view.
        var layout = HeaderItemsLayout ?? new HorizontalStackLayout();
        layout.Children.Clear();
        for (var i = 0; i < Tabs.Count; i++)
        {
            // An index outside 0..Tabs.Count-1 hides every tab and marks no header as selected.
            // Example: with 3 tabs and SelectedTabIndex 1, only the second tab shows, and only its
            // header uses SelectedHeaderTemplate.
            var selected = i == SelectedTabIndex;
            Tabs[i].IsVisible = selected;
            var template = selected ? SelectedHeaderTemplate ?? HeaderTemplate : HeaderTemplate;
            // With no template, or a template whose content is not a View, the header is a Label
            // with the header's text; a null Header gives an empty label.
            var header = template?.CreateContent() as View ?? new Label { Text = Tabs[i].Header?.ToString() };
            // Templates bind to the tab's Header object, not to the tab.
            header.BindingContext = Tabs[i].Header;
            if (selected && SelectedHeaderBackgroundColor != null)
                header.BackgroundColor = SelectedHeaderBackgroundColor;
            // All iterations share one loop variable, so the lambda needs this copy; capturing i
            // would make every header select index Tabs.Count.
            var index = i;
            header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedTabIndex = index) });
            layout.Children.Add(header);
        }
        _itemsPresenter.Content = layout;
    }
}

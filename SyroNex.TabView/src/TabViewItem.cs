namespace SyroNex.TabView;

/// <summary>
/// One tab: its header object, shown through the TabView's header templates, and its content.
/// </summary>
public class TabViewItem : ContentView
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(object), typeof(TabViewItem));

    public object Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }
}

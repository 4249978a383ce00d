namespace SyroNex.TabView;

/// <summary>
/// The place in the TabView template where the tab headers are laid out; the TabView fills it.
/// </summary>
public class ItemsPresenter : ContentView
{
}

// Stand-in for CommunityToolkit.Maui's LazyView: a view whose content is loaded when its host asks for it.
namespace CommunityToolkit.Maui.Views;

public abstract class LazyView : ContentView
{
    public abstract ValueTask LoadViewAsync(CancellationToken token = default);
}

/// <summary>
/// Creates its TView as content on the first load.
/// </summary>
public class LazyView<TView> : LazyView where TView : View, new()
{
    public override ValueTask LoadViewAsync(CancellationToken token = default)
    {
        Content ??= new TView();
        return ValueTask.CompletedTask;
    }
}

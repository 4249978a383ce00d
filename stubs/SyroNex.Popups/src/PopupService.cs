// Stand-in for SyroNex.Popups' PopupService: keeps the stack of shown popups on the main thread.
namespace SyroNex.Popups;

public class PopupService
{
    public static PopupService Current { get; } = new();

    private readonly List<PopupPage> _stack = new();

    /// <summary>
    /// The shown popups, the top one last.
    /// </summary>
    public IReadOnlyList<PopupPage> PopupStack
    {
        get { lock (_stack) return _stack.ToArray(); }
    }

    /// <summary>
    /// Parents the page to the application, as a shown page is, then raises its appearing.
    /// </summary>
    public Task ShowPopupAsync(PopupPage page) => MainThread.InvokeOnMainThreadAsync(() =>
    {
        lock (_stack) _stack.Add(page);
        page.Parent = Application.Current;
        page.SendAppearing();
    });

    /// <summary>
    /// Hides the top popup; with none shown it does nothing.
    /// </summary>
    public Task HidePopupAsync() => MainThread.InvokeOnMainThreadAsync(() =>
    {
        PopupPage page;
        lock (_stack)
        {
            if (_stack.Count == 0)
                return;
            page = _stack[^1];
            _stack.RemoveAt(_stack.Count - 1);
        }
        page.SendDisappearing();
        page.Parent = null;
    });
}

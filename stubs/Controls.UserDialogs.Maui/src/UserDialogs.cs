// Stand-in for Controls.UserDialogs.Maui's UserDialogs: keeps what is shown (dialogs, HUD, toast) for a reader
// and completes a dialog when a reader answers it; it never throws.
namespace Controls.UserDialogs.Maui;

public class UserDialogs
{
    public static UserDialogs Instance { get; set; } = new();

    private readonly List<ShownDialog> _dialogs = new();

    /// <summary>
    /// Raised after anything shown changes: a dialog, the HUD or a toast.
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// The open dialogs, the top one last.
    /// </summary>
    public IReadOnlyList<ShownDialog> Dialogs
    {
        get { lock (_dialogs) return _dialogs.ToArray(); }
    }

    /// <summary>
    /// The loading overlay's text while it is shown, otherwise null.
    /// </summary>
    public string Hud { get; private set; }

    /// <summary>
    /// The loading overlay's mask; any but None takes every touch while the overlay is shown.
    /// </summary>
    public MaskType HudMask { get; private set; }

    public ToastConfig LastToast { get; private set; }

    public void ShowToast(ToastConfig config)
    {
        LastToast = config;
        RaiseChanged();
    }

    public void Loading(string title, string message = null, bool show = true, MaskType maskType = MaskType.Black, Action onCancel = null)
    {
        Hud = show ? string.Join(" ", new[] { title, message }.Where(t => !string.IsNullOrEmpty(t))) : null;
        HudMask = maskType;
        RaiseChanged();
    }

    public void HideHud()
    {
        Hud = null;
        RaiseChanged();
    }

    /// <summary>
    /// A button without text shows as "OK", so the alert can still be answered.
    /// </summary>
    public void Alert(AlertConfig config)
    {
        config ??= new();
        Show(config.Title, config.Message, new[] { OrDefault(config.OkText, "OK") }, _ => config.Action?.Invoke());
    }

    public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken cancelToken = default)
    {
        config ??= new();
        var answered = new TaskCompletionSource<bool>();
        var ok = OrDefault(config.OkText, "OK");
        Show(config.Title, config.Message, new[] { ok, OrDefault(config.CancelText, "Cancel") }, b => answered.TrySetResult(b == ok));
        return answered.Task;
    }

    public Task<string> ActionSheetAsync(string message, string title, string cancel, string destructive, string icon, bool useBottomSheet, CancellationToken cancelToken, params string[] buttons)
    {
        var answered = new TaskCompletionSource<string>();
        Show(title, message, (buttons ?? Array.Empty<string>()).Append(destructive).Append(cancel), b => answered.TrySetResult(b));
        return answered.Task;
    }

    /// <summary>
    /// Answers the top dialog with one of its buttons; false when no dialog is open or it has no
    /// such button.
    /// </summary>
    public bool Answer(string button)
    {
        ShownDialog dialog;
        lock (_dialogs)
        {
            dialog = _dialogs.LastOrDefault();
            if (dialog == null || !dialog.Buttons.Contains(button))
                return false;
            _dialogs.Remove(dialog);
        }
        RaiseChanged();
        try { dialog.Answer(button); } catch (Exception) { }
        return true;
    }

    private void Show(string title, string message, IEnumerable<string> buttons, Action<string> answer)
    {
        lock (_dialogs) _dialogs.Add(new ShownDialog(title, message, buttons, answer));
        RaiseChanged();
    }

    private static string OrDefault(string text, string fallback) => string.IsNullOrEmpty(text) ? fallback : text;

    private void RaiseChanged()
    {
        try { Changed?.Invoke(this, EventArgs.Empty); } catch (Exception) { }
    }
}

// Stand-in for the dialog box Controls.UserDialogs.Maui draws: its texts and buttons, answered by a button text.
namespace Controls.UserDialogs.Maui;

public class ShownDialog
{
    private readonly Action<string> _answer;

    internal ShownDialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
    {
        Title = title;
        Message = message;
        Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToArray();
        _answer = answer;
    }

    public string Title { get; }
    public string Message { get; }
    public IReadOnlyList<string> Buttons { get; }

    internal void Answer(string button) => _answer(button);
}

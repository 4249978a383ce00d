/*
 * Taps the PIN keyboard's buttons without a running UI by finding each Border in its visual tree
 * and running its first tap recognizer's command. It then checks the events and the command the
 * keyboard raises.
 */
using Talriza.PinView;

namespace Lormenex.Mobile.Tests.PinView;

public class PinKeyboardTests
{
    static void Tap(PinKeyboard keyboard, Func<Border, bool> which)
    {
        // Single throws if no Border matches or more than one does, so each predicate must pick
        // exactly one button.
        var button = keyboard.GetVisualTreeDescendants().OfType<Border>().Single(which);
        var tap = (TapGestureRecognizer)button.GestureRecognizers[0];
        tap.Command.Execute(tap.CommandParameter);
    }

    [Fact]
    public void DigitTapRaisesTheDigitThroughEventAndCommand()
    {
        var keyboard = new PinKeyboard();
        int? tapped = null, commanded = null;
        keyboard.CurrentDigitTapped += (s, digit) => tapped = digit;
        // Both the event handler and the command should receive the tapped digit.
        keyboard.CurrentDigitClickCommand = new Command<int>(digit => commanded = digit);

        Tap(keyboard, b => (b.Content as Label)?.Text == "7");

        Assert.Equal(7, tapped);
        Assert.Equal(7, commanded);
    }

    [Fact]
    public void EraseAndExitButtonsRaiseTheirOwnEvents()
    {
        var keyboard = new PinKeyboard();
        var raised = new List<string>();
        keyboard.BackButtonTapped += (s, e) => raised.Add("back");
        keyboard.ExitButtonTapped += (s, e) => raised.Add("exit");
        // The icon buttons are the Borders holding an Image. The expected order shows that the
        // second is erase and the first is exit.
        var icons = keyboard.GetVisualTreeDescendants().OfType<Border>().Where(b => b.Content is Image).ToList();

        Tap(keyboard, b => b == icons[1]);
        Tap(keyboard, b => b == icons[0]);

        Assert.Equal(new[] { "back", "exit" }, raised);
    }
}

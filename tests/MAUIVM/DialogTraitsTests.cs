/*
 * Shows a question, an alert and a popup through DialogTraits with no page given, answers them and
 * checks the task each one returns. Questions and alerts are answered by button text through
 * UserDialogs.Instance, after Settle has let the main-thread work that shows them run. Each wait
 * is capped at five seconds, so a dialog that never completes fails the test instead of hanging
 * it.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.MAUIVM.Dialogs;
using SyroNex.Popups;

namespace Lormenex.Mobile.Tests.MAUIVM;

[Collection("Phone")]
public class DialogTraitsTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private readonly Application _app = new();

    [Theory]
    [InlineData("Yes", true)]
    [InlineData("No", false)]
    public async Task AnsweredQuestionGivesItsResult(string answer, bool expected)
    {
        var question = DialogTraits.ShowQuestion(null, new DialogQuestionParams { Title = "Exit", Question = "Sure?", Positive = "Yes", Negative = "No" });
        await PhoneSupply.Settle();

        // Dialogs[^1] is the most recently shown dialog.
        Assert.Equal("Sure?", UserDialogs.Instance.Dialogs[^1].Message);
        Assert.True(UserDialogs.Instance.Answer(answer));

        var result = await question.WaitAsync(Wait);
        // The result is valid either way, and Value tells which button was chosen.
        Assert.Equal((true, expected), (result.IsValid, result.Value));
    }

    [Fact]
    public async Task AlertCompletesOnlyWhenItsButtonIsPressed()
    {
        var alert = DialogTraits.ShowAllert(null, new DialogAlertParams { Title = "Error", Message = "No server", Cancel = "Close" });
        await PhoneSupply.Settle();
        // The alert's task is still incomplete after the dialog appears and completes only once
        // Close is answered.
        Assert.False(alert.IsCompleted);

        Assert.True(UserDialogs.Instance.Answer("Close"));
        await alert.WaitAsync(Wait);
    }

    [Fact]
    public async Task PopupGetsItsParametersAndReturnsItsResult()
    {
        // EchoPopup answers with its Text parameter plus "!", so "hi" comes back as "hi!" and the
        // popup leaves the stack.
        var result = await DialogTraits.OpenPopup<EchoPopup, DialogResult<string>>(null, new() { ["Text"] = "hi" }).WaitAsync(Wait);

        Assert.Equal("hi!", result.Value);
        Assert.Empty(PopupService.Current.PopupStack);
    }
}

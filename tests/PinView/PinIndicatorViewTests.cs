/*
 * Checks the PIN dot indicator. Push and Pop return false once the dots are full or empty, and the
 * dot count is capped at eight. Setting PinValuePositive raises the positive or negative event,
 * and setting it back to null empties the dots.
 */
using Talriza.PinView;

namespace Lormenex.Mobile.Tests.PinView;

public class PinIndicatorViewTests
{
    [Fact]
    public void PushStopsAtTheCountAndPopAtEmpty()
    {
        var pin = new PinIndicatorView { PinValueCount = 4 };

        // Four pushes fill a count of 4, so the fifth push fails. Four pops then empty it, so the
        // fifth pop fails.
        Assert.All(Enumerable.Range(0, 4), _ => Assert.True(pin.Push()));
        Assert.False(pin.Push());
        Assert.All(Enumerable.Range(0, 4), _ => Assert.True(pin.Pop()));
        Assert.False(pin.Pop());
    }

    [Fact]
    public void CountAboveEightGivesEightDots()
    {
        // A count of 10 is capped at eight dots: eight pushes succeed and the ninth fails.
        var pin = new PinIndicatorView { PinValueCount = 10 };

        Assert.All(Enumerable.Range(0, 8), _ => Assert.True(pin.Push()));
        Assert.False(pin.Push());
    }

    [Theory]
    [InlineData(true, "positive")]
    [InlineData(false, "negative")]
    public async Task ResultRaisesItsEventAndNullClearsTheDots(bool positive, string expected)
    {
        var pin = new PinIndicatorView();
        var raised = new TaskCompletionSource<string>();
        pin.PinPositiveEvent += (s, e) => raised.TrySetResult("positive");
        pin.PinNegativeEvent += (s, e) => raised.TrySetResult("negative");
        // Pushing until Push returns false fills every dot before the result is set.
        while (pin.Push()) { }

        pin.PinValuePositive = positive;
        Assert.Equal(expected, await raised.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        pin.PinValuePositive = null;

        // A successful Push after the null shows that the dots were cleared.
        Assert.True(pin.Push());
    }
}

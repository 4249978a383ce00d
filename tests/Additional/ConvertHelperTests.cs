/*
 * Shows how the Common, Force, Safe and Native converters of ConvertHelper differ on the same
 * input. Common throws on text it cannot read, Force strips the stray characters and reads what is
 * left, Safe returns the default it is given, and Native refuses the comma decimal that Common
 * reads.
 */
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Tests.Additional;

public class ConvertHelperTests
{
    [Fact]
    public void TextWithStrayCharactersThrowsInCommonIsStrippedInForceAndDefaultsInSafe()
    {
        Assert.Throws<InvalidCastException>(() => ConvertHelper.Common.ToInt("12 kg"));
        Assert.Equal(12, ConvertHelper.Force.ToInt("12 kg"));
        Assert.Equal(7, ConvertHelper.Safe.ToInt("12 kg", 7));
    }

    [Fact]
    public void NativeRefusesTheTextThatCommonParsesWithACommaSeparator()
    {
        Assert.Equal(1.5, ConvertHelper.Common.ToDouble("1,5"));
        Assert.Throws<InvalidCastException>(() => ConvertHelper.Native.ToDouble("1,5"));
    }

    [Fact]
    public void BoolTakesAnyNonZeroNumberInTextButOnlyZeroOrOneAsNumber()
    {
        Assert.True(ConvertHelper.Common.ToBool("2"));
        Assert.True(ConvertHelper.Common.ToBool("y"));
        // The text "2" reads as true, but the number 2 is refused, so a numeric input must be 0 or
        // 1; Safe turns that refusal into its default.
        Assert.Throws<InvalidCastException>(() => ConvertHelper.Common.ToBool(2));
        Assert.True(ConvertHelper.Safe.ToBool(2, defaultValue: true));
    }

    [Fact]
    public void NullableIsNullForNullAndFallsBackOnlyInSafe()
    {
        Assert.Null(ConvertHelper.Common.ToNullable<int>(null));
        // Null gives null, but unreadable text throws FormatException, not the
        // InvalidCastException of the other Common calls.
        Assert.Throws<FormatException>(() => ConvertHelper.Common.ToNullable<int>("x"));
        Assert.Equal(3, ConvertHelper.Safe.ToNullable<int>("x", 3));
    }
}

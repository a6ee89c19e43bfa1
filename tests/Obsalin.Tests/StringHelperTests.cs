/*
 * Checks phone formatting by country and initial digit, and the edge cases of the string helpers.
 */
using Xunit;

namespace Obsalin.Tests;

public class StringHelperTests
{
    [Fact]
    public void FormatPhoneGivesTheCountryCodeAndLocalDigitsAndFiltersByInitials()
    {
        Assert.Equal("50498765411", StringHelper.FormatPhone("+504 9876-5411", "Honduras (+504)", ""));
        Assert.Equal("50498765411", StringHelper.FormatPhone("9876 5411", "Honduras (+504)", "3, 8, 9"));
        // The local number starts with 2, which is not in the allowed initials "3, 8, 9", so the
        // result is empty.
        Assert.Equal("", StringHelper.FormatPhone("+504 2234-5411", "Honduras (+504)", "3, 8, 9"));
    }

    [Fact]
    public void TextHelpersKeepTheirEdges()
    {
        // With no "(" in the text, GetBetween gives an empty string.
        Assert.Equal("", "Honduras 504".GetBetween("(", ")"));
        Assert.Equal("504", "Honduras (+504)".GetBetween("+", ")"));
        Assert.Equal("9876", "(9876)".ReplaceByEmpty(new[] { "(", "", ")" }));
        // StringSplitOptions.None keeps the empty entry between the two line breaks.
        Assert.Equal(new[] { "a", "", "b" }, "a\r\n\r\nb".Split("\r\n", System.StringSplitOptions.None));
    }
}

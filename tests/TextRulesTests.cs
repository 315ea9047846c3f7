/*
 * Checks that SplitCodeNewLine drops empty lines for both CRLF and LF.
 */
using Xunit;

public class TextRulesTests
{
	[Fact]
	public void SplitCodeNewLineDropsEmptyLinesOfEitherEnding()
	{
		string[] lines;
		Cstring.SplitCodeNewLine(out lines, "a\r\n\nb\nc");
		Assert.Equal(new[] { "a", "b", "c" }, lines);
	}
}

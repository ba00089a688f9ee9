/*
 * Checks how ExpressionValue renders values under ValueFormattingOptions: Integral masking to its
 * width and sign, radix prefixes and zero padding, the combined and secondary-radix forms, digit
 * grouping, binary output, and rewriting of escapes in the suffix text, while Custom,
 * FloatingPoint and Composite are shown as given. Format builds options from a radix, a separator
 * and the hex-and-decimal flag, with unescaping off.
 */
using VisualGDBExpressions;
using Xunit;

namespace VisualGDBExpressions.Tests
{
	public class ExpressionValueTests
	{
		static string Format(ExpressionValue value, int radix, string separator = null, bool showHexAndDec = false)
		{
			return value.ToString(new ValueFormattingOptions(radix, false, showHexAndDec, separator));
		}

		[Fact]
		public void IntegralFormatsInEachRadix()
		{
			// 0x1234 is 4660 decimal and 011064 octal; hex is padded to eight digits for 32 bits.
			var value = new ExpressionValue.Integral(0x1234, false, 32, false, null);
			Assert.Equal("4660", value.ToString());
			Assert.Equal("0x00001234", Format(value, 16));
			Assert.Equal("011064", Format(value, 8));
			// The hex-and-decimal form shows the primary radix first and the other in parentheses.
			Assert.Equal("4660 (0x00001234)", Format(value, 10, null, true));
			Assert.Equal("0x00001234 (4660)", Format(value, 16, null, true));
			Assert.Equal("4,660", Format(value, 10, ","));
		}

		[Fact]
		public void IntegralMasksToItsWidthAndSign()
		{
			// Signed 8-bit 0xFF is -1; 0x17F is masked to 0x7F, which gives 127, and a width of 0
			// leaves all 64 bits.
			Assert.Equal("-1", new ExpressionValue.Integral(0xFF, true, 8, false, null).ToString());
			Assert.Equal("127", new ExpressionValue.Integral(0x17F, true, 8, false, null).ToString());
			Assert.Equal("255", new ExpressionValue.Integral(0x1FF, false, 8, false, null).ToString());
			Assert.Equal("-1", new ExpressionValue.Integral(ulong.MaxValue, true, 64, false, null).ToString());
			Assert.Equal("18446744073709551615", new ExpressionValue.Integral(ulong.MaxValue, false, 0, false, null).ToString());
			// A negative width is taken as 32 bits.
			Assert.Equal("4294967295", new ExpressionValue.Integral(ulong.MaxValue, false, -1, false, null).ToString());
		}

		[Fact]
		public void IntegralPadsHexToItsWidthAndForcesHexForPointers()
		{
			// A 12-bit width pads hex to three digits; a pointer is shown in hex even by the plain
			// ToString.
			Assert.Equal("0x0ab", Format(new ExpressionValue.Integral(0xAB, false, 12, false, null), 16));
			Assert.Equal("0x00000010", new ExpressionValue.Integral(0x10, false, 32, true, null).ToString());
		}

		[Fact]
		public void SecondaryRadixTakesPrecedenceOverHexAndDecimal()
		{
			// A secondary radix of 8 wins over the hex-and-decimal flag, and the 16-bit width pads
			// hex to four digits.
			var options = new ValueFormattingOptions(16, false, true) { SecondaryRadix = 8 };
			Assert.Equal("0x1234 (011064)", new ExpressionValue.Integral(0x1234, false, 16, false, null).ToString(options));
		}

		[Fact]
		public void GroupSeparatorKeepsSignAndPrefixAndSkipsOctal()
		{
			// Decimal groups by three after the sign, hex by four after 0x, and octal is never
			// grouped.
			Assert.Equal("-1,234,567", Format(new ExpressionValue.Integral(unchecked((ulong)-1234567), true, 32, false, null), 10, ","));
			Assert.Equal("0x1234'5678", Format(new ExpressionValue.Integral(0x12345678, false, 32, false, null), 16, "'"));
			Assert.Equal("01234", Format(new ExpressionValue.Integral(668, false, 32, false, null), 8, "'"));
		}

		[Fact]
		public void BinaryIsPaddedToItsWidthAndGroupedAfterThePrefix()
		{
			// Binary is padded to the 8-bit width and grouped by four after the 0b prefix.
			Assert.Equal("0b00000101", Format(new ExpressionValue.Integral(5, false, 8, false, null), 2));
			Assert.Equal("0b0000'0101", Format(new ExpressionValue.Integral(5, false, 8, false, null), 2, "'"));
			Assert.Equal("0b1010 0101 1111 0000", Format(new ExpressionValue.Integral(0xA5F0, false, 16, false, null), 2, " "));
		}

		[Fact]
		public void SuffixIsShownExceptForZero()
		{
			// The suffix is appended to every value except zero.
			Assert.Equal("65 'A'", new ExpressionValue.Integral(65, false, 8, false, " 'A'").ToString());
			Assert.Equal("0", new ExpressionValue.Integral(0, false, 8, false, " '\\000'").ToString());
		}

		[Fact]
		public void SuffixEscapesAreRewrittenInTheDisplayRadix()
		{
			// Escapes inside a quoted literal stay octal in decimal, become \x escapes in hex, and
			// are decoded into characters when unescaping is on.
			var value = new ExpressionValue.Integral(1, false, 8, false, " \"caf\\303\\251\"");
			Assert.Equal("1 \"caf\\303\\251\"", value.ToString());
			Assert.Equal("0x01 \"caf\\xc3\\xa9\"", Format(value, 16));
			Assert.Equal("0x01 \"café\"", value.ToString(new ValueFormattingOptions(16, true)));
		}

		/// <summary>
		/// Formats a value of 1 in hex with unescaping on, so only the suffix changes.
		/// </summary>
		static string Unescaped(string suffix)
		{
			return new ExpressionValue.Integral(1, false, 8, false, suffix).ToString(new ValueFormattingOptions(16, true));
		}

		[Fact]
		public void UnescapingWritesBackIncompleteSequencesInOrder()
		{
			// Byte sequences cut short are written back as hex escapes in their original order,
			// and the text around them is kept.
			Assert.Equal("0x01 \"a\\xe2\\x82b\"", Unescaped(" \"a\\342\\202b\""));
			Assert.Equal("0x01 \"€x\\xe2\\x82y\"", Unescaped(" \"\\342\\202\\254x\\342\\202y\""));
			Assert.Equal("0x01 \"\\xffz\"", Unescaped(" \"\\xffz\""));
			Assert.Equal("0x01 \"\\xe2\\x41\"", Unescaped(" \"\\xe2\\x41\""));
		}

		[Fact]
		public void UnescapingWritesBackInvalidSequences()
		{
			// The test expects all three bytes of the second literal written back as hex, not just
			// the first.
			Assert.Equal("0x01 \"\\x80z\"", Unescaped(" \"\\x80z\""));
			Assert.Equal("0x01 \"\\xe2\\xc3\\xa9\"", Unescaped(" \"\\xe2\\xc3\\xa9\""));
		}

		[Fact]
		public void SuffixEscapesOutsideLiteralsOrIncompleteStayAsWritten()
		{
			// Escapes outside quotes, escaped quotes and backslashes, and a two-digit octal escape
			// are left as written.
			Assert.Equal("0x01 \\101 '\\x41'", Format(new ExpressionValue.Integral(1, false, 8, false, " \\101 '\\101'"), 16));
			Assert.Equal("0x01 \"\\\"\\\\\"", Format(new ExpressionValue.Integral(1, false, 8, false, " \"\\\"\\\\\""), 16));
			Assert.Equal("0x01 '\\10'", Format(new ExpressionValue.Integral(1, false, 8, false, " '\\10'"), 16));
		}

		[Fact]
		public void OtherValuesAreShownAsGiven()
		{
			var options = new ValueFormattingOptions(16, true, true, ",");
			// These kinds ignore radix, unescaping and separators; FloatingPoint shows its given
			// text, not the double.
			Assert.Equal("1234", new ExpressionValue.Custom("1234").ToString(options));
			var floating = new ExpressionValue.FloatingPoint(1.5, "1.5e0");
			Assert.Equal("1.5e0", floating.ToString(options));
			Assert.Equal("{x = 1, y = 2}", new ExpressionValue.Composite("{x = 1, y = 2}").ToString(options));
		}

		[Fact]
		public void InsertGroupSeparatorGroupsDigitsAndKeepsThePrefix()
		{
			// Hex digits come out lowercase and the 0x prefix stays ungrouped; the minus sign
			// stays in front of decimal groups.
			Assert.Equal("0xabcd'ef12", ExpressionValue.InsertGroupSeparator("0xABCDEF12", 16, "'"));
			Assert.Equal("-1 234 567", ExpressionValue.InsertGroupSeparator("-1234567", 10, " "));
		}

		[Fact]
		public void InsertGroupSeparatorLeavesValueWithoutSeparatorOrGroupSize()
		{
			// A null or empty separator, or radix 8 with no group size, returns the text
			// unchanged.
			Assert.Equal("1234567", ExpressionValue.InsertGroupSeparator("1234567", 10, null));
			Assert.Equal("1234567", ExpressionValue.InsertGroupSeparator("1234567", 10, ""));
			Assert.Equal("01234567", ExpressionValue.InsertGroupSeparator("01234567", 8, ","));
		}
	}
}

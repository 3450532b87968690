/*
 * Tests IntegerValueList and FloatingPointValueList. They parse space-separated values and a..b
 * ranges, print them sorted and merged, test membership of values and lists, intersect, give
 * minimum and maximum, and refuse malformed text.
 */
using System;
using Xunit;
using ZENBELIO.PROFINET.GSDML;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class ValueListTests
	{
		[Fact]
		public void IntegerListParsesJoinsAndIntersects()
		{
			IntegerValueList list = new IntegerValueList("7 1..3");

			Assert.Equal("1..3 7", list.ToString());
			Assert.True(list.Contains(2m));
			Assert.False(list.Contains(5m));
			Assert.True(list.Contains(new IntegerValueList("2 7")));
			Assert.False(list.Contains(new IntegerValueList("3..4")));
			// Intersecting 1..3 7 with 3..8 keeps only 3 from the range and the single 7.
			Assert.Equal("3 7", list.Intersection(new IntegerValueList("3..8")).ToString());
			Assert.Equal(1m, list.Minimum);
			Assert.Equal(7m, list.Maximum);
			// Neighbouring integers make one range.
			Assert.Equal("1..4", new IntegerValueList("1 2..3 4").ToString());
		}

		[Fact]
		public void FloatingPointListJoinsOnlyRangesThatMeet()
		{
			FloatingPointValueList list = new FloatingPointValueList("1.5 2");

			// Floating-point values have no neighbours, so 1.5 and 2 stay apart and 1.7 is not in
			// the list; only ranges that touch, such as 0.5..2 and 2..3, merge.
			Assert.Equal("1.5 2", list.ToString());
			Assert.False(list.Contains(1.7));
			Assert.True(list.Contains(2.0));
			Assert.Equal("0.5..3", new FloatingPointValueList("2..3 0.5..2").ToString());
			Assert.Equal("1.5 2..2.5", new FloatingPointValueList("0..1.5 2..4").Intersection(new FloatingPointValueList("1.5..2.5")).ToString());
			Assert.True(new FloatingPointValueList("0..10").Contains(list));
		}

		[Theory]
		[InlineData("1..a")]
		[InlineData("3..1")]
		[InlineData("1..2..3")]
		public void ListsThatCannotBeParsedAreRefused(string text)
		{
			// A non-numeric bound, a start above the end and two separators are refused by both
			// list types with ArgumentException.
			Assert.Throws<ArgumentException>(() => new IntegerValueList(text));
			Assert.Throws<ArgumentException>(() => new FloatingPointValueList(text));
		}
	}
}

/*
 * Tests NetworkTime and NetworkTimeSpan. Both parse date-time text with fractional seconds and
 * offsets and print it back in UTC. Each value splits into whole seconds counted from a time base
 * plus a fraction. Text that is not a date-time is refused.
 */
using System;
using Xunit;
using ZENBELIO.PROFINET.GSDML;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class NetworkTimeTests
	{
		[Fact]
		public void NetworkTimeParsesAndPrintsFractionalSeconds()
		{
			NetworkTime time = NetworkTime.Parse("2026-12-18T10:30:00.5Z");

			Assert.Equal("2026-12-18T10:30:00.5Z", time.ToString());
			Assert.Equal(0.5m, time.FractionalSeconds);
			// SecondsSinceTimeBase counts whole seconds from the first time base; the half second
			// lives only in FractionalSeconds.
			Assert.Equal((uint)(new DateTime(2026, 12, 18, 10, 30, 0) - new DateTime(1900, 1, 1)).TotalSeconds, time.SecondsSinceTimeBase);
			// An offset is converted to UTC, so the same instant written one hour ahead with
			// +01:00 compares equal.
			Assert.Equal(time, NetworkTime.Parse("2026-12-18T11:30:00.5+01:00"));
		}

		[Fact]
		public void SecondsCountFromTheSecondTimeBaseAfter2036()
		{
			NetworkTime time = NetworkTime.Parse("2040-01-01T00:00:00Z");

			// Times past the first base's range count from the second base given here, and the
			// constructor taking seconds and a fraction rebuilds an equal value.
			Assert.Equal((uint)(new DateTime(2040, 1, 1) - new DateTime(2036, 7, 2, 6, 28, 16)).TotalSeconds, time.SecondsSinceTimeBase);
			Assert.Equal(time, new NetworkTime(time.SecondsSinceTimeBase, 0));
			// A time before the first base cannot be represented and throws ArgumentException
			// rather than FormatException.
			Assert.Throws<ArgumentException>(() => NetworkTime.Parse("1970-01-01T00:00:00Z"));
		}

		[Fact]
		public void NetworkTimeSpanCountsFromTheYear2000()
		{
			NetworkTimeSpan span = NetworkTimeSpan.Parse("2000-01-02T00:00:01.25Z");

			// One day plus one second after the span's base is 86401, and one second before it
			// gives -1.
			Assert.Equal(86401, span.WholeSeconds);
			Assert.Equal(0.25m, span.FractionalSeconds);
			Assert.Equal("2000-01-02T00:00:01.25Z", span.ToString());
			Assert.Equal(-1, NetworkTimeSpan.Parse("1999-12-31T23:59:59Z").WholeSeconds);
		}

		/// <summary>
		/// A missing T separator, an out-of-range month and plain words all make Parse throw and
		/// TryParse return false for both types.
		/// </summary>
		[Theory]
		[InlineData("2026-12-18 10:30:00")]
		[InlineData("2026-13-18T10:30:00Z")]
		[InlineData("yesterday")]
		public void TextThatIsNoDateTimeIsRefused(string text)
		{
			NetworkTime time;
			NetworkTimeSpan span;
			Assert.Throws<FormatException>(() => NetworkTime.Parse(text));
			Assert.Throws<FormatException>(() => NetworkTimeSpan.Parse(text));
			Assert.False(NetworkTime.TryParse(text, out time));
			Assert.False(NetworkTimeSpan.TryParse(text, out span));
		}
	}
}

// Stands in for the maker's utility library ZENBELIO.Utilities, which cannot be had: only the
// members that the GSDML library calls.
namespace ZENBELIO.Utilities
{
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Reads and writes RFC 3339 date-times (yyyy-MM-ddTHH:mm:ss, an optional fraction of a second,
	/// then Z or an offset ±hh:mm) and times of day. Values are returned in UTC.
	/// </summary>
	public static class RFC3339DateTimeHelpers
	{
		private const string TimePart = @"(\d{2}):(\d{2}):(\d{2})(\.\d+)?(Z|[+-]\d{2}:\d{2})";
		private static readonly Regex DateTimeExpression = new Regex(@"^(\d{4})-(\d{2})-(\d{2})T" + TimePart + "$", RegexOptions.IgnoreCase);
		private static readonly Regex TimeExpression = new Regex("^" + TimePart + "$", RegexOptions.IgnoreCase);
		private static readonly DateTime TimeBase = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Parses an RFC 3339 date-time into a UTC time, milliseconds kept.
		/// </summary>
		/// <exception cref="FormatException">The text is not an RFC 3339 date-time.</exception>
		public static DateTime Parse(string s)
		{
			DateTime wholeSeconds;
			decimal fractionalSeconds;
			if (!TryParse(s, out wholeSeconds, out fractionalSeconds))
				throw new FormatException(string.Format("{0} is not a valid RFC3339 date time", s));
			return wholeSeconds.AddMilliseconds((double)Math.Truncate(fractionalSeconds * 1000));
		}

		/// <summary>
		/// Parses an RFC 3339 time of day into a UTC time with that time of day.
		/// </summary>
		/// <exception cref="FormatException">The text is not an RFC 3339 time.</exception>
		public static DateTime ParseTime(string s)
		{
			Match match = s == null ? Match.Empty : TimeExpression.Match(s);
			DateTime result;
			decimal fractionalSeconds;
			if (!match.Success || !TryBuild(TimeBase, match, 1, out result, out fractionalSeconds))
				throw new FormatException(string.Format("{0} is not a valid RFC3339 time", s));
			return result.AddMilliseconds((double)Math.Truncate(fractionalSeconds * 1000));
		}

		/// <summary>
		/// Parses an RFC 3339 date-time into its UTC time to the whole second and the fraction of
		/// a second as written.
		/// </summary>
		/// <returns><c>false</c> if the text is not an RFC 3339 date-time.</returns>
		public static bool TryParse(string s, out DateTime wholeSeconds, out decimal fractionalSeconds)
		{
			wholeSeconds = new DateTime();
			fractionalSeconds = 0;
			Match match = s == null ? Match.Empty : DateTimeExpression.Match(s);
			if (!match.Success)
				return false;
			try
			{
				DateTime date = new DateTime(Number(match, 1), Number(match, 2), Number(match, 3), 0, 0, 0, DateTimeKind.Utc);
				return TryBuild(date, match, 4, out wholeSeconds, out fractionalSeconds);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes a UTC date-time, with milliseconds when they are not zero.
		/// </summary>
		public static string ToString(DateTime value)
		{
			DateTime utc = value.ToUniversalTime();
			return utc.ToString("yyyy'-'MM'-'dd'T'", CultureInfo.InvariantCulture) + ToTimeString(utc);
		}

		/// <summary>
		/// Writes the UTC time of day, with milliseconds when they are not zero.
		/// </summary>
		public static string ToTimeString(DateTime value)
		{
			DateTime utc = value.ToUniversalTime();
			string milliseconds = utc.Millisecond == 0 ? string.Empty : utc.ToString("'.'fff", CultureInfo.InvariantCulture).TrimEnd('0');
			return utc.ToString("HH':'mm':'ss", CultureInfo.InvariantCulture) + milliseconds + "Z";
		}

		/// <summary>
		/// Writes a UTC date-time to the whole second, then the digits of the fraction of a second.
		/// </summary>
		public static string ToString(DateTime wholeSeconds, decimal fractionalSeconds)
		{
			string fraction = fractionalSeconds == 0 ? string.Empty : fractionalSeconds.ToString(CultureInfo.InvariantCulture).Substring(1);
			return wholeSeconds.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture) + fraction + "Z";
		}

		private static int Number(Match match, int group)
		{
			return int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
		}

		// Adds the time of day that starts at group first to date and converts the result to UTC.
		private static bool TryBuild(DateTime date, Match match, int first, out DateTime wholeSeconds, out decimal fractionalSeconds)
		{
			wholeSeconds = new DateTime();
			fractionalSeconds = 0;
			int hour = Number(match, first), minute = Number(match, first + 1), second = Number(match, first + 2);
			if (hour > 23 || minute > 59 || second > 59)
				return false;
			if (match.Groups[first + 3].Success)
				fractionalSeconds = decimal.Parse("0" + match.Groups[first + 3].Value, CultureInfo.InvariantCulture);
			TimeSpan offset = TimeSpan.Zero;
			string zone = match.Groups[first + 4].Value;
			if (zone != "Z" && zone != "z")
			{
				offset = new TimeSpan(int.Parse(zone.Substring(1, 2), CultureInfo.InvariantCulture), int.Parse(zone.Substring(4, 2), CultureInfo.InvariantCulture), 0);
				if (zone[0] == '-')
					offset = offset.Negate();
			}
			wholeSeconds = date + new TimeSpan(hour, minute, second) - offset;
			return true;
		}
	}
}

/*
 * Turns the raw text of an FTP LIST reply into entries with modified time, directory flag, size
 * and name. Parse picks one regex and one entry parser by style, runs the regex over the whole
 * text, and streams an entry for each match the parser accepts, dropping those it returns null
 * for. Only lines ending in CR LF can match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;


namespace NORREFEN.Common.Net
{
	public static class FtpDirectoryListing
	{
		private static readonly IFormatProvider culture = CultureInfo.GetCultureInfo("en-GB");
		private static readonly Regex windows = new Regex(windowsPattern);
		private static readonly Regex unix = new Regex(unixPattern);
		/// <summary>
		/// Groups are timestamp, size or &lt;DIR&gt;, and name; the lookbehind rejects names ending
		/// in a dot, so "." and ".." are not listed.
		/// </summary>
		private const string windowsPattern = @"(\d{2}-\d{2}-\d{2}\s{2}\d{2}:\d{2}(?>AM|PM))\s+(<DIR>|\d+)\s+(.+)(?<!\.{2}|\.{1})\r\n";
		/// <summary>
		/// Groups are type flag, size, month, day, year or HH:mm, and name; link count, owner and
		/// group are consumed but not captured.
		/// </summary>
		private const string unixPattern = @"([-d])[-rwx]{8}[-rwxtT]\s+(?>\d+)\s+(?>\S+)\s+(?>\S+)\s+(\d+)\s([A-Z][a-z]{2})\s{1,2}(\d{1,2})\s{1,2}(\d{4}|\d{2}:\d{2})\s(.+)\r\n";
		private const string culturePatternWindows = "MM-dd-yy  hh:mmtt";
		private const string dirFlag = "<DIR>";
		private const string culturePatternUnix = "dd. MMM yyyy HH:mm";
		private const string dirUnix = "d";
		private const string timeUnix = "00:00";
		private const string dayFormat = "00";
		private const string dateFormat = "{0}. {1} {2} {3}";
		private const string colon = ":";

		/// <summary>
		/// Runs lazily, so an unsupported style throws only when enumeration starts, not at the
		/// call.
		/// </summary>
		public static IEnumerable<FtpDirectoryListingEntry> Parse(string listing, FtpDirectoryListingStyle style)
		{
			Regex regex;
			Func<Match, FtpDirectoryListingEntry> parseEntry;
			if (style == FtpDirectoryListingStyle.Windows)
			{
				regex = windows;
				parseEntry = ParseWindowsEntry;
			}
			else if (style == FtpDirectoryListingStyle.Unix)
			{
				regex = unix;
				parseEntry = ParseUnixEntry;
			}
			else
			{
				throw new NotImplementedException();
			}
			foreach (Match match in regex.Matches(listing))
			{
				FtpDirectoryListingEntry entry = parseEntry(match);
				if (entry != null)
				{
					yield return entry;
				}
			}
		}

		private static FtpDirectoryListingEntry ParseUnixEntry(Match match)
		{
			bool isDirectory = string.Compare(match.Groups[1].Value, dirUnix, StringComparison.Ordinal) == 0;
			long size = 0L;
			if (!long.TryParse(match.Groups[2].Value, out size))
			{
				return null;
			}
			string month = match.Groups[3].Value;
			int day = 0;
			if (!int.TryParse(match.Groups[4].Value, out day))
			{
				return null;
			}
			// Pads to two digits so the "dd" pattern matches, e.g. day 5 becomes "05".
			string dayText = day.ToString(dayFormat);
			string yearOrTime = match.Groups[5].Value;
			bool hasTime = yearOrTime.Contains(colon);
			string dateText;
			// A time with no year is taken as the current year, e.g. "Mar 5 14:30" becomes "05.
			// Mar <current year> 14:30".
			if (hasTime)
			{
				dateText = string.Format(dateFormat, new object[4]
				{
					dayText,
					month,
					DateTime.Now.Year,
					yearOrTime
				});
			}
			else
			{
				dateText = string.Format(dateFormat, new object[4]
				{
					dayText,
					month,
					yearOrTime,
					timeUnix
				});
			}
			DateTime modified;
			if (!DateTime.TryParseExact(dateText, culturePatternUnix, culture, DateTimeStyles.None, out modified))
			{
				return null;
			}
			// If that guessed year puts the entry in the future, it belongs to the previous year.
			if (hasTime && modified > DateTime.Now)
			{
				modified = modified.AddYears(-1);
			}
			string name = match.Groups[6].Value;
			return new FtpDirectoryListingEntry(modified, isDirectory, size, name);
		}

		private static FtpDirectoryListingEntry ParseWindowsEntry(Match match)
		{
			DateTime modified;
			if (!DateTime.TryParseExact(match.Groups[1].Value, culturePatternWindows, culture, DateTimeStyles.None, out modified))
			{
				return null;
			}
			string input = match.Groups[2].Value;
			bool isDirectory = string.Compare(input, dirFlag, StringComparison.Ordinal) == 0;
			long size = 0L;
			// Directories keep size 0; other size text that does not fit a long drops the entry.
			if (!isDirectory && !long.TryParse(input, out size))
			{
				return null;
			}
			string name = match.Groups[3].Value;
			return new FtpDirectoryListingEntry(modified, isDirectory, size, name);
		}
	}
}

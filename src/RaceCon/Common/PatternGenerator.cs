using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace RaceCon.Common
{
    /// <summary>
    /// Builds file names from a pattern: each "[Name]" is replaced by the value of the Patterns
    /// member of that name, and each run of '#' by the file counter, padded to the run's length.
    /// </summary>
    public static class PatternGenerator
    {
        /// <summary>
        /// The placeholders of a file name pattern. Recordings offer the members up to Counter
        /// (0 to 12); the EPK is known to macro actions only.
        /// </summary>
        public enum Patterns
        {
            [Description("Year (yyyy)")] Year = 0,
            [Description("Month (MM)")] Month,
            [Description("Day (dd)")] Day,
            [Description("Hour (HH)")] Hour,
            [Description("Minute (mm)")] Minute,
            [Description("Second (ss)")] Second,
            [Description("Date (yyyy-MM-dd)")] Date,
            [Description("Time (HH-mm-ss)")] Time,
            [Description("Project name")] Project,
            [Description("Sheet name")] Sheet,
            [Description("User name")] User,
            [Description("Computer name")] Computer,
            [Description("File counter")] Counter,
            [Description("EPK")] EPK
        }

        /// <summary>
        /// Returns the file name made from the pattern, without an extension.
        /// </summary>
        public static string createFilenameFromPattern(string pattern, ref uint counter, string projectName, string sheetName)
        {
            return createFilenameFromPattern(pattern, ref counter, null, projectName, sheetName, null);
        }

        /// <summary>
        /// Returns the file name made from the pattern. The counter is advanced by one for each
        /// name made. The extension is appended with a dot when it has none.
        /// </summary>
        /// <exception cref="ArgumentException">The pattern has an unknown or unclosed
        /// placeholder, or the name holds characters a file name can't.</exception>
        public static string createFilenameFromPattern(string pattern, ref uint counter, string ext, string projectName, string sheetName, string epk = null)
        {
            if (pattern == null)
            {
                throw new ArgumentNullException(nameof(pattern));
            }

            var now = DateTime.Now;
            var result = new StringBuilder();
            for (var i = 0; i < pattern.Length; i++)
            {
                var c = pattern[i];
                if (c == '[')
                {
                    var end = pattern.IndexOf(']', i + 1);
                    if (end < 0)
                    {
                        throw new ArgumentException(string.Format("The placeholder at {0} is not closed.", i + 1));
                    }

                    var name = pattern.Substring(i + 1, end - i - 1);
                    Patterns placeholder;
                    if (!Enum.TryParse(name, false, out placeholder) || !Enum.IsDefined(typeof(Patterns), placeholder) || name.Trim() != name || char.IsDigit(name[0]))
                    {
                        throw new ArgumentException(string.Format("Unknown placeholder [{0}].", name));
                    }

                    result.Append(getValue(placeholder, now, counter, projectName, sheetName, epk));
                    i = end;
                }
                else if (c == '#')
                {
                    var width = 0;
                    while (i < pattern.Length && pattern[i] == '#')
                    {
                        width++;
                        i++;
                    }

                    i--;
                    result.Append(counter.ToString(CultureInfo.InvariantCulture).PadLeft(width, '0'));
                }
                else
                {
                    result.Append(c);
                }
            }

            var fileName = result.ToString();
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                throw new ArgumentException(string.Format("\"{0}\" is no valid file name.", fileName));
            }

            if (!string.IsNullOrEmpty(ext))
            {
                fileName += ext.StartsWith(".") ? ext : "." + ext;
            }

            counter++;
            return fileName;
        }

        private static string getValue(Patterns placeholder, DateTime now, uint counter, string projectName, string sheetName, string epk)
        {
            switch (placeholder)
            {
                case Patterns.Year: return now.ToString("yyyy", CultureInfo.InvariantCulture);
                case Patterns.Month: return now.ToString("MM", CultureInfo.InvariantCulture);
                case Patterns.Day: return now.ToString("dd", CultureInfo.InvariantCulture);
                case Patterns.Hour: return now.ToString("HH", CultureInfo.InvariantCulture);
                case Patterns.Minute: return now.ToString("mm", CultureInfo.InvariantCulture);
                case Patterns.Second: return now.ToString("ss", CultureInfo.InvariantCulture);
                case Patterns.Date: return now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case Patterns.Time: return now.ToString("HH-mm-ss", CultureInfo.InvariantCulture);
                case Patterns.Project: return projectName ?? string.Empty;
                case Patterns.Sheet: return sheetName ?? string.Empty;
                case Patterns.User: return Environment.UserName;
                case Patterns.Computer: return Environment.MachineName;
                case Patterns.Counter: return counter.ToString(CultureInfo.InvariantCulture);
                default: return epk ?? string.Empty;
            }
        }
    }
}

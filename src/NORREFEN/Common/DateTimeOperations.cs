/*
 * Converts between DateTime and the packed 16-bit FAT date and time words. The date word holds
 * years since 1980 in bits 9–15, the month in bits 5–8 and the day in bits 0–4. The time word
 * holds the hour in bits 11–15, the minute in bits 5–10 and half the seconds in bits 0–4, so
 * seconds have two-second resolution.
 */
using System;

namespace NORREFEN.Common
{
    public static class DateTimeOperations
    {
        public static DateTime GetDateTimeFromFATDateTime(UInt16 fatTime,
                                                          UInt16 fatDate)
        {
            DateTime result;

            try
            {
                // A word with an impossible field, such as month 0 in an all-zero date, makes the
                // constructor throw. The catch below turns that into DateTime.MinValue. For
                // example, date 0x0021 decodes to 1 January 1980.
                result = new DateTime(1980 + ((fatDate >> 9) & 127), (fatDate >> 5) & 15, (fatDate >> 0) & 31);
                result = result.Add(new TimeSpan((fatTime >> 11) & 31, (fatTime >> 5) & 63, ((fatTime >> 0) & 31) << 1));
            }
            catch (ArgumentOutOfRangeException)
            {
                result = DateTime.MinValue;
            }

            return result;
        }

        private static readonly DateTime MIN_VALUE = new DateTime(1980, 01, 01);

        public static void GetFATDateTimeFromDateTime(DateTime source,
                                                      out UInt16 fatTime,
                                                      out UInt16 fatDate)
        {
            // Dates before 1980 would give a negative year offset that the date word cannot hold.
            if (source < MIN_VALUE)
            {
                throw new ArgumentOutOfRangeException(nameof(source));
            }

            fatDate = (UInt16)(((source.Year - 1980) << 9) |
                               (source.Month << 5) |
                               (source.Day << 0));

            // Halving drops an odd second; for example, 59 is stored as 29 and reads back as 58.
            fatTime = (UInt16)((source.Hour << 11) |
                               (source.Minute << 5) |
                               (source.Second >> 1));
        }
    }
}

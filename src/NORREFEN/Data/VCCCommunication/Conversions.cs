/*
 * Converts between DateTime values and 32-bit timestamps counted in whole seconds from 1970-01-01.
 * The byte-array overloads read or write those seconds as four bytes in the host's byte order,
 * using BitConverter.
 */
using System;
namespace NORREFEN.Data.VCCCommunication
{
    public static class Conversions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        public static DateTime MinDateTime { get { return Epoch; } }
        public static DateTime TimeStampToDateTime(byte[] timestampData) { return TimeStampToDateTime(timestampData, 0); }
        public static DateTime TimeStampToDateTime(byte[] timestampData, int offset) { return TimeStampToDateTime(BitConverter.ToUInt32(timestampData, offset)); }
        /// <summary>
        /// For example, a timestamp of 90 gives 1970-01-01 00:01:30.
        /// </summary>
        public static DateTime TimeStampToDateTime(uint timestamp) { return Epoch.AddSeconds(timestamp); }
        public static byte[] DateTimeToTimeStampData(DateTime datetime) { return BitConverter.GetBytes(DateTimeToTimeStamp(datetime)); }
        public static uint DateTimeToTimeStamp(DateTime datetime)
        {
            TimeSpan timespan = datetime - Epoch;
            // The cast drops any fractional seconds, so 90.7 seconds past the epoch becomes 90.
            return (uint) timespan.TotalSeconds;
        }
    }
}

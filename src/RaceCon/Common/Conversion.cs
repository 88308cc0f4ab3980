using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace RaceCon.Common
{
    /// <summary>
    /// Number, byte and text conversions that the devices, signals and views share.
    /// </summary>
    public static partial class Conversion
    {
        /// <summary>
        /// The characters that may separate the integer and fractional part of a number.
        /// </summary>
        public static readonly char[] mDoubleDelimiter = { '.', ',' };

        #region Byte order and memory

        public static ushort changeEndianess(this ushort value) => (ushort)((value >> 8) | (value << 8));

        public static short changeEndianess(short value) => (short)changeEndianess((ushort)value);

        public static uint changeEndianess(this uint value) =>
            (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);

        public static int changeEndianess(int value) => (int)changeEndianess((uint)value);

        public static ulong changeEndianess(ulong value) =>
            ((ulong)changeEndianess((uint)value) << 32) | changeEndianess((uint)(value >> 32));

        public static long changeEndianess(long value) => (long)changeEndianess((ulong)value);

        /// <summary>
        /// Compares two arrays element by element: 0 if equal, else the sign of the first
        /// difference (a shorter array is the smaller one).
        /// </summary>
        public static int memCmp<T>(T[] a, T[] b) where T : IComparable<T>
        {
            int count = Math.Min(a.Length, b.Length);
            for (int i = 0; i < count; i++)
            {
                int result = a[i].CompareTo(b[i]);
                if (result != 0)
                {
                    return result;
                }
            }
            return a.Length.CompareTo(b.Length);
        }

        public static void memcpy(byte[] destination, byte[] source, int count)
        {
            Array.Copy(source, destination, count);
        }

        /// <summary>
        /// The number of bits set.
        /// </summary>
        public static int GetBitCount(ulong value)
        {
            int count = 0;
            for (; value != 0; value &= value - 1)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// A mask of the given number of low bits.
        /// </summary>
        public static ulong BuildBitmask(int bitCount)
        {
            return bitCount >= 64 ? ulong.MaxValue : (1UL << bitCount) - 1;
        }

        public static byte[] structureToByteArray<T>(T structure) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }

        /// <summary>The structure laid out in bytes from offset on.</summary>
        public static T parseStructure<T>(byte[] bytes, int offset) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static T parseStructure<T>(byte[] bytes) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        #endregion

        #region Numbers as text

        public static double round(double value, int decimals)
        {
            return Math.Round(value, Math.Max(0, Math.Min(15, decimals)), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// "0x" and the value's low digits*4 bits as that many hexadecimal digits.
        /// </summary>
        public static string toHex(long value, int digits)
        {
            ulong bits = digits >= 16 ? (ulong)value : (ulong)value & BuildBitmask(digits * 4);
            return "0x" + bits.ToString("X" + digits);
        }

        /// <summary>
        /// The value as digits hexadecimal digits, with "0x" in front when prefix is set.
        /// </summary>
        public static string toHex(long value, uint digits, bool prefix) =>
            prefix ? toHex(value, (int)digits) : toHex(value, (int)digits).Substring(2);

        /// <summary>Random numbers of the simulated values.</summary>
        public static readonly Random Rnd = new Random();

        /// <summary>
        /// The comma separated functions, perLine of them on a line; the further lines start with a
        /// tab, under the first.
        /// </summary>
        public static string getMultiLinedFunctions(string functions, int perLine)
        {
            string[] names = (functions ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Trim()).ToArray();
            var lines = new List<string>();
            for (int i = 0; i < names.Length; i += perLine)
            {
                lines.Add(string.Join(", ", names.Skip(i).Take(perLine)));
            }
            return string.Join(",\n\t", lines);
        }

        /// <summary>
        /// The value's low bits as that many binary digits.
        /// </summary>
        public static string toBinary(ulong value, uint bitCount)
        {
            return Convert.ToString((long)(value & BuildBitmask((int)bitCount)), 2).PadLeft((int)bitCount, '0');
        }

        /// <summary>
        /// The decimal places of an A2L format ("%8.3" gives 3; none gives 0).
        /// </summary>
        public static uint getDecimalCountFromFormat(string format)
        {
            var match = Regex.Match(format ?? string.Empty, @"\.(\d+)");
            return match.Success ? uint.Parse(match.Groups[1].Value) : 0;
        }

        /// <summary>
        /// The total length of an A2L format ("%8.3" gives 8; none gives 0).
        /// </summary>
        public static int getFormatValueLength(string format)
        {
            var match = Regex.Match(format ?? string.Empty, @"%(\d+)");
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }

        /// <summary>
        /// The value rounded to the decimal places of an A2L format, as text.
        /// </summary>
        public static string toRoundedFormattedString(double value, string format)
        {
            int decimals = (int)getDecimalCountFromFormat(format);
            return round(value, decimals).ToString("F" + decimals);
        }

        /// <summary>
        /// The value as decimal, limited to what a decimal holds; a limited value is noted in the
        /// log.
        /// </summary>
        public static decimal ConvertToDecimalWithAreaCheck(double value, StringBuilder logMessage)
        {
            if (double.IsNaN(value))
            {
                logMessage?.AppendLine($"The value {value} is no number; 0 is used.");
                return 0m;
            }
            if (value >= (double)decimal.MaxValue)
            {
                logMessage?.AppendLine($"The value {value} exceeds {decimal.MaxValue}; the maximum is used.");
                return decimal.MaxValue;
            }
            if (value <= (double)decimal.MinValue)
            {
                logMessage?.AppendLine($"The value {value} is below {decimal.MinValue}; the minimum is used.");
                return decimal.MinValue;
            }
            return (decimal)value;
        }

        #endregion

        #region Text

        /// <summary>
        /// Expands each tab to spaces up to the next standard tab stop (every 8 columns, counted
        /// from the start of its line), for tool tips, which do not expand tabs themselves.
        /// </summary>
        public static string addStandardTabsstops(string text)
        {
            var sb = new StringBuilder(text.Length);
            int column = 0;
            foreach (char c in text)
            {
                if (c == '\t')
                {
                    do { sb.Append(' '); column++; } while (column % 8 != 0);
                    continue;
                }
                sb.Append(c);
                column = (c == '\n' || c == '\r') ? 0 : column + 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The bytes as ASCII text, with '.' for every byte that is no printable character.
        /// </summary>
        public static string BuildAscii(byte[] data)
        {
            return new string((data ?? new byte[0]).Select(b => b >= 0x20 && b < 0x7F ? (char)b : '.').ToArray());
        }

        /// <summary>
        /// The name with every character that may not stand in an identifier replaced by '_', and
        /// a leading '_' if it starts with a digit.
        /// </summary>
        public static string BuildValidIdentifier(this string name)
        {
            string identifier = Regex.Replace(name ?? string.Empty, @"[^A-Za-z0-9_]", "_");
            return identifier.Length == 0 || char.IsDigit(identifier[0]) ? "_" + identifier : identifier;
        }

        /// <summary>
        /// The name with every '#' replaced by '_'.
        /// </summary>
        public static string BuildValidTextWithoutHash(string name)
        {
            return (name ?? string.Empty).Replace('#', '_');
        }

        /// <summary>
        /// Throws NameValidationException when the name is empty, reserved (unless allowed) or
        /// breaks the rule of its validation type.
        /// </summary>
        public static void ValidateName(string name, bool reservedNameAllowed, NameValidationType validationType)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new NameValidationException(App.Properties.Resources.strNameEmpty);
            }
            if (!reservedNameAllowed && FormulaEvaluator.isReservedName(name))
            {
                throw new NameValidationException(App.Properties.Resources.strNameRes);
            }
            if (validationType == NameValidationType.Identifier && name != BuildValidIdentifier(name))
            {
                throw new NameValidationException(App.Properties.Resources.strNameNoId);
            }
            if (validationType == NameValidationType.WithoutHash && name.Contains("#"))
            {
                throw new NameValidationException(App.Properties.Resources.strNameHash);
            }
        }

        /// <summary>
        /// A CSV field: quoted, with inner quotes doubled, when it holds the separator, a quote or
        /// a line break.
        /// </summary>
        public static string EscapeCSV(this string field)
        {
            if (field == null)
            {
                return string.Empty;
            }
            return field.IndexOfAny(new[] { ';', ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        public static string UnescapeCSV(string field)
        {
            if (field == null || field.Length < 2 || field[0] != '"' || field[field.Length - 1] != '"')
            {
                return field;
            }
            return field.Substring(1, field.Length - 2).Replace("\"\"", "\"");
        }

        #endregion

        /// <summary>
        /// The clock that CAN and log time stamps are taken from; it runs from the first use.
        /// </summary>
        public static class Stopwatch
        {
            private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

            public static long ElapsedTicks => clock.ElapsedTicks;

            public static TimeSpan Elapsed => clock.Elapsed;
        }
    }
}

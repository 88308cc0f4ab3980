/*
 * Maps each A2L data type to its value range and its storage width, as extension methods on
 * DataTypes. Ranges come from one static table of (min, max) pairs, while widths come from a
 * separate switch, so a newly added data type has to be entered in both places.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.A2L {
    public static class A2LExtensions {
        /// <summary>
        /// Item1 is the smallest and Item2 the largest value the type can hold, both as double. For
        /// the 64-bit integer types the bounds are rounded to the nearest double, so ulong.MaxValue
        /// is stored as 2^64 and long.MaxValue as 2^63.
        /// </summary>
        private static readonly IDictionary<DataTypes, Tuple<double, double>> Limits =
            new Dictionary<DataTypes, Tuple<double, double>>
            {
                { DataTypes.BYTE, new Tuple<double, double>(0d, (double)byte.MaxValue) },
                { DataTypes.SBYTE, new Tuple<double, double>(sbyte.MinValue, sbyte.MaxValue) },
                { DataTypes.WORD, new Tuple<double, double>(0d, (double)ushort.MaxValue) },
                { DataTypes.SWORD, new Tuple<double, double>(short.MinValue, (double)short.MaxValue) },
                { DataTypes.LONG, new Tuple<double, double>(0d, (double)uint.MaxValue) },
                { DataTypes.SLONG, new Tuple<double, double>(int.MinValue, (double)int.MaxValue) },
                { DataTypes.FLOAT32, new Tuple<double, double>(float.MinValue, float.MaxValue) },
                { DataTypes.FLOAT64, new Tuple<double, double>(double.MinValue, double.MaxValue) },
                { DataTypes.A_UINT64, new Tuple<double, double>(0d, ulong.MaxValue) },
                { DataTypes.A_INT64, new Tuple<double, double>(long.MinValue, (double)long.MaxValue) },
            };

        /// <summary>
        /// A data type missing from the table throws KeyNotFoundException rather than returning a
        /// default.
        /// </summary>
        public static double GetMinValue(this DataTypes dataType) {
            return Limits[dataType].Item1;
        }
        public static double GetMaxValue(this DataTypes dataType) {
            return Limits[dataType].Item2;
        }
        public static void GetMinMaxValue(this DataTypes dataType, out double min, out double max) {
            Tuple<double, double> minMaxTupel = Limits[dataType];
            min = minMaxTupel.Item1;
            max = minMaxTupel.Item2;
        }

        /// <summary>
        /// Integer division of the bit width, e.g. WORD gives 16 / 8 = 2 bytes; unsupported types
        /// throw from GetDataWidthInBits.
        /// </summary>
        public static int GetDataWidthInBytes(this DataTypes dataType) {
            return dataType.GetDataWidthInBits() / 8;
        }
        public static int GetDataWidthInBits(this DataTypes dataType) {
            switch (dataType) {
            case DataTypes.BYTE:
            case DataTypes.SBYTE:
                return 1 * 8;
            case DataTypes.WORD:
            case DataTypes.SWORD:
                return 2 * 8;
            case DataTypes.LONG:
            case DataTypes.SLONG:
            case DataTypes.FLOAT32:
                return 4 * 8;
            case DataTypes.FLOAT64:
            case DataTypes.A_UINT64:
            case DataTypes.A_INT64:
                return 8 * 8;
            // Any other enum value ends here and throws NotSupportedException carrying the value's
            // name.
            default:
                throw new NotSupportedException(dataType.ToString());
            }
        }
    }
}

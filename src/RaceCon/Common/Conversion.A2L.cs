using System;
using RaceCon.A2L;

namespace RaceCon.Common
{
    public static partial class Conversion
    {
        /// <summary>
        /// The physical value nearest to <paramref name="value"/> that the data type can hold: an
        /// integer type takes the raw value rounded and limited to its range, converted back by
        /// the conversion; a float type holds the value as it is. The byte order changes no value.
        /// </summary>
        public static double GetDataTypeRepresentationalValue(double value, DataTypes dataType, A2LCompuMethod compuMethod, ByteOrders byteOrder)
        {
            double min, max;
            switch (dataType)
            {
                case DataTypes.BYTE: min = byte.MinValue; max = byte.MaxValue; break;
                case DataTypes.SBYTE: min = sbyte.MinValue; max = sbyte.MaxValue; break;
                case DataTypes.WORD: min = ushort.MinValue; max = ushort.MaxValue; break;
                case DataTypes.SWORD: min = short.MinValue; max = short.MaxValue; break;
                case DataTypes.LONG: min = uint.MinValue; max = uint.MaxValue; break;
                case DataTypes.SLONG: min = int.MinValue; max = int.MaxValue; break;
                case DataTypes.A_UINT64: min = ulong.MinValue; max = ulong.MaxValue; break;
                case DataTypes.A_INT64: min = long.MinValue; max = long.MaxValue; break;
                default: return value;
            }
            double raw = compuMethod == null ? value : compuMethod.ToRaw(value, false);
            raw = Math.Max(min, Math.Min(max, Math.Round(raw)));
            return compuMethod == null ? raw : compuMethod.ToPhysical(raw);
        }
    }
}

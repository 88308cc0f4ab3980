using System;
using System.Linq;
using System.Text;

namespace NORREFEN.A2L.Data.Parser
{
    /// <summary>
    /// Conversions between the value arrays of the char file (object cells) and typed arrays,
    /// and the alignment of data in memory.
    /// </summary>
    internal static class Conversion
    {
        /// <summary> Moves an offset up so that address + offset is a multiple of the size. </summary>
        internal static int AlignUp(int offset, long address, int size)
        {
            if (size <= 1)
            {
                return offset;
            }
            int misalignment = (int)((address + offset) % size);
            return misalignment == 0 ? offset : offset + size - misalignment;
        }

        /// <summary> Text of character codes; a zero code ends it. </summary>
        internal static string GetStringFromDoubles(double[] codes)
        {
            var text = new StringBuilder();
            foreach (double code in codes)
            {
                if (code == 0)
                {
                    break;
                }
                text.Append((char)code);
            }
            return text.ToString();
        }

        internal static object[] DoubleArrayToObjectArray(this double[] values)
        {
            return values.Cast<object>().ToArray();
        }

        /// <summary> ASCII text of the bytes, without the zero bytes that pad it. </summary>
        internal static string GetStringFromBytes(this byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes).TrimEnd('\0');
        }

        internal static byte[] GetBytesFromString(this string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        internal static bool ObjectArrayToDoubleArray(object[] values, out double[] result)
        {
            result = null;
            if (values == null || !values.All(v => v is double))
            {
                return false;
            }
            result = values.Cast<double>().ToArray();
            return true;
        }

        internal static bool ObjectArrayToStringArray(object[] values, out string[] result)
        {
            result = null;
            if (values == null || !values.All(v => v is string))
            {
                return false;
            }
            result = values.Cast<string>().ToArray();
            return true;
        }

        internal static bool ThreeDimensionalObjectArrayToDoubleArray(object[,,] values, out double[,,] result)
        {
            return Convert3D(values, out result);
        }

        internal static bool ThreeDimensionalObjectArrayToStringArray(object[,,] values, out string[,,] result)
        {
            return Convert3D(values, out result);
        }

        internal static object[,,] ThreeDimensionalDoubleArrayToObjectArray(double[,,] values)
        {
            object[,,] result;
            Convert3D(values, out result);
            return result;
        }

        internal static object[,,] ThreeDimensionalStringArrayToObjectArray(string[,,] values)
        {
            object[,,] result;
            Convert3D(values, out result);
            return result;
        }

        /// <summary> Copies the cells when each is of the target type; null when the source is null. </summary>
        private static bool Convert3D<TSource, TTarget>(TSource[,,] values, out TTarget[,,] result)
        {
            result = null;
            if (values == null)
            {
                return false;
            }
            var target = new TTarget[values.GetLength(0), values.GetLength(1), values.GetLength(2)];
            for (int i = 0; i < values.GetLength(0); i++)
                for (int j = 0; j < values.GetLength(1); j++)
                    for (int k = 0; k < values.GetLength(2); k++)
                    {
                        object cell = values[i, j, k];
                        if (!(cell is TTarget))
                        {
                            return false;
                        }
                        target[i, j, k] = (TTarget)cell;
                    }
            result = target;
            return true;
        }
    }
}

/*
 * Reads, sets, clears and packs bit fields within one byte, with bit 0 as the least significant.
 * The single-bit methods ignore indices above 7, returning false or the unchanged byte. The field
 * methods throw ArgumentOutOfRangeException for a negative offset or a count below one.
 */
using System;

namespace NORREFEN.Common
{
    public static class BitOperations
    {
        public static bool GetBitValue(byte bitIndex,
                                       byte originalValue)
        {
            bool result;

            if (bitIndex <= 7)
            {
                // The mask is two to the power of the index; for example, index 3 gives 8, so the
                // result is true only when that bit is set.
                var bitValue = (byte)Math.Pow(2, bitIndex);
                result = (originalValue & bitValue) == bitValue;
            }
            else
            {
                result = false;
            }

            return result;
        }

        public static byte SetBitValue(byte bitIndex,
                                       byte originalValue,
                                       bool newValue)
        {
            byte result;

            if (bitIndex <= 7)
            {
                var bitValue = (byte)(1 << bitIndex);

                if (newValue)
                {
                    result = (byte)(originalValue | bitValue);
                }
                else
                {
                    // XOR with 0xFF inverts the mask; for example, bit 2 gives 0xFB, which clears
                    // only that bit.
                    result = (byte)(originalValue & (0xFF ^ bitValue));
                }
            }
            else
            {
                result = originalValue;
            }

            return result;
        }

        public static byte ShiftAndExtract(int bitOffset,
                                           int bitCountToExtract,
                                           byte originalValue)
        {
            byte result;

            if (bitOffset >= 0)
            {
                if (bitCountToExtract > 0)
                {
                    // Shifts the field down to bit 0 and then masks it to its width. For example,
                    // offset 2, count 3 and value 0xB4 (10110100) shift to 00101101, and masking
                    // with 7 gives 5.
                    result = (byte)(((byte)(originalValue >> bitOffset)) & ((byte)Math.Pow(2, bitCountToExtract) - 1));
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(bitCountToExtract));
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(bitOffset));
            }

            return result;
        }

        public static byte ShiftAndInject(byte bitOffset,
                                          int bitCountToInject,
                                          byte originalValue,
                                          byte newValue)
        {
            byte result;

            if (bitOffset >= 0)
            {
                if (bitCountToInject > 0)
                {
                    // newValue is masked to its width, shifted into place and ORed in, so bits
                    // already set in the target range stay set and bits shifted past bit 7 are
                    // dropped. For example, offset 4, count 2, original 0x01 and new value 3 give
                    // 0x31.
                    result = (byte)(originalValue | ((byte)(((byte)(newValue & ((byte)Math.Pow(2, bitCountToInject) - 1))) << bitOffset)));
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(bitCountToInject));
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(bitOffset));
            }

            return result;
        }
    }
}

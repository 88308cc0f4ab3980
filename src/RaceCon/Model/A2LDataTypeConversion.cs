/*
 * Each method switches on the channel data type and returns the MinValue or MaxValue constant of
 * the matching .NET numeric type, widened to double. Unlisted types throw NotSupportedException.
 * GetMaxValue is an extension method because of its this modifier, while GetMinValue must be
 * called through the class.
 */
using System;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Full value range of each channel data type, returned as double.
    /// </summary>
    public static class A2LDataTypeConversion
    {
        /// <summary>
        /// Unsigned types (BYTE, WORD, LONG) give 0, and signed integer types give their negative
        /// bound: for example, SBYTE gives −128 and SWORD gives −32768.
        /// </summary>
        public static double GetMinValue(ChannelDataType channelDataType)
        {
            switch (channelDataType)
            {
                case ChannelDataType.BYTE:
                    return Byte.MinValue;
                case ChannelDataType.SBYTE:
                    return SByte.MinValue;
                case ChannelDataType.WORD:
                    return UInt16.MinValue;
                case ChannelDataType.SWORD:
                    return Int16.MinValue;
                case ChannelDataType.LONG:
                    return UInt32.MinValue;
                case ChannelDataType.SLONG:
                    return Int32.MinValue;
                case ChannelDataType.FLOAT32:
                    // These are the most negative finite values, not the smallest positive ones.
                    return Single.MinValue;
                case ChannelDataType.FLOAT64:
                    return Double.MinValue;
                default:
                    // Any ChannelDataType value without a case here throws, with the value's name
                    // as the exception message.
                    throw new NotSupportedException(channelDataType.ToString());
            }
        }

        /// <summary>
        /// For example, BYTE gives 255, WORD gives 65535 and SLONG gives 2147483647.
        /// </summary>
        public static double GetMaxValue(this ChannelDataType channelDataType)
        {
            switch (channelDataType)
            {
                case ChannelDataType.BYTE:
                    return Byte.MaxValue;
                case ChannelDataType.SBYTE:
                    return SByte.MaxValue;
                case ChannelDataType.WORD:
                    return UInt16.MaxValue;
                case ChannelDataType.SWORD:
                    return Int16.MaxValue;
                case ChannelDataType.LONG:
                    // Widened to double without loss; every integer type here fits exactly.
                    return UInt32.MaxValue;
                case ChannelDataType.SLONG:
                    return Int32.MaxValue;
                case ChannelDataType.FLOAT32:
                    return Single.MaxValue;
                case ChannelDataType.FLOAT64:
                    return Double.MaxValue;
                default:
                    throw new NotSupportedException(channelDataType.ToString());
            }
        }
    }
}

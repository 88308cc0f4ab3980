using System;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Internal (raw) value range of a computed output's data type, for clamping physical limits
    /// and for choosing its quantization.
    /// </summary>
    public static class CalcOutputType
    {
        // FLOAT's range as the whole numbers a double holds exactly (2^53): the math output's
        // limits take it as a long (MathOutputCtrl), which float's own range overflows.
        private const double FloatWholeRange = 9007199254740992;

        public static double GetInternalMinValue(InputDataTypes dataType)
        {
            switch (dataType)
            {
                case InputDataTypes.SBYTE: return sbyte.MinValue;
                case InputDataTypes.SSHORT: return short.MinValue;
                case InputDataTypes.SLONG: return int.MinValue;
                case InputDataTypes.FLOAT: return -FloatWholeRange;
                default: return 0; // unsigned types
            }
        }

        public static double GetInternalMaxValue(InputDataTypes dataType)
        {
            switch (dataType)
            {
                case InputDataTypes.SBYTE: return sbyte.MaxValue;
                case InputDataTypes.UBYTE: return byte.MaxValue;
                case InputDataTypes.SSHORT: return short.MaxValue;
                case InputDataTypes.USHORT: return ushort.MaxValue;
                case InputDataTypes.SLONG: return int.MaxValue;
                case InputDataTypes.ULONG: return uint.MaxValue;
                case InputDataTypes.FLOAT: return FloatWholeRange;
                default: throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }
        }

        /// <summary>
        /// Factor by which the quantization step is widened beyond the exact range: the raw range
        /// of every type is used in full, so the factor is 1.
        /// </summary>
        public static double GetSafetyFactor(InputDataTypes dataType)
        {
            return 1.0;
        }
    }
}

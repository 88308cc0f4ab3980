namespace RaceCon.FileWriter
{
    internal sealed partial class DcpFileWriterV3
    {
        internal static class DcpHelper
        {
            /// <summary>
            /// The data type code of a channel's raw value as the logger reads it.
            /// </summary>
            internal enum DarabDataType : byte
            {
                UInt8 = 0,
                UInt16 = 1,
                UInt32 = 2,
                UInt64 = 3,
                SInt8 = 4,
                SInt16 = 5,
                SInt32 = 6,
                SInt64 = 7,
                Float32 = 8,
                Float64 = 9
            }
        }
    }
}

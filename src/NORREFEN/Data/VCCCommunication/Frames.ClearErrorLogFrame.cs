/*
 * A one-byte frame holding a success flag for clearing the error log. GetData writes 1 or 0, and
 * Deserialize reads the byte back, taking only the value 1 as success.
 */
using System;
namespace NORREFEN.Data.VCCCommunication
{
    public class ClearErrorLogFrame : Frame
    {
        public const int Length = 1;
        public Boolean Success { get; set; }
        internal override Byte[] GetData(Byte protocolVersion) { return new Byte[] { (Byte) (Success ? 1 : 0) }; }
        internal static ClearErrorLogFrame Deserialize(Byte[] data, Byte Version) { return ClearErrorLogFrame.Deserialize(data, 0, Version); }
        internal static ClearErrorLogFrame Deserialize(Byte[] data, Int32 offset, Byte Version)
        {
            if (data == null) return null;
            // Returns null rather than throwing when no byte remains at offset.
            if (data.Length - offset < Length) return null;
            ClearErrorLogFrame returnValue = new ClearErrorLogFrame();
            returnValue.Success = data[offset] == 1;
            return returnValue;
        }
    }
}

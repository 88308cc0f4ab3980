/*
 * Converts a MILStates value to and from a one-byte reply frame, reading it from a byte array at
 * an optional offset.
 */
namespace NORREFEN.Data.VCCCommunication
{
  public class MILStateReplyFrame : Frame
  {
    public const int Length = 1;
    
    public MILStates MILState { get; set; }
    
    internal override byte[] GetData(byte protocolVersion)
    {
      // The cast keeps only the enum's low byte, so the output always matches Length.
      return new byte[] { (byte)this.MILState };
    }
    
    internal static MILStateReplyFrame Parse(byte[] data, byte protocolVersion)
    {
      return Parse(data, 0, protocolVersion);
    }
    
    internal static MILStateReplyFrame Parse(byte[] data, int offset, byte protocolVersion)
    {
      if (data == null)
      {
        return null;
      }
      
      // Returns null instead of throwing when no byte remains at offset, e.g. a 3-byte array with
      // offset 3.
      if (data.Length - offset < Length)
      {
        return null;
      }
      
      var result = new MILStateReplyFrame();
      result.MILState = (MILStates)data[offset];
      
      return result;
    }
  }
}

using System;
using System.Text;

namespace NORREFEN.Data.VCCCommunication
{
  /// <summary>
  /// Packet representing the data after the identify Header.
  /// </summary>
  public class IdentifyReplyFrame : SetEngineStateFrame, IDeviceIdentification, IEngineState
  {
    #region Constants

    /// <summary>
    /// 32 bytes of device type plus 64 bytes of operating system leave 69 bytes for the
    /// engine-state part written by the base class. If that part is longer, the final BlockCopy
    /// throws.
    /// </summary>
    private const int FrameLength = 165;
    private const int DeviceTypeLength = 32;
    private const int OperatingSystemLength = 64;
    private const int ConfigurationNameLength = 64;

    #endregion Constants

    #region Constructors

    public IdentifyReplyFrame()
      : base()
    {
    }

    #endregion Constructors

    #region Properties
    /// <summary>
    /// Gets or sets the type of the connected device.
    /// </summary>
    /// <value>
    /// The type of the connected device.
    /// </value>
    public string DeviceType { get; set; }

    /// <summary>
    /// Gets or sets the Windows OS installed on the test device.
    /// </summary>
    /// <value>
    /// The Windows OS installed on the test device.
    /// </value>
    public string OperatingSystem {get;set;}

    #endregion Properties

    #region Methods

    /// <summary>
    /// Convert object to byte array.
    /// </summary>
    /// <returns>Byte Array</returns>
    internal override byte[] GetData(byte protocolVersion)
    {
      if (protocolVersion == 0)
        throw new NotImplementedException("Encoding of Protocol Version 0 is not implemented.");

      var baseArray = base.GetData(protocolVersion);

      // The new array is zero-filled, so text shorter than its slot is padded with NUL bytes,
      // which parsing trims off again.
      byte[] result = new byte[FrameLength];

      int index = 0;

      byte[] deviceType = Encoding.UTF8.GetBytes(DeviceType);
      // At most 31 bytes are copied, so the 32-byte slot always keeps a trailing NUL. DeviceType
      // must not be null, because Encoding.GetBytes throws on null.
      Buffer.BlockCopy(deviceType, 0, result, index, Math.Min(deviceType.Length, (DeviceTypeLength - 1)));
      index += DeviceTypeLength;

      byte[] operatingSystem = Encoding.UTF8.GetBytes(OperatingSystem);
      // The 64-byte slot follows the same rule: at most 63 bytes are copied, and OperatingSystem
      // must not be null.
      Buffer.BlockCopy(operatingSystem, 0, result, index, Math.Min(operatingSystem.Length, (OperatingSystemLength - 1)));
      index += OperatingSystemLength;

      Buffer.BlockCopy(baseArray, 0, result, index, baseArray.Length);

      return result;
    }

    #endregion Methods

    #region Static Methods

    /// <summary>
    /// Constructs an IdentifyReply frame from a byte array data.
    /// If data length is wrong null is returned.
    /// </summary>
    /// <param name="data">Byte array</param>
    /// <returns>IdentifyReply object</returns>
    internal static IdentifyReplyFrame ParseFrame(byte[] data, byte protocolVersion)
    {
      return ParseFrame(data, 0, protocolVersion);
    }

    /// <summary>
    /// Constructs an IdentifyReply frame from a byte array data.
    /// If data length is wrong null is returned.
    /// </summary>
    /// <param name="data">byte array</param>
    /// <param name="offset">Start offset of byte array</param>
    /// <returns>IdentifyReply object or null</returns>
    internal static IdentifyReplyFrame ParseFrame(byte[] data, int offset, byte protocolVersion)
    {
      IdentifyReplyFrame frame = null;

      // Longer input is accepted here, since the exact-length rule is enforced in
      // Frame.ParseFrame. Null or short input returns null before the version check, so it never
      // throws.
      if (data != null && data.Length - offset >= FrameLength)
      {
        if (protocolVersion == 0)
          throw new NotImplementedException("Decoding of Protocol Version 0 is not implemented.");

        IdentifyReplyFrame identifyFrame = new IdentifyReplyFrame();
        identifyFrame.DeviceType = Encoding.UTF8.GetString(data, offset, DeviceTypeLength).TrimEnd('\0');
        offset += DeviceTypeLength;
        identifyFrame.OperatingSystem = Encoding.UTF8.GetString(data, offset, OperatingSystemLength).TrimEnd('\0');
        offset += OperatingSystemLength;

        // If the engine-state part parses to null, the whole result is null. Otherwise its fields
        // are copied onto the identify frame.
        SetEngineStateFrame baseFrame = SetEngineStateFrame.FromBytes(data, offset, protocolVersion);
        if (baseFrame != null)
        {
          identifyFrame.ConfigurationName = baseFrame.ConfigurationName;
          identifyFrame.EngineState = baseFrame.EngineState;
          identifyFrame.StartTime = baseFrame.StartTime;
          frame = identifyFrame;
        }
      }

      return frame;
    }

    #endregion Static Methods
  }
}

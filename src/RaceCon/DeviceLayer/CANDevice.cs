/*
 * Provides the CAN hardware layer: a result struct for transfers and an abstract CANDevice base
 * with one static instance per hardware type. Static members read the stored CAN settings and pick
 * the active interface. They open or close it on configuration changes, power suspend and resume,
 * and USB attach or removal events reported by WMI watchers. Frames reach registered callbacks
 * through RaiseCANEvent, filtered by identifier. CANFrame carries one frame, with helpers for DLC
 * conversion and text display.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Forms;

namespace RaceCon.DeviceLayer
{
  /// <summary>
  /// Generic flash status info.
  /// </summary>
  public struct TransferResult
  {
    /// <summary>
    /// Get a SUCCESS.
    /// </summary>
    public static TransferResult Success()
    {
      // Returns the same cached value every time, with error code 0 and an empty message.
      return mSuccessInstance;
    }

    /// <summary>
    /// Get an ERROR.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    /// <param name="errorMessage">A detailed description.</param>
    public static TransferResult Error(uint errorCode, string errorMessage)
    {
      return new TransferResult(false, errorCode, errorMessage);
    }

    /// <summary>
    /// A success or failure.
    /// </summary>
    public bool IsSuccess { get; private set; }

    /// <summary>
    /// Error code.
    /// </summary>
    public uint ErrorCode { get; private set; }

    /// <summary>
    /// A detailed description.
    /// </summary>
    public string ErrorMessage { get; private set; }

    // -------------------------------------------------------

    private static readonly TransferResult mSuccessInstance = new TransferResult(true);
    /// <summary>
    /// Chaining to this() assigns every field first, so the auto-properties can be set inside the
    /// struct constructor.
    /// </summary>
    private TransferResult(bool isSuccess, uint errorCode = 0, string errorMessage = "") : this()
    {
      this.IsSuccess = isSuccess;
      this.ErrorCode = errorCode;
      this.ErrorMessage = errorMessage;
    }
  }

  public abstract class CANDevice : IDisposable
  {
    //============= Public contracts =============
    public abstract CANConfiguration.HWType Type { get; }

    public int PortCount
    {
      // ELRONEX_Box has one port; every other type is reported with 8.
      get { return Type == CANConfiguration.HWType.ELRONEXBox ? 1 : 8; }
    }

    public bool CanUseFD
    {
      // Relies on enum order: every type declared after ELRONEX_Box counts as FD-capable.
      get { return Type > CANConfiguration.HWType.ELRONEXBox; }
    }

    public bool HasClients
    {
      // Reads the callback table under the same lock that registration and dispatch use.
      get { lock (CallbackSync) return mListenTo.Count > 0; }
    }

    public string Description
    {
      get
      {
        // Returns an empty string for any state below Opened.
        if (DeviceState < DeviceState.Opened) return string.Empty;
        var cfg = GetCfg();
        // A data rate of 0 means classic CAN; any other value marks CAN FD and adds the data rate
        // line. The port is shown 1-based, so stored port 0 prints "Port: 1".
        var str = new StringBuilder($"{this} ({(cfg.DataRate == 0 ? "CAN" : "CAN FD")})").AppendLine();
        str.AppendLine($"Port: {cfg.Port + 1}");
        str.AppendLine($"Nominal rate: {EnumDesc.GetDescription((Baudrate)cfg.NomRate)}");
        if (cfg.DataRate > 0)
          str.AppendLine($"Data rate {EnumDesc.GetDescription((BaudrateData)cfg.DataRate)}");
        return str.ToString();
      }
    }

    public static CANConfiguration[] GetSettings()
    {
      var cfg = RcSettings.Default.CANCfg;
      // When no settings are stored, two defaults are created and written back to the settings, so
      // later calls return that same array.
      if (cfg == null)
      {
        cfg = new[] {
          new CANConfiguration { Type = CANConfiguration.HWType.ELRONEXBox, DataRate = 1000000 },
          new CANConfiguration { Type = CANConfiguration.HWType.Peak, DataRate = 1000000 }
        };
        RcSettings.Default.CANCfg = cfg;
      }
      return cfg;
    }

    /// <summary>
    /// Gets the active CAN interface.
    /// </summary>
    public static CANDevice GetActive()
    {
      // Takes the first configuration marked active, or returns null when none is active.
      var cfg = GetSettings().FirstOrDefault(x => x.IsActive);
      return cfg != null ? Get(cfg.Type) : null;
    }

    /// <summary>The active CAN interface, as the CAN sheets name it.</summary>
    public static CANDevice Instance => GetActive();

    /// <summary>
    /// Gets a HW interface by type.
    /// </summary>
    public static CANDevice Get(CANConfiguration.HWType type)
    {
      if (type == CANConfiguration.HWType.None) throw new ArgumentException();
      // Devices is indexed by the numeric value of the type, so its order must match the enum;
      // None is rejected before the lookup.
      return Devices[(int)type];
    }

    public static void PowerModeChanged(bool suspend)
    {
      // A repeated notification with the same value is ignored.
      if (suspend == IsSuspended) return;
      var hw = GetActive();
      if (hw == null || hw.DeviceState < DeviceState.Registered) return;
      // On suspend, an interface above Opened is closed and set back to Opened as a marker. On
      // resume only that Opened state is reopened, starting from Registered. The resume time is
      // recorded so that USB events during the next 5000 ms are ignored.
      if (suspend && hw.DeviceState > DeviceState.Opened)
      {
        hw.close();
        hw.DeviceState = DeviceState.Opened;
      }
      if (!suspend && hw.DeviceState == DeviceState.Opened)
      {
        hw.DeviceState = DeviceState.Registered;
        hw.open();
        LastResume = Kernel32Imports.GetTickCount64();
      }
      IsSuspended = suspend;
    }

    private static readonly object HwLock = new object();

    private static void watcher_EventChanged(object sender, EventArrivedEventArgs e)
    {
      lock (HwLock)
      {
        CANDevice hw;
        // Events are dropped while suspended, when no interface is active, or within 5000 ms after
        // a resume, since the tick count is in milliseconds.
        if (IsSuspended || (hw = GetActive()) == null || Kernel32Imports.GetTickCount64() - LastResume < 5000)
          return;

        // Clearing LastResume means later events are not held back by the resume window.
        LastResume = 0; // unblock for connection check
        // An interface counts as present when any USB controller device path contains its USB ID,
        // unless reopening is blocked. A present Registered interface is opened; a missing one at
        // Opened or above is closed.
        var isInstalled = !IsReOpenBlocked && GetDevicePaths().Any(x => x.Contains(hw.USBDeviceID));

        if (isInstalled && hw.DeviceState == DeviceState.Registered)
          hw.open();
        else if (!isInstalled && hw.DeviceState >= DeviceState.Opened)
          hw.close();
      }
    }

    public static void ChangeConfig()
    {
      CANDevice active = null;
      // Every configured interface is closed first, then only the active one is opened. If several
      // are marked active, the last one wins.
      foreach (var cfg in GetSettings())
      {
        var hw = Devices[(int)cfg.Type];
        hw.close();
        if (cfg.IsActive)
          active = hw;
      }
      active?.open();
    }

    /// <summary>
    /// Settings are indexed by the type's numeric value, the same way as the Devices array.
    /// </summary>
    internal CANConfiguration GetCfg() => GetSettings()[(int)Type];

    //============ Internal contracts ============
    public DeviceState DeviceState { get; private protected set; }

    public virtual void Dispose()
    {
    }

    /// <summary>
    /// The EventType filter is filled with a UsbState value: Attached gives 2 and Removed gives 3.
    /// </summary>
    private const string WmiEventFmt = "SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = {0}";
    private const string WmiDevPathQuery = "Select * From Win32_USBControllerDevice";

    private static readonly object CallbackSync = new object();
    /// <summary>
    /// Maps each callback to the frame Id it wants, or to uint.MaxValue for all frames. Registering
    /// the same callback again replaces its Id.
    /// </summary>
    private static readonly Dictionary<EventHandler<CANEventArgs>, uint> mListenTo = new Dictionary<EventHandler<CANEventArgs>, uint>();

    private protected readonly object Sync = new object();

    private static readonly CANDevice[] Devices;
    private protected static long txTick;

    private static bool IsSuspended;
    private static ulong LastResume;
    internal static bool IsReOpenBlocked;
    private static readonly ManagementEventWatcher AttachWatcher, RemoveWatcher;
    private protected abstract string USBDeviceID { get; }
    static CANDevice()
    {
      try
      {
        // The array order must follow the HWType numbering that Get and GetCfg use as an index.
        Devices = new CANDevice[] { new ELRONEXBox(), new Peak() };
        // Each watcher is made with its query, so a query that cannot be made (no WMI, as under
        // Mono) leaves no half-made watcher to be finalized at exit.
        AttachWatcher = new ManagementEventWatcher(new WqlEventQuery(string.Format(WmiEventFmt, (int)UsbState.Attached)));
        AttachWatcher.EventArrived += new EventArrivedEventHandler(watcher_EventChanged);
        AttachWatcher.Start();

        RemoveWatcher = new ManagementEventWatcher(new WqlEventQuery(string.Format(WmiEventFmt, (int)UsbState.Removed)));
        RemoveWatcher.EventArrived += new EventArrivedEventHandler(watcher_EventChanged);
        RemoveWatcher.Start();
      }
      catch (Exception ex)
      {
        // Any failure while creating devices or starting watchers is logged and shown as a
        // warning, instead of failing the type initializer.
        var msg = App.Properties.Resources.strErrUSBCAN;
        RcLogger.Fatal(typeof(CANDevice), msg, ex);
        MessageModel.AddLogMessage(LogLevel.Warning, msg);
      }
    }

    private static IEnumerable<string> GetDevicePaths()
    {
      // A WMI error leaves the list empty or partial, so the watcher then treats the interface as
      // not installed.
      var hwIds = new List<string>();
      try
      {
        using (var searcher = new ManagementObjectSearcher(WmiDevPathQuery))
        using (var devices = searcher.Get())
          foreach (var obj in devices)
            hwIds.Add(obj.ToString());
      }
      catch { }

      return hwIds;
    }

    public abstract bool open();
    public abstract bool close();

    //-------------------------

    private protected static void RaiseStatusChanged(object sender)
    {
      // Passes EventArgs.Empty, with the device that changed as sender.
      StatusChanged?.Invoke(sender, EventArgs.Empty);
    }

    public static event EventHandler StatusChanged;

    //-------------------------
    public abstract bool writeMessage(CANFrame frame);
    public sealed class CANEventArgs : EventArgs
    {
      public readonly CANFrame Frame;

      internal CANEventArgs(CANFrame frame)
      {
        Frame = frame;
      }
    }

    private protected static void RaiseCANEvent(object sender, CANFrame frame)
    {
      lock (CallbackSync)
      {
        var evt = new CANEventArgs(frame);
        // Dispatch runs over a copy of the table. Because the lock is reentrant, a callback may
        // add or remove callbacks on the same thread without breaking the loop. The Id test
        // compares the full Id, including the extended bit.
        foreach (var entry in mListenTo.ToList())
          if (entry.Value == uint.MaxValue || frame.Id == entry.Value)
            entry.Key(sender, evt);
      }
    }

    public static void addCallback(EventHandler<CANEventArgs> callback, uint id = uint.MaxValue)
    {
      // The indexer overwrites an existing entry instead of throwing on a duplicate callback.
      lock (CallbackSync)
        mListenTo[callback] = id;
    }

    public static void removeCallback(EventHandler<CANEventArgs> callback)
    {
      lock (CallbackSync)
        mListenTo.Remove(callback);
    }
    //-------------------------

    internal static byte lengthToDLC(int length)
    {
      // Lengths up to 8 map to themselves, and larger lengths round up to the next CAN FD size.
      // For example, 13 to 16 bytes give DLC 10 and 49 to 64 give DLC 15; anything above 64
      // throws.
      var dlc = (byte)length;
      if (dlc > 8)
      {
        if (length <= 12) dlc = 9;
        else if (length <= 16) dlc = 10;
        else if (length <= 20) dlc = 11;
        else if (length <= 24) dlc = 12;
        else if (length <= 32) dlc = 13;
        else if (length <= 48) dlc = 14;
        else if (length <= 64) dlc = 15;
        else throw new NotSupportedException($"Length {length} is not allowed in a CAN frame.");
      }

      return dlc;
    }

    internal static byte dlcToLength(byte dlc)
    {
      // Reverses the coding of lengthToDLC, e.g. DLC 10 gives 16 bytes. Codes above 15 throw.
      if (dlc <= 8) return dlc;

      byte length;
      switch (dlc)
      {
        case 15:
          length = 64; break;
        case 14:
          length = 48; break;
        case 13:
          length = 32; break;
        case 12:
          length = 24; break;
        case 11:
          length = 20; break;
        case 10:
          length = 16; break;
        case 9:
          length = 12; break;
        default: throw new NotSupportedException($"Invalid DLC {dlc} for a CAN Frame");
      }

      return length;
    }

    public sealed override string ToString()
    {
      return EnumDesc.GetDescription(Type);
    }

    public static string ToBaudrateStr(uint nomRate, uint dataRate = 0)
    {
      var str = new StringBuilder();
      // Rates are shown by their enum descriptions, e.g. nomRate 500000 with dataRate 2000000
      // gives "500 kBit/s/2 MBit/s". The data part is added only when dataRate is above 0.
      if (Enum.TryParse(nomRate.ToString(), out Baudrate nominal))
        str.Append(EnumDesc.GetDescription(nominal) ?? string.Empty);
      else
        str.Append($"{nomRate} bit/s");

      if (dataRate > 0)
      {
        if (Enum.TryParse(dataRate.ToString(), out BaudrateData data))
          str.Append("/" + EnumDesc.GetDescription(data));
        else
          str.Append($"/{dataRate} bit/s");
      }
      return str.ToString();
    }

    public abstract bool IsInstalled();

    public enum Baudrate
    {
      [System.ComponentModel.Description("10 kBit/s")] _10 = 10000,
      [System.ComponentModel.Description("20 kBit/s")] _20 = 20000,
      [System.ComponentModel.Description("50 kBit/s")] _50 = 50000,
      [System.ComponentModel.Description("100 kBit/s")] _100 = 100000,
      [System.ComponentModel.Description("125 kBit/s")] _125 = 125000,
      [System.ComponentModel.Description("250 kBit/s")] _250 = 250000,
      [System.ComponentModel.Description("500 kBit/s")] _500 = 500000,
      [System.ComponentModel.Description("800 kBit/s")] _800 = 800000,
      [System.ComponentModel.Description("1 MBit/s")] _1M = 1000000
    }
    public enum BaudrateData
    {
      NotUsed = 0,
      [System.ComponentModel.Description("125 kBit/s")] _125 = 125000,
      [System.ComponentModel.Description("250 kBit/s")] _250 = 250000,
      [System.ComponentModel.Description("500 kBit/s")] _500 = 500000,
      [System.ComponentModel.Description("1 MBit/s")] _1M = 1000000,
      [System.ComponentModel.Description("2 MBit/s")] _2M = 2000000,
      [System.ComponentModel.Description("4 MBit/s")] _4M = 4000000,
      [System.ComponentModel.Description("5 MBit/s")] _5M = 5000000,
      [System.ComponentModel.Description("8 MBit/s")] _8M = 8000000
    }
    public enum Direction { RX, TX }
    /// <summary>
    /// Removed takes the value 3, following Attached.
    /// </summary>
    public enum UsbState { Attached = 2, Removed }

    // CAN-fd frame transfer
    //  https://de.mathworks.com/help/vdiag/ug/can-xl-pdu-format.html?lang=en
    public record CANFrame
    {
      /// <summary>Bit of Id that marks an extended (29-bit) identifier.</summary>
      public const uint extendedId = 0x80000000u;
      public readonly CANDevice Source;
      public readonly uint Id;
      public readonly FrameType Type;
      public readonly Direction Dir;
      public readonly byte DLC;
      public readonly byte[] Data;
      private long mTimestamp;
      public long Timestamp
      {
        get => mTimestamp;
        internal set => mTimestamp = value;
      }
      public CANFrame(CANDevice source, uint id, Direction dir, byte[] data, FrameType type = FrameType.CAN20)
      {
        Source = source;
        Id = id; Dir = dir; Data = data; Type = type;
        // DLC here holds the byte count, not the coded DLC. A CAN20 frame with more than 8 bytes
        // throws.
        DLC = (byte)Data.Length;
        if (DLC > 8 && type == FrameType.CAN20)
          throw new ArgumentException($"too many bytes {DLC} to send on {type}");
      }
      internal CANFrame(CANDevice source, uint id, Direction dir, ulong data, byte len)
      {
        Source = source;
        Id = id; Dir = dir;
        DLC = len;
        Data = new byte[len];
        // Fills bytes from the lowest byte of data upward, e.g. data 0x0201 with len 2 gives bytes
        // 01 02.
        for (int i = 0; i < len; i++)
        {
          Data[i] = (byte)(data & 0xFF); // strip the byte
          data >>= 8; // shift to the next byte
        }
      }
      internal CANFrame(CANDevice source, ref ELRONEXBox.T_CAN_DATA data, long timestamp)
      {
        Source = source;
        Id = data.Id;
        Type = FrameType.CAN20;
        // Frames from the box are always classic CAN. They are TX when the box marks them TX, and
        // RX otherwise.
        Dir = data.Kind == ELRONEXBox.T_CANKIND.TX ? Direction.TX : Direction.RX;
        Data = data.getBytes();
        DLC = (byte)Data.Length;
        Timestamp = timestamp;
      }

      public bool IsExtendedId => (Id & extendedId) != 0;
      /// <summary>
      /// Clears bit 31, e.g. Id 0x80000123 gives RawId 0x123 and StrId "123".
      /// </summary>
      public uint RawId => Id & 0x7FFFFFFFu;
      public string StrId => RawId.ToString("X");
      public string StrData => BitConverter.ToString(Data);
      /// <summary>
      /// Treats Timestamp as Stopwatch ticks and shows it as hours, minutes, seconds and
      /// milliseconds.
      /// </summary>
      public string StrTimestamp => TimeSpan.FromSeconds((double)Timestamp / Stopwatch.Frequency).ToString(@"hh\:mm\:ss\,fff");
      public string StrAscii => Conversion.BuildAscii(Data);

      public string toString(string delimiter)
      {
        var isTx = Dir == CANDevice.Direction.TX;
        var sb = new StringBuilder();
        // Writes eight quoted fields joined by the delimiter. They are direction, then date and
        // time from Timestamp read as a file time, then the Id in hex and X for an extended Id.
        // Last come the data bytes, the ASCII text, and the product name for TX frames or a space
        // for RX.
        sb.AppendFormat(@"""{1}""{0}""{2}""{0}""{3}""{0}""{4}""{0}""{5}""{0}""{6}""{0}""{7}""{0}""{8}""", 
          delimiter, Dir, DateTime.FromFileTime(Timestamp).ToString("MM/dd/yy"),
          DateTime.FromFileTime(Timestamp).ToString("HH:mm:ss.fff"), StrId, IsExtendedId ? "X" : string.Empty, StrData, StrAscii, isTx ? Application.ProductName : " ");
        return sb.ToString();
      }

      public override string ToString()
      {
        var sb = new StringBuilder();
        sb.Append("CANFrame");
        sb.Append(" { ");
        // Uses the record's generated PrintMembers, so the output follows the default record
        // layout with the type name fixed as CANFrame.
        if (PrintMembers(sb))
        {
          sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
      }
    }
  }
}

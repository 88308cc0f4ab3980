using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// Driver information as CpalApi_GetDrvFirmwareInfo fills it in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct tGlbDeviceInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;
        public uint FirmwareVersion;
        public uint DriverVersion;

        public override string ToString() => $"Driver {Name} firmware {FirmwareVersion:X} driver {DriverVersion:X}";
    }

    /// <summary>
    /// Interface board information as CpalApi_GetIfBoardInfo fills it in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct tIfBoardInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;
        public uint SerialNumber;
        public uint HardwareVersion;

        public override string ToString() => $"Board {Name} serial {SerialNumber} hardware {HardwareVersion:X}";
    }

    /// <summary>
    /// P/Invoke declarations of the Cpal driver's client and driver calls, shared by the CCP, KWP
    /// and native CAN clients; a client is registered first and its handle passed to every call.
    /// </summary>
    internal static class Wrapper
    {
        private const string mCpalDLL = "Cpal.dll";

        /// <summary>Returns the protocol instance handle, IntPtr.Zero when no client could be registered.</summary>
        [DllImport(mCpalDLL)]
        internal static extern IntPtr CpalApi_RegisterClient(ref tPcalClient client);

        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_DeregisterClient(ref tPcalClient client, IntPtr pProtInst);

        /// <summary>On failure the driver writes its error text into errorText.</summary>
        [DllImport(mCpalDLL, CharSet = CharSet.Ansi)]
        internal static extern bool CpalApi_OpenDriver(IntPtr pProtInst, StringBuilder errorText);

        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_CloseDriver(IntPtr pProtInst);

        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_SetTransferSpeed(IntPtr pProtInst, uint baudRate);

        [DllImport(mCpalDLL)]
        internal static extern uint CpalApi_GetTransferSpeed(IntPtr pProtInst);

        /// <summary>K-line fast initialisation (wake-up pattern) of the KWP client's line.</summary>
        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_KlineFastInit(IntPtr pProtInst);

        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_GetDrvFirmwareInfo(IntPtr pProtInst, ref tGlbDeviceInfo info);

        [DllImport(mCpalDLL)]
        internal static extern bool CpalApi_GetIfBoardInfo(IntPtr pProtInst, ref tIfBoardInfo info);

        [DllImport(mCpalDLL)]
        internal static extern int CpalApi_GetDriverStatus(IntPtr pProtInst);

        [DllImport(mCpalDLL, CharSet = CharSet.Ansi)]
        private static extern void CpalApi_GetLastErrorText(StringBuilder text, int size);

        /// <summary>The driver's text for its last error, empty when it reports none.</summary>
        internal static string GetLastErrorText()
        {
            var text = new StringBuilder(256);
            CpalApi_GetLastErrorText(text, text.Capacity);
            return text.ToString();
        }
    }
}

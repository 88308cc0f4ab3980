/*
 * Wraps Win32 SetupAPI and User32 calls to check whether devices of a given class are present and
 * to subscribe a window to device arrival and removal messages. The presence checks build a device
 * information list, walk it by index comparing class GUIDs, log the outcome and free the list.
 * Notification works in three steps: registerDeviceNotification ties a window handle to a device
 * interface class, the window's message handler passes each message's lParam to
 * isRegisteredDeviceEvent to filter for that class, and unregisterDeviceNotification releases the
 * returned handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Common.Logging;

namespace RaceCon.DeviceLayer
{
    public static class DeviceIOWrapper
    {
        private const string mUser32DLL = "User32.dll";
        private const string mSetupAPIDLL = "Setupapi.dll";

        //Export DLL Functions
        [DllImport(mSetupAPIDLL, SetLastError = true)]
        static extern IntPtr SetupDiGetClassDevs(ref Guid guid, string enumerator, IntPtr hWnd, int flags);
        [DllImport(mUser32DLL)]
        static extern IntPtr RegisterDeviceNotification(IntPtr handle, ref DEVICEINTERFACE devInterface, DEVICE_NOTIFY flags);
        [DllImport(mUser32DLL)]
        static extern bool UnregisterDeviceNotification(IntPtr handle);
        [DllImport(mSetupAPIDLL)]
        static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int meberIndex, SP_DEVINFO_DATA devInfo);
        [DllImport(mSetupAPIDLL)]
        static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        #region Structures and Constants

        /// <summary>
        /// Flag values for SetupDiGetClassDevs that are combined with bitwise OR.
        /// </summary>
        [Flags]
        enum DIGCF
        {
            Default = 0x00000001,  // only valid with DIGCF_DEVICEINTERFACE
            Present = 0x00000002,
            AllClasses = 0x00000004,
            Profile = 0x00000008,
            DeviceInterface = 0x00000010
        }

        //Enums
        enum DEVICE_NOTIFY : int
        {
            WINDOW_HANDLE = 0,
            SERVICE_STATUS_HANDLE = 1,
        }
        // see http://msdn.microsoft.com/en-us/library/windows/desktop/aa363432%28v=vs.85%29.aspx
        public enum DBT : int
        {
            DevNodesChanged = 7,                 //WM_DEVICECHANGE wParam:
            DeviceArrival = 0x8000,             // system detected a new device
            DeviceQueryRemove = 0x8001,        // wants to remove, may fail
            DeviceQueryRemoveFailed = 0x8002, // removal aborted
            DeviceQueryRemovePending = 0x8003,  // about to remove, still avail.
            DeviceRemoveComplete = 0x8004,    // device is gone
            DeviceTypeSpecific = 0x8005,      // type specific event
            DeviceCustomEvent = 0x8006        // User-defined event
        }

        internal enum DEVICETYPE : int
        {
            OEM = 0x00000000,       // OEM-defined device type.
            VOLUME = 0x00000002,
            PORT = 0x00000003,      //Port device (serial or parallel).
            DEVICEINTERFACE = 0x00000005,        // device interface class. need also SetupDiRegisterDeviceInfo
            HANDLE = 0x00000006         // File system handle.
        }

        //Structs
        [StructLayout(LayoutKind.Sequential, Pack = 1)]   // C structure layout in memory 
        sealed class SP_DEVINFO_DATA
        {
            /// <summary>
            /// This field must hold the structure's marshaled size before each enumeration call, or
            /// SetupAPI rejects the buffer.
            /// </summary>
            internal int cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
            internal readonly Guid classGuid = Guid.Empty;
            internal int devInst;
            internal IntPtr reserved;
        }
        
        /// <summary>
        /// Managed mirror of the device interface broadcast structure. The same layout serves as
        /// the filter passed to registration and as the view of an incoming message. dbcc_size is
        /// set to the full marshaled size, which includes the fixed 256-character name buffer.
        /// </summary>
        struct DEVICEINTERFACE
        {
            readonly uint dbcc_size;
            internal readonly DEVICETYPE dbcc_devicetype;
            readonly uint dbcc_reserved;
            internal readonly Guid dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            readonly string dbcc_name;

            internal DEVICEINTERFACE(DEVICETYPE devType, Guid classGUID)
            {
                dbcc_size = (uint)Marshal.SizeOf(typeof(DEVICEINTERFACE));
                dbcc_devicetype = devType;
                dbcc_classguid = classGUID;
                dbcc_reserved = 0;
                dbcc_name = string.Empty;
            }

            internal DEVICEINTERFACE(int nameSize)
            {
                dbcc_size = (uint)Marshal.SizeOf(typeof(DEVICEINTERFACE));
                dbcc_devicetype = DEVICETYPE.DEVICEINTERFACE;
                dbcc_classguid = Guid.Empty;
                dbcc_reserved = 0;
                dbcc_name = new String('\0', 256);
            }
        };

        /// <summary>
        /// Common header at the start of every device broadcast. Reading it first tells which
        /// larger structure actually lies behind lParam.
        /// </summary>
        struct DEV_BROADCAST_HDR
        {
            private readonly uint dbch_size;
            internal readonly DEVICETYPE dbch_devicetype;
            private readonly uint dbch_reserved;
        }

        #endregion

        #region Private Static Member Variables

        public static Guid mELRONEXBoxDeviceClassGuid = new Guid("a08920e2-0084-4691-ac32-0e99444dc477");

        private static readonly Guid mELRONEXBoxIfClassGuid = new Guid("F08FDAC8-7CEF-59E7-FF6D-C014D5310030");
        private static readonly Guid mELRONEXCardClassGuid = new Guid("903384CC-4919-4959-B8C8-02809CC66A1B");

        #endregion

        #region External Methods

        public static bool isELRONEXBoxConnected()
        {
            return isDeviceConnectedByClassGuid(mELRONEXBoxIfClassGuid);
        }

        public static bool isELRONEXCardConnected()
        {
            return isDeviceConnectedByClassGuid(mELRONEXCardClassGuid);
        }

        /// <summary>
        /// Returns the raw notification handle, or zero if registration failed. The caller keeps
        /// this handle and passes it to unregisterDeviceNotification when done; until then,
        /// matching events reach the window as device change messages.
        /// </summary>
        public static IntPtr registerDeviceNotification(IWin32Window window, Guid deviceClassGuid)
        {
            DEVICEINTERFACE lDevInterface = new DEVICEINTERFACE(DEVICETYPE.DEVICEINTERFACE, deviceClassGuid);
            IntPtr lDevNotification = RegisterDeviceNotification(window.Handle, ref lDevInterface, DEVICE_NOTIFY.WINDOW_HANDLE);
            
            return lDevNotification;
        }

        public static bool unregisterDeviceNotification(IntPtr handle)
        {
            // A zero handle means registration never succeeded, so there is nothing to release.
            if(handle == IntPtr.Zero) { return false; }
            return UnregisterDeviceNotification(handle);
        }

        public static bool isRegisteredDeviceEvent(IntPtr lParam, Guid deviceClassGuid)
        {
            if(lParam == IntPtr.Zero) { return false; }
            // Only the header is read first, because the full interface layout is valid only when
            // the header reports a device interface. For example, a volume broadcast with type 2
            // returns false before the larger read happens.
            DEV_BROADCAST_HDR lHdr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_HDR));
            if(lHdr.dbch_devicetype != DEVICETYPE.DEVICEINTERFACE) { return false; }
            DEVICEINTERFACE lDevIf = (DEVICEINTERFACE)Marshal.PtrToStructure(lParam, typeof(DEVICEINTERFACE));
            if(lDevIf.dbcc_classguid != deviceClassGuid) { return false; }
            return true;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns true once any entry in the list carries the requested class GUID. A zero list
        /// handle skips enumeration and returns false without logging.
        /// </summary>
        static private bool isDeviceConnectedByClassGuid(Guid guid)
        {
            IntPtr lDeviceInfoSet = IntPtr.Zero;
            try
            {
                bool lFound = false;
                // The flag value equals Present | AllClasses from DIGCF: only devices currently
                // attached, across all setup classes, so the loop below does the class filtering.
                lDeviceInfoSet = SetupDiGetClassDevs(ref guid, null, IntPtr.Zero, 0x00000002 | 0x00000004);
                if (lDeviceInfoSet != IntPtr.Zero)
                {
                    SP_DEVINFO_DATA lSDD = new SP_DEVINFO_DATA();
                    lSDD.cbSize = Marshal.SizeOf(lSDD);
                    int lIndex = 0;
                    // The post-increment requests index 0, 1, 2 and so on. The call returns false
                    // once the index passes the last entry, which ends the loop with lFound still
                    // false.
                    while (SetupDiEnumDeviceInfo(lDeviceInfoSet, lIndex++, lSDD))
                    {
                        if (guid != lSDD.classGuid) { continue; }
                        lFound = true;
                        break;
                    }
                    RcLogger.InfoFormat(typeof(DeviceIOWrapper), "Device {0} is {1}.", guid.ToString(), lFound ? "available" : "not available");
                }
                return lFound ;
            }
            finally
            {
                // The finally block frees the list on every path that obtained one, including when
                // logging throws.
                if (lDeviceInfoSet != IntPtr.Zero)
                {
                    if(!SetupDiDestroyDeviceInfoList(lDeviceInfoSet)) {
                        RcLogger.ErrorFormat(typeof(DeviceIOWrapper), "Failed to free device info list.");
                    }
                }
            }
        }

        #endregion
    }
}

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GardeVik.Win32.Constants;
using GardeVik.Win32.Structs;

namespace GardeVik.Win32.Constants
{
    /// <summary>
    /// The counters that GetGuiResources reads.
    /// </summary>
    public enum UIObject : uint
    {
        /// <summary>
        /// Passed to GetGuiResources as they are, so the values must not be renumbered; 3 is not
        /// used.
        /// </summary>
        GDIObjects = 0,
        USERObjects = 1,
        GDIObjectsPeak = 2,
        USERObjectsPeak = 4
    }
}

namespace GardeVik.Win32.Structs
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LUID
    {
        /// <summary>
        /// 8 bytes, low part first. The mode info below relies on this size to place sourceMode at
        /// offset 16.
        /// </summary>
        public uint LowPart;
        public int HighPart;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PointL
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayConfigRational
    {
        public uint Numerator;
        public uint Denominator;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayConfigPathSourceInfo
    {
        public LUID adapterId;
        public uint id;
        public uint modeInfoIdx;
        public uint statusFlags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayConfigPathTargetInfo
    {
        public LUID adapterId;
        public uint id;
        public uint modeInfoIdx;
        public uint outputTechnology;
        public uint rotation;
        public uint scaling;
        public DisplayConfigRational refreshRate;
        public uint scanLineOrdering;
        /// <summary>
        /// A bool is marshalled as a 4-byte Win32 BOOL by default, which keeps the fields after it
        /// in place.
        /// </summary>
        public bool targetAvailable;
        public uint statusFlags;
    }
}

namespace GardeVik.Win32
{
    /// <summary>
    /// Indexes for GetWindowLong and SetWindowLong.
    /// </summary>
    public enum WindowLongParams
    {
        GWL_WNDPROC = -4,
        GWL_HINSTANCE = -6,
        GWL_ID = -12,
        GWL_STYLE = -16,
        GWL_EXSTYLE = -20,
        GWL_USERDATA = -21
    }

    /// <summary>
    /// Calls into the Windows API. Off Windows (Mono) the libraries are missing: each call then
    /// takes a managed path where the controls allow one, and else does nothing.
    /// </summary>
    public static class Interop
    {
        public const int WM_SETREDRAW = 0x000B;
        public const int WM_VSCROLL = 0x0115;
        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;
        private const int USER_OBJECTS_LIMIT = 10000;

        /// <summary>
        /// Read once; every wrapper below branches on it. Under Mono on Unix the platform is not
        /// Win32NT.
        /// </summary>
        public static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        public enum ShowWindowEnums
        {
            Hide = 0,
            ShowNormal = 1,
            ShowMinimized = 2,
            ShowMaximized = 3,
            ShowNoActivate = 4,
            Show = 5,
            Minimize = 6,
            ShowMinNoActive = 7,
            ShowNA = 8,
            Restore = 9,
            ShowDefault = 10,
            ForceMinimize = 11
        }

        public enum ProcessDpiAwareness
        {
            PROCESS_DPI_UNAWARE = 0,
            PROCESS_SYSTEM_DPI_AWARE = 1,
            PROCESS_PER_MONITOR_DPI_AWARE = 2
        }

        public enum RasterOperationCode : uint
        {
            SRCCOPY = 0x00CC0020
        }

        [Flags]
        public enum QueryDisplayFlags : uint
        {
            AllPaths = 0x1,
            OnlyActivePaths = 0x2,
            DatabaseCurrent = 0x4
        }

        public enum DisplayConfigTopologyId : uint
        {
            Zero = 0,
            Internal = 0x1,
            Clone = 0x2,
            Extend = 0x4,
            External = 0x8
        }

        public enum DisplayConfigModeInfoType : uint
        {
            Zero = 0,
            Source = 1,
            Target = 2
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DisplayConfigPathInfo
        {
            public DisplayConfigPathSourceInfo sourceInfo;
            public DisplayConfigPathTargetInfo targetInfo;
            public uint flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DisplayConfigSourceMode
        {
            public uint width;
            public uint height;
            public uint pixelFormat;
            public PointL position;
        }

        /// <summary>
        /// The mode union: a source mode, or the target's video signal info (48 bytes).
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct DisplayConfigModeInfo
        {
            /// <summary>
            /// The native code reads the array with a stride of this struct's size. The 48-byte
            /// target member makes it 16 + 48 = 64 bytes, larger than the 20-byte source mode.
            /// </summary>
            [FieldOffset(0)] public DisplayConfigModeInfoType infoType;
            [FieldOffset(4)] public uint id;
            [FieldOffset(8)] public LUID adapterId;
            [FieldOffset(16)] public DisplayConfigSourceMode sourceMode;
            [FieldOffset(16)] private Target48 targetMode;

            [StructLayout(LayoutKind.Sequential, Size = 48)]
            private struct Target48 { }
        }

        #region user32

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageNative(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Off Windows, scrolling (WM_VSCROLL line up/down) and redraw switching (WM_SETREDRAW)
        /// are done on the managed control behind the handle.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
        {
            if (IsWindows)
                return SendMessageNative(hWnd, msg, (IntPtr)wParam, lParam);
            // Only windows of this process have a managed control; for any other handle nothing
            // happens and zero is returned.
            var control = Control.FromHandle(hWnd);
            if (control == null)
                return IntPtr.Zero;
            switch (msg)
            {
                case WM_VSCROLL:
                    // Only line up and line down move, by one row. Any other scroll code gives
                    // step 0 and leaves the position as it is.
                    int step = wParam == SB_LINEDOWN ? 1 : wParam == SB_LINEUP ? -1 : 0;
                    // Clamped to 0 through Count - 1, so scrolling past either end stays at that
                    // end.
                    if (control is ListBox listBox && listBox.Items.Count > 0)
                        listBox.TopIndex = Math.Max(0, Math.Min(listBox.Items.Count - 1, listBox.TopIndex + step));
                    else if (control is DataGridView grid && grid.Rows.Count > 0 && grid.FirstDisplayedScrollingRowIndex >= 0)
                        grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(grid.Rows.Count - 1, grid.FirstDisplayedScrollingRowIndex + step));
                    break;
                case WM_SETREDRAW:
                    // Redraw off suspends layout, and redraw on resumes it and repaints the
                    // children. ResumeLayout undoes one SuspendLayout, so off and on have to come
                    // in pairs.
                    if (wParam == 0)
                        control.SuspendLayout();
                    else
                    {
                        control.ResumeLayout();
                        control.Invalidate(true);
                    }
                    break;
            }
            // Off Windows the result is always zero.
            return IntPtr.Zero;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLongNative(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern IntPtr SetWindowLongNative(IntPtr hWnd, int nIndex, int dwNewLong);

        public static IntPtr GetWindowLong(IntPtr hWnd, WindowLongParams nIndex)
        {
            // Off Windows no window data is read or written, and zero is returned.
            return IsWindows ? GetWindowLongNative(hWnd, (int)nIndex) : IntPtr.Zero;
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, WindowLongParams nIndex, int dwNewLong)
        {
            return IsWindows ? SetWindowLongNative(hWnd, (int)nIndex, dwNewLong) : IntPtr.Zero;
        }

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindowNative(IntPtr hWnd, ShowWindowEnums flags);

        public static bool ShowWindow(IntPtr hWnd, ShowWindowEnums flags)
        {
            if (IsWindows)
                return ShowWindowNative(hWnd, flags);
            // Another process's window can't be reached off Windows; one of ours is.
            if (!(Control.FromHandle(hWnd) is Form form))
                return false;
            // Every flag other than the minimize and maximize ones sets the normal state; Visible
            // is never changed here.
            form.WindowState = flags == ShowWindowEnums.ShowMinimized || flags == ShowWindowEnums.Minimize ? FormWindowState.Minimized
                             : flags == ShowWindowEnums.ShowMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
            return true;
        }

        [DllImport("user32.dll", EntryPoint = "GetGuiResources")]
        private static extern uint GetGuiResourcesNative(IntPtr hProcess, uint uiFlags);

        /// <summary>
        /// Off Windows no GDI or USER objects are counted, so 0.
        /// </summary>
        public static uint GetGuiResources(IntPtr hProcess, uint uiFlags)
        {
            return IsWindows ? GetGuiResourcesNative(hProcess, uiFlags) : 0;
        }

        public static uint GetGuiResources(IntPtr hProcess, UIObject uiFlags)
        {
            return GetGuiResources(hProcess, (uint)uiFlags);
        }

        /// <summary>
        /// True when this process holds nearly as many USER objects as Windows allows it (10000).
        /// </summary>
        public static bool areUserObjectsExceeded()
        {
            var used = GetGuiResources(System.Diagnostics.Process.GetCurrentProcess().Handle, UIObject.USERObjects);
            // 10000 * 9 / 10 = 9000, so 9001 objects or more counts as exceeded. Off Windows the
            // count is 0, so this is always false there.
            return used > USER_OBJECTS_LIMIT * 9 / 10;
        }

        [DllImport("user32.dll", EntryPoint = "GetIconInfo")]
        private static extern bool GetIconInfoNative(IntPtr hIcon, out IconInfo pIconInfo);

        [DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
        private static extern IntPtr CreateIconIndirectNative(ref IconInfo icon);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool DestroyIconNative(IntPtr hIcon);

        /// <summary>
        /// Off Windows the icon handle itself is handed on as the colour bitmap, and
        /// CreateIconIndirect gives it back, so a cursor is still made from the same picture.
        /// </summary>
        public static bool GetIconInfo(IntPtr hIcon, out IconInfo pIconInfo)
        {
            if (IsWindows)
                return GetIconInfoNative(hIcon, out pIconInfo);
            pIconInfo = new IconInfo { fIcon = true, hbmColor = hIcon };
            // A zero handle reports failure, as the native call does.
            return hIcon != IntPtr.Zero;
        }

        public static IntPtr CreateIconIndirect(ref IconInfo icon)
        {
            // Gives back the handle that GetIconInfo put in hbmColor off Windows.
            return IsWindows ? CreateIconIndirectNative(ref icon) : icon.hbmColor;
        }

        public static bool DestroyIcon(IntPtr hIcon)
        {
            // Off Windows nothing is destroyed and false is returned; the same holds for
            // DeleteObject, DeleteDC and FreeLibrary below.
            return IsWindows && DestroyIconNative(hIcon);
        }

        #endregion

        #region gdi32

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObjectNative(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        private static extern IntPtr CreateCompatibleDCNative(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCNative(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObjectNative(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBltNative(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, RasterOperationCode dwRop);

        [DllImport("msimg32.dll", EntryPoint = "AlphaBlend")]
        private static extern bool AlphaBlendNative(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION ftn);

        public static bool DeleteObject(IntPtr hObject)
        {
            return IsWindows && DeleteObjectNative(hObject);
        }

        // Off Windows there are no GDI device contexts to copy between: the drawing calls do nothing.
        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            return IsWindows ? CreateCompatibleDCNative(hdc) : IntPtr.Zero;
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return IsWindows && DeleteDCNative(hdc);
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj)
        {
            return IsWindows ? SelectObjectNative(hdc, hgdiobj) : IntPtr.Zero;
        }

        public static bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, RasterOperationCode dwRop)
        {
            return IsWindows && BitBltNative(hdc, nXDest, nYDest, nWidth, nHeight, hdcSrc, nXSrc, nYSrc, dwRop);
        }

        public static bool AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION ftn)
        {
            return IsWindows && AlphaBlendNative(hdcDest, xDest, yDest, wDest, hDest, hdcSrc, xSrc, ySrc, wSrc, hSrc, ftn);
        }

        #endregion

        #region kernel32, shlwapi, shcore

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a zero handle came back.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibraryNative(string lpFileName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibraryNative(IntPtr hModule);

        /// <summary>
        /// Export names are ANSI, and GetProcAddress has no wide version.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddressNative(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddressOrdinal(IntPtr hModule, IntPtr ordinal);

        /// <summary>
        /// Loads a library; a failure gives IntPtr.Zero, never an exception. The Windows DLLs
        /// the program loads can't be loaded off Windows, so there it is always IntPtr.Zero.
        /// </summary>
        public static IntPtr SafeLoadLibrary(string path)
        {
            if (!IsWindows)
                return IntPtr.Zero;
            try
            {
                return LoadLibraryNative(path);
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        public static bool FreeLibrary(IntPtr hModule)
        {
            return IsWindows && FreeLibraryNative(hModule);
        }

        public static IntPtr GetProcAddress(IntPtr hModule, string procName)
        {
            return IsWindows ? GetProcAddressNative(hModule, procName) : IntPtr.Zero;
        }

        public static IntPtr GetProcAddress(IntPtr hModule, uint ordinal)
        {
            // The ordinal is passed in place of the name pointer, as the API takes it.
            return IsWindows ? GetProcAddressOrdinal(hModule, (IntPtr)ordinal) : IntPtr.Zero;
        }

        [DllImport("shlwapi.dll", EntryPoint = "StrCmpLogicalW", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalWNative(string psz1, string psz2);

        /// <summary>
        /// Compares as Explorer sorts names: digit runs by their number ("a2" before "a10"),
        /// the rest without regard to case.
        /// </summary>
        public static int StrCmpLogicalW(string psz1, string psz2)
        {
            if (IsWindows)
                return StrCmpLogicalWNative(psz1, psz2);
            if (psz1 == null || psz2 == null)
                return psz1 == null ? (psz2 == null ? 0 : -1) : 1;
            int i = 0, j = 0;
            while (i < psz1.Length && j < psz2.Length)
            {
                if (char.IsDigit(psz1[i]) && char.IsDigit(psz2[j]))
                {
                    int si = i, sj = j;
                    while (i < psz1.Length && char.IsDigit(psz1[i])) i++;
                    while (j < psz2.Length && char.IsDigit(psz2[j])) j++;
                    // Digit runs compare by value: leading zeros are dropped, and then the longer
                    // run is the larger. Example: "a2" < "a10", and "a007" equals "a7".
                    string a = psz1.Substring(si, i - si).TrimStart('0'), b = psz2.Substring(sj, j - sj).TrimStart('0');
                    if (a.Length != b.Length)
                        return a.Length < b.Length ? -1 : 1;
                    int c = string.CompareOrdinal(a, b);
                    if (c != 0)
                        return c < 0 ? -1 : 1;
                }
                else
                {
                    // Each character outside digit runs is compared on its own, by current culture
                    // ignoring case.
                    int c = string.Compare(psz1[i].ToString(), psz2[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (c != 0)
                        return c < 0 ? -1 : 1;
                    i++;
                    j++;
                }
            }
            // When one string runs out first, the one with more left is greater: "a1" < "a1b".
            return (psz1.Length - i).CompareTo(psz2.Length - j);
        }

        [DllImport("shcore.dll", EntryPoint = "SetProcessDpiAwareness")]
        private static extern int SetProcessDpiAwarenessNative(ProcessDpiAwareness value);

        public static int SetProcessDpiAwareness(ProcessDpiAwareness value)
        {
            // Off Windows zero is returned and the awareness is unchanged.
            return IsWindows ? SetProcessDpiAwarenessNative(value) : 0;
        }

        [DllImport("user32.dll", EntryPoint = "GetDisplayConfigBufferSizes")]
        private static extern int GetDisplayConfigBufferSizesNative(QueryDisplayFlags flags, out uint numPathArrayElements, out uint numModeInfoArrayElements);

        [DllImport("user32.dll", EntryPoint = "QueryDisplayConfig")]
        private static extern int QueryDisplayConfigNative(QueryDisplayFlags flags, ref uint numPathArrayElements, [Out] DisplayConfigPathInfo[] pathInfoArray,
                                                           ref uint numModeInfoArrayElements, [Out] DisplayConfigModeInfo[] modeInfoArray, out DisplayConfigTopologyId currentTopologyId);

        /// <summary>
        /// Off Windows no display paths are known: both counts are 0.
        /// </summary>
        public static int GetDisplayConfigBufferSizes(QueryDisplayFlags flags, out uint numPathArrayElements, out uint numModeInfoArrayElements)
        {
            // Out parameters must be assigned on every path; the Windows call overwrites them.
            numPathArrayElements = numModeInfoArrayElements = 0;
            return IsWindows ? GetDisplayConfigBufferSizesNative(flags, out numPathArrayElements, out numModeInfoArrayElements) : 0;
        }

        public static int QueryDisplayConfig(QueryDisplayFlags flags, out uint numPathArrayElements, DisplayConfigPathInfo[] pathInfoArray,
                                             out uint numModeInfoArrayElements, DisplayConfigModeInfo[] modeInfoArray, out DisplayConfigTopologyId currentTopologyId)
        {
            // The counts go in as the capacity of each array and come back as the number filled. A
            // null array gives 0.
            numPathArrayElements = (uint)(pathInfoArray?.Length ?? 0);
            numModeInfoArrayElements = (uint)(modeInfoArray?.Length ?? 0);
            // Off Windows the counts stay at the array lengths, though nothing is written into the
            // arrays.
            currentTopologyId = DisplayConfigTopologyId.Zero;
            if (!IsWindows)
                return 0;
            return QueryDisplayConfigNative(flags, ref numPathArrayElements, pathInfoArray, ref numModeInfoArrayElements, modeInfoArray, out currentTopologyId);
        }

        public static Version GetOsVersion()
        {
            return Environment.OSVersion.Version;
        }

        public static bool Is64BitOS => Environment.Is64BitOperatingSystem;

        public static bool Is64BitProcess => Environment.Is64BitProcess;

        #endregion
    }
}

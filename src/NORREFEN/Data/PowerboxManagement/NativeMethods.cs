/*
 * Declares the shell32 SHGetFileInfo import, its flag and attribute constants and its result
 * structure, for querying icon and type information about files and directories.
 */
using System.Runtime.InteropServices;

namespace NORREFEN.Data.PowerboxManagement
{
    internal static class NativeMethods
    {
        /// <summary>
        /// The SHGFI_ values are bit flags combined with OR into uFlags; with
        /// SHGFI_USEFILEATTRIBUTES the passed attribute value, normal file or directory, is used
        /// instead of reading the path.
        /// </summary>
        public const uint SHGFI_ICON = 0x100;
        public const uint SHGFI_LARGEICON = 0x0; // 'Large icon
        public const uint SHGFI_SMALLICON = 0x1; // 'Small icon
        public const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
        public const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        public const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;

        [DllImport("shell32.dll")]
        public static extern nint SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        public struct SHFILEINFO
        {
            public nint hIcon;
            public int iIcon;
            public uint dwAttributes;

            /// <summary>
            /// Fixed-size inline character buffers that reproduce the native structure layout, so
            /// its marshalled size is what cbSizeFileInfo expects.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
    }
}

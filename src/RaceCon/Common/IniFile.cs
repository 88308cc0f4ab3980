/*
 * Wraps the kernel32 private-profile functions to read or write one key value in an INI file; each
 * call passes file, section and key straight through and keeps no state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RaceCon.Common
{
    public static class IniFile
    {
        private const String _KERNEL_DLL = "kernel32.dll";

        #region Imports

        [DllImport(_KERNEL_DLL)]
        static extern bool WritePrivateProfileString(String lpSectionName, String lpKeyName, String lpString, String lpFileName);

        [DllImport(_KERNEL_DLL)]
        static extern int GetPrivateProfileString(String lpSectionName, String lpKeyName, String lpDefault, StringBuilder lpReturnedString, int nSize, String lpFileName);

        #endregion

        public static String ReadIni(String strIniFile, String strSection, String strKey)
        {
            const int MAX_BUFFER_CHARS = 256;

            StringBuilder lpReturnedString = new StringBuilder(MAX_BUFFER_CHARS * 16);

            // Only 255 characters are offered to the call, so a longer value comes back cut to
            // 254, though the builder holds 4096; a missing section or key yields the empty
            // default.
            GetPrivateProfileString(strSection, strKey, String.Empty, lpReturnedString, MAX_BUFFER_CHARS - 1, strIniFile);

            return lpReturnedString.ToString();
        }

        public static bool WriteIni(String strIniFile, String strSection, String strKey, String strValue)
        {
            // Failure shows up only as a false return, never as an exception.
            return WritePrivateProfileString(strSection, strKey, strValue, strIniFile);
        }
    }
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace RaceCon.Common
{
    /// <summary>
    /// Writes a memory dump of this process (dbghelp's MiniDumpWriteDump) for the crash report.
    /// </summary>
    public static class MiniDump
    {
        private const int MiniDumpWithFullMemory = 0x2;

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, int dumpType,
            IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Writes the dump into the open file; false if the system refused.
        /// </summary>
        public static bool Write(SafeFileHandle fileHandle)
        {
            using (Process process = Process.GetCurrentProcess())
            {
                return MiniDumpWriteDump(process.Handle, (uint)process.Id, fileHandle, MiniDumpWithFullMemory,
                    IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}

/*
 * Declares a binding to the Windows GetShortPathName function, which writes a path's short form
 * into a buffer the caller supplies.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal class InteropOperations
{
    /// <summary>
    /// CharSet.Unicode makes cbShortName a count of UTF-16 characters, and SetLastError lets a
    /// caller read the failure code through Marshal.GetLastWin32Error when the call returns zero.
    /// </summary>
    [DllImport("kernel32.dll",
               EntryPoint = "GetShortPathName",
               CharSet = CharSet.Unicode,
               SetLastError = true)]
    public static extern Int32 GetShortPathName(String pathName,
                                                StringBuilder shortName,
                                                Int32 cbShortName);
}

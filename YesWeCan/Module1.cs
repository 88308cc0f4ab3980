using System;
using System.Runtime.InteropServices;

/// <summary>
/// The Windows kernel functions the reprogramming, its log and its seed-and-key loading call.
/// </summary>
static unsafe class Module1
{
    [DllImport("kernel32.dll")]
    public static extern uint WaitForSingleObject(void* hHandle, uint dwMilliseconds);

    [DllImport("kernel32.dll")]
    public static extern int ReleaseMutex(void* hMutex);

    [DllImport("kernel32.dll")]
    public static extern void Sleep(uint dwMilliseconds);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr LoadLibrary(string lpFileName);

    /// <summary>By export ordinal, as the project's seed-and-key wrappers look their functions up.</summary>
    [DllImport("kernel32.dll")]
    public static extern IntPtr GetProcAddress(IntPtr hModule, IntPtr ordinal);

    [DllImport("kernel32.dll")]
    public static extern bool FreeLibrary(IntPtr hModule);
}

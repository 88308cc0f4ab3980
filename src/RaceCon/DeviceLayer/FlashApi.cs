/*
 * Exposes a native library through static P/Invoke methods and serializes init, release and ARP
 * cache deletion on one lock object. A static flag records whether init succeeded.
 * InitFlashApiService releases first, then starts either the communication path or the watchguard,
 * sets the flag on success and passes the log folder to the native side. Release waits at most the
 * poll time for the lock and gives up with a warning. The public extern methods are not covered by
 * the lock.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

using RaceCon.Common;
using Common.Logging;

namespace RaceCon.DeviceLayer
{
  public static class FlashApi
  {
    #region Private Fields

    private static readonly object SyncObject = new object();

    #endregion Private Fields

    #region Private Methods

    [DllImport("Flashapi.dll", EntryPoint = "_InitWatchguard@0")]
    private static extern nint InitWatchguard();

    [DllImport("Flashapi.dll", EntryPoint = "_GetWatchguard@0")]
    public static extern nint GetWatchguard();

    [DllImport("Flashapi.dll", EntryPoint = "_DeleteArpEntry@4")]
    private static extern void DeleteArpCache_(uint value);

    [DllImport("Flashapi.dll", EntryPoint = "_deinitFunkLANCommunication@0")]
    private static extern bool DeinitFunkLANCommunication();

    [DllImport("Flashapi.dll", EntryPoint = "_getFunkLANStatus@4")]
    public static extern bool GetFunkLANStatus(ref ushort value);

    [DllImport("Flashapi.dll", EntryPoint = "_getFunkLANStatusTerminate@0")]
    public static extern bool GetFunkLANStatusTerminate();

    [DllImport("Flashapi.dll", EntryPoint = "_endDataTransmit@0")]
    public static extern bool EndDataTransmit();

    [DllImport("Flashapi.dll", EntryPoint = "_endFunkLANCommunication@0")]
    public static extern bool EndFunkLANCommunication();

    [DllImport("Flashapi.dll", EntryPoint = "_initFunkLANCommunication@0")]
    private static extern bool InitFunkLANCommunication();

    [DllImport("Flashapi.dll", EntryPoint = "_startFunkLANCommunication@0")]
    public static extern bool StartFunkLANCommunication();

    [DllImport("Flashapi.dll", EntryPoint = "_getMCardImageSize64@4")]
    public static extern bool GetMCardImageSize64(ref ulong value);

    #endregion Private Methods
    #region Public Methods

    public static bool InitFlashApiService(bool withFlashSuppport)
    {
      lock (SyncObject)
      {
        ReleaseFlashApiService();

        // With flash support, success is the communication init result. Otherwise a nonzero
        // watchguard pointer counts as success.
        bool r = withFlashSuppport ?
                  InitFunkLANCommunication() :
                  InitWatchguard() != IntPtr.Zero;

        if (r)
        {
          InFlashApiInitialized = true;
        }

        // The log folder is set whether or not init succeeded.
        SetLogFolder(Path.GetDirectoryName(LogConfiguration.LogFileName));

        return r;
      }
    }

    public static void ReleaseFlashApiService()
    {
      // A bounded wait lets shutdown proceed if another thread holds the lock. Because Monitor is
      // reentrant, the call from InitFlashApiService enters at once.
      if (!Monitor.TryEnter(SyncObject, DeviceController.PollTime))
      {
        RcLogger.Warn(typeof(FlashApi)
              , string.Format($"FlashApi is blocked, allowed RC shutdown after {DeviceController.PollTime} ms"));
        return;
      }

      try
      {
        DeinitFunkLANCommunication();
        InFlashApiInitialized = false;
      }
      finally { Monitor.Exit(SyncObject); }
    }

    public static void DeleteArpCache(uint value)
    {
      lock (SyncObject)
      {
        // No native call is made until an init has succeeded.
        if (!InFlashApiInitialized)
        {
          return;
        }
        DeleteArpCache_(value);
      }
    }

    private const string FlashApiDll = "Flashapi.dll";

    private static bool InFlashApiInitialized = false;

    [DllImport(FlashApiDll, EntryPoint = "_SetLogFolder@4")]
    private static extern void SetLogFolder([MarshalAs(UnmanagedType.LPWStr)] string folder);

    #endregion Public Methods
  }
}

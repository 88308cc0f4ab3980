namespace RaceCon.DeviceLayer.FlashEcu
{
    using System;

    using RaceCon.Core.RemoteFileConfiguration;

    /// <summary>
    /// Disposing ends the flash session. Connect is meant to be called before Run.
    /// </summary>
    public interface IFlashProcess : IDisposable
    {
        /// <summary>
        /// This exposes the connection that the process uses for remote file transfer.
        /// </summary>
        IRemoteFileService.Connection RemoteFileServiceConnection { get; }
        //Just for GOLDV1 (but dependent on HW of course)
        IRemoteShellService.Connection RemoteShellServiceConnection { get; }
        void Connect();
        void Run();
    }
}

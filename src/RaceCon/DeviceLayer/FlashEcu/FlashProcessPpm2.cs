/*
 * Flash process for one device kind that runs a configured flashing node and checks the device's
 * free space before flashing. When no explicit IP is set, it uses the host IP of the logged-in
 * device.
 */
using RaceCon.Common;
using RaceCon.Core.RemoteShellService;
using System;

namespace RaceCon.DeviceLayer.FlashEcu
{
    /// <summary>
    /// Handles the flash process.
    /// </summary>
    internal sealed class FlashProcessPpm2 : FlashProcess
    {
        private readonly FlashingNode mFlashingNode;

        internal FlashProcessPpm2(IXDALIN_ECU_FLASH_CONTROL_FILE gpst, MS6DeviceDescription devDesc, FlashingNode flashingNode, Core.RemoteFileConfiguration.IRemoteFileService remoteFileService, IRemoteShellService remoteShellService) : base(gpst, remoteFileService, remoteShellService)
        {
            mFlashingNode = flashingNode;

            //take ip from logged in device
            if (string.IsNullOrEmpty(mExplicitIP))
                mExplicitIP = devDesc?.HostIP;
        }

        #region Overrides

        internal override bool CheckFreeSpace()
        {
            var connection = RemoteShellServiceConnection;
            // A missing connection throws, while a failed free-space query only returns false.
            if (connection == null)
                throw new Exception("FTP connection not established.");

            var freeSpaceResult = connection.GetFreeSpace();
            if (!freeSpaceResult.IsSuccess)
                return false;

            var freeSpace = freeSpaceResult.Force();
            // Only the first space-separated token is read, so "2048 kB" gives 2048 and the unit
            // is dropped. The check is meaningful only if MaxPST, FreeSpace and the device's free
            // space share one unit. A non-numeric token throws.
            var maxPstSize = Convert.ToInt64(mFlashingNode.MaxPST.Split(' ')[0]);
            var freeSpaceCondition = Convert.ToInt64(mFlashingNode.FreeSpace.Split(' ')[0]);
            // The comparison is strict: a maximum of 100 plus a reserve of 50 fails when exactly
            // 150 is free.
            return maxPstSize + freeSpaceCondition < freeSpace;
        }
        #endregion

        #region Properties

        public FlashingNode FlashingNode => mFlashingNode;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Delegates to the flashing node; false means the flashing step failed.
        /// </summary>
        public bool ExecuteFlash()
        {
            return FlashingNode.Execute();
        }
        #endregion Methods
    }
}

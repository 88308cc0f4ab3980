/*
 * Page handling for an A2L-based device: switching to the work or reference page and copying
 * either way, each direction guarded by its Allow flag. It also gives a difference count and ECU
 * synchronization.
 */
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Common;
using System;

namespace RaceCon.Model.Devices
{
    public interface IDeviceSyncSupport: IDeviceA2LBased
    {
        DevicePage ActivePage {get;}

        Result<bool, string> SwitchToWorkPage();

        bool SwitchToRefPage();

        bool AllowCopyWP2RP { get; }
        bool AllowCopyRP2WP { get; }

        Int32 getWPRPDiffCount();

        void OnCopyWP2RP( object sender, EventArgs e );
        void OnCopyRP2WP( object sender, EventArgs e );

        void onSynchronizeWithECU(object sender, EventArgs e);
    }
}

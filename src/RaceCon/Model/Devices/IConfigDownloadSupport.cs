/*
 * Sync-capable devices that also handle an event to create and download a data version.
 */
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Common;
using System;

namespace RaceCon.Model.Devices
{
    public interface IConfigDownloadSupport : IDeviceSyncSupport
    {
        [CoverageExclude]
        void onCreateAndDownloadDataVersion(object sender, EventArgs e);
    }
}

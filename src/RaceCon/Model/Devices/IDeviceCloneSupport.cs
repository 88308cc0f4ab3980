/*
 * Clone support: a flag that says whether cloning works, plus extract and apply event handlers.
 */
using System;

namespace RaceCon.Model.Devices
{
    public interface IDeviceCloneSupport
    {
        bool IsCloningSupported { get; }

        void onCloneExtract(object sender, EventArgs e);
        
        void onCloneApply(object sender, EventArgs e);
    }
}

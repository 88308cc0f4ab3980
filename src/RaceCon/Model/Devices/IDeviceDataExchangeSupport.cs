/*
 * Event handlers for parameter import and export, and for writing data to the ECU and reading it
 * back.
 */
using RaceCon.Common;
using System;

namespace RaceCon.Model.Devices
{
    public interface IDeviceDataExchangeSupport
    {
        void onParameterImport(object sender, EventArgs e);
        void onParameterExport(object sender, EventArgs e);

        void onWriteDataToECU(object sender, EventArgs e);

        void onReadDataFromECU(object sender, EventArgs e);
    }
}

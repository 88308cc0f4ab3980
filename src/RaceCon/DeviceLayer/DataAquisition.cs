/*
 * Declares the CAN receive callback, which is handed a list of T_CAN_DATA, and an internal data
 * acquisition contract.
 */
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model;
using System;
using RaceCon.DeviceLayer.Cpal;

namespace RaceCon.DeviceLayer
{
    public delegate void CanReceiveCallback(List<T_CAN_DATA> canData);

    internal interface IDataAquisition
    {
        void addFileBlocksToBMSSchema(BMSXMLFile bmsFile);

        bool PendingStartMeasurements { get; }

        void setODTsFromDarabBlocks(IntPtr writer);
    }
}

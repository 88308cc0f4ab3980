/*
 * Event-handler pair for writing calibration data to the ECU and reading it back.
 */
using System;

namespace RaceCon.Model.Devices
{
    public interface ICalibrationDataSupport
    {
        void onWriteCalibrationDataToECU(object sender, EventArgs e);

        void onReadCalibrationDataFromECU(object sender, EventArgs e);
    }
}

/*
 * Exposes a measurement's start mode and the device that performs it.
 */
namespace RaceCon.Model
{
    public interface IMeasurement
    {
        MeasurementStartMode getMode();

        Devices.Device GetMeasuringDevice();
    }
}

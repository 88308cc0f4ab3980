/*
 * Whether a measurement start is unsupported or happens automatically.
 */
namespace RaceCon.Model
{
    public enum MeasurementStartMode
    {
        NotSupported = 0,
        StartAutomatic = 1
    }
}

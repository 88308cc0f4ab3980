/*
 * File formats in which a logging configuration can be held.
 */
namespace RaceCon.Model.Devices
{
    public enum LogCfgFormat
    {
        DAT,
        XML,
        PPM4
    }
}

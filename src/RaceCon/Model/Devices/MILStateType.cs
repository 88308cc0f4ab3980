/*
 * MIL states stored as bytes; unknown is 0xFF, outside the 0 to 2 range.
 */
namespace RaceCon.Model.Devices
{
    public enum MILStateType : byte
    {
        unknown = 0xFF,
        off = 0,
        on = 1,
        flash = 2
    }
}

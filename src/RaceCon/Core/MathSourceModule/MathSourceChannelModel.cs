/*
 * Read-only description of a source channel, with its name, box model id, parent device name and
 * tooltip, shown in image lists through IImageListObject.
 */
using GardeVik;

namespace RaceCon.Core.MathSourceModule
{
    public interface MathSourceChannelModel : IImageListObject
    {
        string Name { get; }

        uint BoxModelId { get; }

        bool IsVehicleSourceChannel { get; }

        string ParentDeviceName { get; }

        bool IsVerbalConversion { get; }

        string ToolTipString { get; }
    }

}

using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting CAN-elements into predefined CAN-OUT ChannelOut-containers.</summary>
    internal class CanOutChannelContainerPasteRules : TargetImportRules<CanOutChannelContainer>
    {
        /// <summary>Algorithm for checking a CAN-message.</summary>
        /// <param name="element">The CanMessage to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(CanMessage element)
        {
            // A CopyDeviceId of 0 means no source device is recorded, so the paste is rejected.
            // Otherwise the source must resolve to a Platform in the target's vehicle.
            return ImportReturnType.FromBoolean(element.CopyDeviceId != 0 && Target.getVehicle()?.getBoxElement(new sId(element.CopyDeviceId)) is Platform);
        }
    }
}

/*
 * Allows a CAN message into a CAN output channel container only when both the container and the
 * message lie under a Platform.
 */
namespace RaceCon.Model
{
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    internal class CanOutChannelContainerInsertRules : TargetImportRules<CanOutChannelContainer>
    {
        public override ImportReturnType Visit(CanMessage element)
        {
            return ImportReturnType.FromBoolean(Target.getParent<Platform>() != null
                                                && element.getParent<Platform>() != null);
        }
    }
}

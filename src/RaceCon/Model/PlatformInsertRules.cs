namespace RaceCon.Model
{
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    /// <summary>
    /// What a platform takes itself: as the ECU devices, the user's own ECU channels and
    /// characteristics. Its sensors, CAN messages and display content go into its containers,
    /// which have rules of their own.
    /// </summary>
    internal sealed class PlatformInsertRules : TargetImportRules<Platform>
    {
        public override ImportReturnType Visit(ChannelECUUser element) => ImportReturnType.Success();

        public override ImportReturnType Visit(CharacteristicECUUser element) => ImportReturnType.Success();
    }
}

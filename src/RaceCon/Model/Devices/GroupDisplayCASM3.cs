using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The display of a CASM3: one page, and the vehicle speed and yaw rate channels it shows.
    /// </summary>
    public sealed class GroupDisplayCASM3 : GroupDisplay
    {
        public GroupDisplayCASM3()
        {
        }

        public GroupDisplayCASM3(CASM3 device, DisplaySwitches displaySwitch)
            : base(device, DisplayTypes.DDU9, displaySwitch, new DisplayPage())
        {
            AddBoxElement(new BoxElement[] { new VehicleSpeedChannelRef(), new YawRateChannelRef() }, false);
        }

        public override bool SupportsVehicleSpeedChannel => true;

        public override bool SupportsYawRateChannel => true;

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}

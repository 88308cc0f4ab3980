namespace RaceCon.Model.Devices
{
    /// <summary>
    /// A platform that only evaluates sensors and sends them on (no recording); it is never the
    /// vehicle's time master and opens its own sheet.
    /// </summary>
    public abstract class PlatformSensorBox : Platform
    {
        protected PlatformSensorBox()
        {
        }

        private protected PlatformSensorBox(PlatformSensorBox sensorBox) : base(sensorBox)
        {
        }

        private protected PlatformSensorBox(DevicePids pid, PaExtractor ex) : base(pid, ex)
        {
        }

        public sealed override bool IsRealLoggerDevice => false;

        public override bool SupportsTimeMaster => false;

        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}

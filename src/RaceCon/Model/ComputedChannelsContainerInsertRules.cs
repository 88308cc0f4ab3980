/*
 * Governs importing sources into a computed-channels container. The computed source kinds share
 * one check: the source must report itself as computed, the target's device must be a Platform,
 * and that platform must accept the source through CanAddSensors. Vehicle measurement, calculated
 * speed, fuel consumption and lap trigger sources are always refused.
 */
namespace RaceCon.Model
{
    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    internal class ComputedChannelsContainerInsertRules : TargetImportRules<ComputedChannelsContainer>
    {
        private ImportReturnType VisitBase(MeasurementSourceBase sensor)
        {
            // The && chain short-circuits, so CanAddSensors runs only for computed sources on a
            // Platform, with the source wrapped in a one-element array.
            return ImportReturnType.FromBoolean(sensor.isComputedSource() &&
                                                Target.getDevice() is Platform platform &&
                                                platform.CanAddSensors(new BoxElement[] { sensor }, false, false));
        }

        public override ImportReturnType Visit(MeasurementSourceBase sensor) => VisitBase(sensor);

        public override ImportReturnType Visit(CharCurveSource element) => VisitBase(element);

        public override ImportReturnType Visit(PWMOutSource element) => VisitBase(element);

        public override ImportReturnType Visit(LEDSource element) => VisitBase(element);

        public override ImportReturnType Visit(ConditionalSourceFunction element) => VisitBase(element);

        public override ImportReturnType Visit(MathSource element) => VisitBase(element);

        public override ImportReturnType Visit(VehicleMeasurementSource element) => ImportReturnType.Error();

        public override ImportReturnType Visit(SpeedCalculated element) => ImportReturnType.Error();

        public override ImportReturnType Visit(FuelConsumption element) => ImportReturnType.Error();

        public override ImportReturnType Visit(LapTrigger element) => ImportReturnType.Error();
    }
}

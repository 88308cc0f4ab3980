/*
 * Decides whether an element may be pasted into a vehicle, handing most of the decision to the
 * vehicle insert rules it is given. Lap triggers, calculated speed and fuel consumption must first
 * pass a sensor-support check on the vehicle, and vehicle measurement sources are refused
 * outright.
 */
using App.Properties;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting elements in vehicles.</summary>
    internal class VehiclePasteRules : TargetImportRules<Vehicles.Vehicle>
    {
        private readonly VehicleInsertRules vehicleInsertRules;

        public VehiclePasteRules(VehicleInsertRules vehicleInsertRules)
        {
            this.vehicleInsertRules = vehicleInsertRules;
        }

        /// <summary>
        /// Fallback for each element type without its own Visit here, so pasting is judged like
        /// inserting.
        /// </summary>
        protected override ImportReturnType Delegate(IImportElement element)
        {
            return element.Accept(vehicleInsertRules);
        }

        public override ImportReturnType Visit(VehicleMeasurementSource element)
        {
            return ImportReturnType.Error();
        }

        public override ImportReturnType Visit(LapTrigger element)
        {
            // Sensor support is checked before the insert rules, so an unsupported source fails
            // with a readable message instead of a bare error.
            if (!vehicleInsertRules.VehicleHasSensorSupport<LapTrigger>())
            {
                return ImportReturnType.Error().WithMessage(Resources.strMeasSrcNotSupported);
            }
            return element.Accept(vehicleInsertRules);
        }

        public override ImportReturnType Visit(SpeedCalculated element)
        {
            if (!vehicleInsertRules.VehicleHasSensorSupport<SpeedCalculated>())
            {
                return ImportReturnType.Error().WithMessage(Resources.strMeasSrcNotSupported);
            }
            return element.Accept(vehicleInsertRules);
        }

        public override ImportReturnType Visit(FuelConsumption element)
        {
            if (!vehicleInsertRules.VehicleHasSensorSupport<FuelConsumption>())
            {
                return ImportReturnType.Error().WithMessage(Resources.strMeasSrcNotSupported);
            }
            return element.Accept(vehicleInsertRules);
        }
    }
}

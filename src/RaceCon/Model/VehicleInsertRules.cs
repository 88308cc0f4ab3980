using System.Collections.Generic;
using System.Linq;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    /// <summary>
    /// What a vehicle takes: devices, and vehicle sensors (lap trigger, calculated speed, fuel
    /// consumption) when one of its loggers can compute them.
    /// </summary>
    internal sealed class VehicleInsertRules : TargetImportRules<Vehicles.Vehicle>
    {
        /// <summary>True when a logger of the vehicle can compute a sensor of type <typeparamref name="T"/>.</summary>
        public bool VehicleHasSensorSupport<T>() where T : VehicleMeasurementSource => Target.GetLoggersSupporting<T>().Any();

        /// <summary>The vehicle's direct children of type <typeparamref name="T"/> once the insertion is done.</summary>
        public IEnumerable<T> GetDirectElementsInFinalTree<T>() => Data.GetDirectChildrenInFinalTree(Target).OfType<T>();

        /// <summary>True when the vehicle holds no <typeparamref name="T"/> once the insertion is done.</summary>
        public bool VehicleDoesNotHave<T>() => !GetDirectElementsInFinalTree<T>().Any();

        protected override ImportReturnType Delegate(IImportElement element) => ImportReturnType.FromBoolean(element is Device);

        public override ImportReturnType Visit(LapTrigger element) => SensorRule<LapTrigger>();

        public override ImportReturnType Visit(SpeedCalculated element) => SensorRule<SpeedCalculated>();

        public override ImportReturnType Visit(FuelConsumption element) => SensorRule<FuelConsumption>();

        private ImportReturnType SensorRule<T>() where T : VehicleMeasurementSource =>
            VehicleHasSensorSupport<T>()
                ? ImportReturnType.Success()
                : ImportReturnType.Error().WithMessage(App.Properties.Resources.strMeasSrcNotSupported);
    }
}

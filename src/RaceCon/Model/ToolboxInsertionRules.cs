/*
 * Decides whether a toolbox element may be inserted into a given vehicle and returns an
 * ImportReturnType. Make builds these rules only for an unprotected vehicle and otherwise returns
 * a visitor built from a fixed Error result. Element types that need the general vehicle checks
 * are handed to a VehicleInsertRules targeted at the same vehicle. Devices that occupy a discover
 * location are allowed only while at least one candidate location is not yet used by a direct
 * device of the vehicle.
 */
using System.Collections.Generic;
using System.Linq;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    public class ToolboxInsertionRules : DelegateImportVisitorBase<ImportReturnType>
    {
        public static IImportVisitor<ImportReturnType> Make(Vehicle vehicle)
        {
            // A null vehicle gives null == false, which is false, so it gets the Error visitor
            // just like a protected vehicle.
            return vehicle?.IsProtected(false) == false ? new ToolboxInsertionRules(vehicle) : ImportVisitor.Make(ImportReturnType.Error());
        }
        /// <summary>
        /// Base candidate list; some visitors Append one extra pid, which builds a new sequence and
        /// leaves this list unchanged.
        /// </summary>
        public static readonly IEnumerable<DevicePids> StandardDiscoverLocations = new DevicePids[]{
            DevicePids.M60_FL,
            DevicePids.M60_FR,
            DevicePids.M60_RR,
            DevicePids.M60_RL,
            DevicePids.M60_C,
            DevicePids.M60_F,
            DevicePids.M60_R,
            DevicePids.M60_GB
        };
        private readonly VehicleInsertRules vehicleInsertRules;
        private readonly Vehicle vehicle;
        /// <summary>
        /// Set difference against the MsiType of the vehicle's direct devices, with duplicates
        /// removed: if the vehicle holds devices at M60_FL and M60_FR, six standard locations
        /// remain.
        /// </summary>
        public virtual IEnumerable<DevicePids> GetAvailableDiscoverLocations(IEnumerable<DevicePids> locationsToCheck)
        {
            return locationsToCheck.Except(vehicle.getDirectBoxElementList<Device>().Select(d => d.MsiType));
        }
        public virtual ImportReturnType CheckIfDiscoverLocationIsAvailable(IEnumerable<DevicePids> locationsToCheck)
        {
            return GetAvailableDiscoverLocations(locationsToCheck).Any() ? ImportReturnType.Success() : ImportReturnType.Error().WithMessage(App.Properties.Resources.strNoApplicableDiscoverLocationIsAvailable);
        }

        /// <summary>
        /// Data is set in the initializer before SetTarget, so the inner rules are bound to this
        /// vehicle before any Visit call.
        /// </summary>
        private ToolboxInsertionRules(Vehicle vehicle)
        {
            this.vehicle = vehicle;
            vehicleInsertRules = new VehicleInsertRules { Data = new ImportVisitorData() };
            vehicleInsertRules.SetTarget(vehicle);
        }

        protected override ImportReturnType Delegate(IImportElement element)
        {
            return element.Accept(vehicleInsertRules);
        }

        public override ImportReturnType Visit(CASM3 element) 
        {
            return Delegate(element);
        }

        /// <summary>
        /// These three types are accepted without any vehicle check.
        /// </summary>
        public override ImportReturnType Visit(PlatformLoggerPPM2 element)
        {
            return ImportReturnType.Success();
        }

        public override ImportReturnType Visit(CustomEcu element)
        {
            return ImportReturnType.Success();
        }

        public override ImportReturnType Visit(DeviceMS6 element)
        {
            return ImportReturnType.Success();
        }

        /// <summary>
        /// At most one ED350: Default while the vehicle has none, and an error once one is present.
        /// </summary>
        public override ImportReturnType Visit(DeviceED350 element)
        {
            return vehicleInsertRules.VehicleDoesNotHave<DeviceED350>() 
                ? ImportReturnType.Default 
                : ImportReturnType.Error().WithMessage(App.Properties.Resources.strErrPrjED350D);
        }

        /// <summary>
        /// With three MCU4s in the final tree, 3 &lt; 4 still allows a fourth; at four the next one
        /// is refused with the limit message.
        /// </summary>
        public override ImportReturnType Visit(DeviceMCU4 element)
        {
            return vehicleInsertRules.GetDirectElementsInFinalTree<DeviceMCU4>().Count() < 4 
                ? ImportReturnType.Default 
                : ImportReturnType.Error().WithMessage(string.Format(App.Properties.Resources.strDeviceMaxMsg, 4, App.Properties.Resources.strMCU4Name));
        }

        public override ImportReturnType Visit(PlatformLoggerPPM2Discover element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations);
        }

        /// <summary>
        /// Same check with DDU8 added, so there are nine candidates.
        /// </summary>
        public override ImportReturnType Visit(DDU10 element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations.Append(DevicePids.DDU8));
        }

        public override ImportReturnType Visit(DDU11 element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations.Append(DevicePids.DDU8));
        }

        public override ImportReturnType Visit(DDU9 element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations.Append(DevicePids.DDUS2Plus));
        }

        public override ImportReturnType Visit(PlatformLoggerC80 element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations.Append(DevicePids.C50));
        }

        public override ImportReturnType Visit(PlatformSensorBox element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations);
        }

        public override ImportReturnType Visit(DeviceCG65 element)
        {
            return CheckIfDiscoverLocationIsAvailable(StandardDiscoverLocations);
        }

        /// <summary>
        /// Uses its own two-location list instead of the standard locations.
        /// </summary>
        public override ImportReturnType Visit(DevicePBX90OEM element)
        {
            return CheckIfDiscoverLocationIsAvailable(new[] { DevicePids.PBX90, DevicePids.PBX90_B });
        }

        /// <summary>
        /// Always refused, with no message attached.
        /// </summary>
        public override ImportReturnType Visit(VehicleMeasurementSource element)
        {
            return ImportReturnType.Error();
        }

        /// <summary>
        /// Without sensor support the element is refused; with it, the element goes through the
        /// general vehicle rules.
        /// </summary>
        public override ImportReturnType Visit(LapTrigger element) 
        {
            return vehicleInsertRules.VehicleHasSensorSupport<LapTrigger>()
                ? element.Accept(vehicleInsertRules)
                : ImportReturnType.Error().WithMessage(App.Properties.Resources.strMeasSrcNotSupported);
        }

        public override ImportReturnType Visit(SpeedCalculated element)
        {
            return vehicleInsertRules.VehicleHasSensorSupport<SpeedCalculated>()
                ? element.Accept(vehicleInsertRules)
                : ImportReturnType.Error().WithMessage(App.Properties.Resources.strMeasSrcNotSupported);
        }

        public override ImportReturnType Visit(FuelConsumption element)
        {
            return vehicleInsertRules.VehicleHasSensorSupport<FuelConsumption>()
                ? element.Accept(vehicleInsertRules)
                : ImportReturnType.Error().WithMessage(App.Properties.Resources.strMeasSrcNotSupported);
        }
    }
}

/*
 * Decides whether an imported device may replace the target device. Each Visit override routes the
 * element to one of three checks: VisitDevice demands the exact same runtime type, VisitTele adds
 * a duplicate-import test for TelemetryFM40, and VisitEcu adds an MsiType match plus follow-up
 * commands. Results carry deferred preprocessing that copies the target's DevicePartGuid onto the
 * element, and for ECUs it also records vehicle state that the later commands read, so
 * preprocessing has to run before those commands are enumerated.
 */
namespace RaceCon.Model
{
	using App.Properties;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using RaceCon.Common;
	using RaceCon.Model.Devices;
	using RaceCon.Model.Signals;
	using RaceCon.Model.Vehicles;

	internal class DeviceReplaceRules : TargetImportRules<Device>
	{
		private ImportReturnType VisitTele(TelemetryFM40 tele)
		{
			var devTypeResult = VisitDevice(tele);
			// A type mismatch is returned unchanged, skipping the duplicate check.
			if (!devTypeResult.IsSuccess)
			{
				return devTypeResult;
			}

			var vehicle = Target.getParent<Vehicle>();
			var children = Data.GetDirectChildrenInFinalTree(vehicle);
			// Reference equality: only this very instance already being a direct vehicle child in
			// the final tree counts, not an equal copy; even then the failure still carries the
			// guid-copying preprocessing.
			if (children.Contains(tele, ReferenceEqualityComparer<object>.Comparer))
			{
				return new ImportReturnType
				{
					IsSuccess = false,
					Message = $"{tele} is already imported",
					PreProcessing = () => { tele.DevicePartGuid = Target.DevicePartGuid; }
				};
			}


			return devTypeResult;
		}

		/// <summary>
		/// Success needs exactly equal runtime types, e.g. a DDU10 replacing a DDU11 fails though
		/// both convert to Ecu. The guid copy is a lambda, so it runs only when the caller invokes
		/// PreProcessing.
		/// </summary>
		private ImportReturnType VisitDevice(Device element)
		{
			return new ImportReturnType
			{
				IsSuccess = Target.GetType() == element.GetType(),
				PreProcessing = () =>
				{
					element.DevicePartGuid = Target.DevicePartGuid;
				}
			};
		}
		private ImportReturnType VisitEcu(Ecu element)
		{
			// These locals start empty and are filled by the preprocessing delegate, so the
			// commands built from them see the state captured at that moment.
			var replacementDeviceIsSystemLogger = false;
			var vehicle = Target.getVehicle();
			BoxElement previousSystemLogger = null;
			List<VehicleMeasurementSource> allVMSesConfiguredByReplacedDevice = null;
			return VisitDevice(element)
				.WithIsSuccess(element.MsiType == Target.MsiType)
				.WithPreProcessing(delegate{
					// The replacement becomes system logger only when its own vehicle's
					// SystemLoggerId equals its Id; the current logger is saved so the command can
					// restore it.
					replacementDeviceIsSystemLogger = Equals(element.getVehicle().SystemLoggerId, element.Id);
					previousSystemLogger = vehicle.SystemLogger;
					// ToList fixes the set of measurement sources whose ConfigDevice is the target
					// before any command reassigns them.
					allVMSesConfiguredByReplacedDevice = this.Data.GetDirectChildrenInFinalTree(vehicle).OfType<VehicleMeasurementSource>()
					.Where(vms => vms.ConfigDevice == this.Target)
					.ToList();
				})
				.WithAdditionalCommands(UpdateVehicleAndAllVmsConfiguredWithReplacedCommands());

			// An iterator: it is called when the result is built, but its body runs only on
			// enumeration, after preprocessing has filled the captured locals; enumerating earlier
			// would find the source list still null.
			IEnumerable<ICmd > UpdateVehicleAndAllVmsConfiguredWithReplacedCommands()
			{
				if (replacementDeviceIsSystemLogger)
				{
					yield return new DelegateCommand(string.Empty, () => vehicle.SystemLogger = element, () => vehicle.SystemLogger = previousSystemLogger);
				}
				foreach (var vms in allVMSesConfiguredByReplacedDevice.SelectMany(vms => vms.SetConfigDevice(element)))
				{
					yield return vms;
				}
			}
		}

		public override ImportReturnType Visit(Device element)
		{
			return VisitDevice(element);
		}

		public override ImportReturnType Visit(DeviceBT60 element)
		{
			return VisitDevice(element);
		}

		public override ImportReturnType Visit(TelemetryFM40 element)
		{
			return VisitTele(element);
		}
		public override ImportReturnType Visit(MasterDeviceBase element)
		{
			return VisitDevice(element);
		}

		public override ImportReturnType Visit(CCPMasterDevice element)
		{
			return VisitDevice(element);
		}

		public override ImportReturnType Visit(XCPMasterDevice element)
		{
			return VisitDevice(element);
		}
		public override ImportReturnType Visit(Ecu element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(CustomEcu element)
		{
			return VisitEcu(element);
		}
		public override ImportReturnType Visit(DeviceMS6 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(DeviceED350 element)
		{
			return VisitEcu(element);
		}
		public override ImportReturnType Visit(DeviceMCU4 element)
		{
			return VisitEcu(element);
		}
		public override ImportReturnType Visit(DDU10 element)
		{
			return VisitEcu(element);
		}
		public override ImportReturnType Visit(DDU11 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(Platform element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(PlatformLogger element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(DDU9 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(PlatformSensorBox element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(DeviceCG65 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(PlatformLoggerC80 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(DevicePBX90OEM element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(PlatformLoggerPPM2 element)
		{
			return VisitEcu(element);
		}

		public override ImportReturnType Visit(PlatformLoggerPPM2Discover element)
		{
			return VisitEcu(element);
		}


		public override ImportReturnType Visit(CASM3 element)
		{
			return VisitEcu(element);
		}
	}
}

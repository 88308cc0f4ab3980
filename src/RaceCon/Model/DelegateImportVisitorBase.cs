/*
 * Gives every element-specific Visit overload of IImportVisitor<T> one shared fallback: each
 * overload passes its element, converted to IImportElement, to the abstract Delegate method and
 * returns its result. Subclasses either implement Delegate alone, as DelegateImportVisitor does
 * with a stored function, or override the few overloads that need their own rule and leave the
 * rest on the fallback. No state is kept here, and T is only the result type, so the same element
 * tree can be visited for any kind of answer.
 */
namespace RaceCon.Model
{
	using System;
	using RaceCon.Model.DisplayElements;
	using RaceCon.Model.Signals;
	using RaceCon.Model.Devices;
	using RaceCon.Model.Devices.Events;
	using RaceCon.Model.MeasurementElements;
	using RaceCon.Model.Signals.Transformations;
	using RaceCon.Model.Vehicles;

	/// <summary>
	/// Every overload is virtual and has the identical body here, so overriding one overload
	/// changes the result only for that exact parameter type.
	/// </summary>
	public abstract class DelegateImportVisitorBase<T> : IImportVisitor<T>
	{
		/// <summary>
		/// Every overload that is not overridden ends up here; an implementation receives the
		/// element typed only as IImportElement and has to recover any subtype itself, for example
		/// by a type test.
		/// </summary>
		protected abstract T Delegate(IImportElement element);

		/// <summary>
		/// Overloads are chosen by C# overload resolution on the static type at the call site, so
		/// an element statically typed as LoggingChannelC60 arrives here rather than at
		/// Visit(LoggingChannelBase), even though both overloads exist.
		/// </summary>
		public virtual T Visit(LoggingChannelC60 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DDUXAlarmElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(Macro element)
		{
			return Delegate(element);
		}

		public virtual T Visit(TelemetryChannel element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementPage element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementFolder element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// LoggingGroupC60, LoggingGroupC60ECU and LoggingGroupTelemetry each have an overload, but
		/// there is none for LoggingGroup itself; ProtectedLoggingGroup has its own further down.
		/// </summary>
		public virtual T Visit(LoggingGroupC60 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LoggingContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementFolderContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayAlarmArea element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PLGroupAdjustmentContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LoggingGroupTelemetry element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MacroContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CalibrationItemsContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ChannelECUUser element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CharacteristicECUUser element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CanOutChannelContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CanMessage element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ChannelContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ChannelCan element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementNumericUpDownElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementStringElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementChannelElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MathSourceContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ConditionSourceContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(VariableContainer element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// DDU10, DDU11, the Platform and logger types, CASM3 and other devices convert to Ecu, yet
		/// each keeps its own overload here, which is why a visitor handling all of them overrides
		/// every one, as the device replacement rules do.
		/// </summary>
		public virtual T Visit(Ecu element)
		{
			return Delegate(element);
		}

		public virtual T Visit(GroupDisplayCASM3 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayStyle element)
		{
			return Delegate(element);
		}

		public virtual T Visit(GroupDisplay element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayPage element)
		{
			return Delegate(element);
		}

		public virtual T Visit(GroupDisplayDDU10 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(GroupLogger element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayPageAll element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DDUXElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(XmlDisplayElementBase element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementSourceBase element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ComputedChannelsContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(Event element)
		{
			return Delegate(element);
		}

		public virtual T Visit(EventContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LoggingChannelC40 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CCPMasterDevice element)
		{
			return Delegate(element);
		}

		public virtual T Visit(XCPMasterDevice element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MasterDeviceGroup element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// DeviceBT60, TelemetryFM40, Ecu and the master devices also convert to Device, but each
		/// has its own overload; an override of this one alone affects only calls whose static type
		/// is Device.
		/// </summary>
		public virtual T Visit(Device element)
		{
			return Delegate(element);
		}

		public virtual T Visit(VehicleMeasurementSource element)
		{
			return Delegate(element);
		}

		public virtual T Visit(FuelConsumption element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LapTrigger element)
		{
			return Delegate(element);
		}

		public virtual T Visit(SpeedCalculated element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DeviceBT60 element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// TelemetryFM40 has a nested TelemetryLoggerReference type with a separate overload
		/// further down; visiting the device here does not visit that reference.
		/// </summary>
		public virtual T Visit(TelemetryFM40 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DDU10 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DDU11 element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// Kept apart from the CCPMasterDevice and XCPMasterDevice overloads; each is selected only
		/// by its own static parameter type.
		/// </summary>
		public virtual T Visit(MasterDeviceBase element)
		{
			return Delegate(element);
		}

		public virtual T Visit(Vehicle element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LoggingGroupC60ECU element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementContainerElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementContainerListElement element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MeasurementCharsContainer element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// Platform, PlatformLogger and their C80, PPM2, PPM2Discover and SensorBox variants each
		/// have their own overload; the device replacement rules send all of them through the same
		/// Ecu check.
		/// </summary>
		public virtual T Visit(Platform element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PlatformLogger element)
		{
			return Delegate(element);
		}

		public virtual T Visit(Pin element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PinFrequency element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PinLVDT element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CharCurveSource element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PWMOutSource element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PinPWMOut element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MenuPage element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MacroAction element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MenuItem element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MenuABS element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CanBus element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayAlarmContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DisplayAlarmPage element)
		{
			return Delegate(element);
		}

		public virtual T Visit(InputChannelsContainer element)
		{
			return Delegate(element);
		}

		public virtual T Visit(LEDSource element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ProtectedLoggingGroup element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DeviceCG65 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DDU9 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DevicePBX90OEM element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PlatformSensorBox element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PlatformLoggerC80 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CASM3 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PlatformLoggerPPM2Discover element)
		{
			return Delegate(element);
		}

		public virtual T Visit(PlatformLoggerPPM2 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(CustomEcu element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DeviceMS6 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DeviceED350 element)
		{
			return Delegate(element);
		}

		public virtual T Visit(DeviceMCU4 element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// Reference elements such as SimpleReference, SingleChannelReference and ChannelRef are
		/// visited like any other element; the base follows nothing they point to.
		/// </summary>
		public virtual T Visit(SimpleReference element)
		{
			return Delegate(element);
		}

		public virtual T Visit(SingleChannelReference element)
		{
			return Delegate(element);
		}

		public virtual T Visit(MathSource element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ConditionalSourceFunction element)
		{
			return Delegate(element);
		}

		public virtual T Visit(ChannelRef element)
		{
			return Delegate(element);
		}

		public virtual T Visit(TransformationItem element)
		{
			return Delegate(element);
		}

		public virtual T Visit(Channel element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// Overload for the nested reference type of TelemetryFM40, distinct from the device
		/// overload; a visitor that treats the reference like its device has to override both.
		/// </summary>
		public virtual T Visit(TelemetryFM40.TelemetryLoggerReference element)
		{
			return Delegate(element);
		}

		/// <summary>
		/// Base overload for logging channels; LoggingChannelC60 and LoggingChannelC40 resolve to
		/// their own overloads when their static type is known, so the replacement rules override
		/// all three and funnel them into one helper.
		/// </summary>
		public virtual T Visit(LoggingChannelBase element)
		{
			return Delegate(element);
		}
	}
}

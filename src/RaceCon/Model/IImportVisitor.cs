/*
 * Declares a visitor over importable model elements, with one Visit overload per element type and
 * a result of type T that each implementation chooses. The overload is picked at compile time from
 * the static type of the element passed in, so one visitor object can return different T values
 * for different element kinds. T is declared covariant, so a visitor with a more derived result
 * type can be used where a visitor of a base result type is expected.
 */
namespace RaceCon.Model
{
    /// <summary>
    /// A visitor on importable elements.
    /// </summary>
    /// <typeparam name="T">The result type.</typeparam>
    public interface IImportVisitor<out T>
    {
        /// <summary>
        /// One overload per importable element type; a new importable type needs an overload here,
        /// and every visitor must implement it.
        /// </summary>
        T Visit(Devices.LoggingChannelC60 element);
        T Visit(DisplayElements.DDUXAlarmElement element);
        T Visit(Devices.TelemetryChannel element);
        T Visit(Devices.Macro element);
        T Visit(MeasurementPage element);
        T Visit(MeasurementFolder element);
        T Visit(Devices.LoggingGroupC60 element);
        T Visit(Devices.LoggingContainer element);
        T Visit(MeasurementFolderContainer element);
        T Visit(Devices.DisplayAlarmArea element);
        /// <summary>
        /// Signals, Devices and model-root types are mixed in one list, and only the namespace
        /// qualifier tells them apart, so two classes with the same simple name in different
        /// namespaces each need their own overload.
        /// </summary>
        T Visit(Signals.PLGroupAdjustmentContainer element);
        T Visit(Devices.LoggingGroupTelemetry element);
        T Visit(Devices.MacroContainer element);
        T Visit(Signals.CalibrationItemsContainer element);
        T Visit(Signals.ChannelECUUser element);
        T Visit(Signals.CharacteristicECUUser element);
        T Visit(Signals.CanOutChannelContainer element);
        T Visit(Signals.CanMessage element);
        T Visit(Signals.ChannelContainer element);
        T Visit(Signals.ChannelCan element);
        /// <summary>
        /// If an argument's static type converts to several overload parameter types, C# binds the
        /// most specific one. If two candidates are unrelated, the call is ambiguous and fails to
        /// compile, so adding a new overload can break existing callers.
        /// </summary>
        T Visit(MeasurementElements.MeasurementElement element);
        T Visit(MeasurementElements.MeasurementNumericUpDownElement element);
        T Visit(MeasurementElements.MeasurementStringElement element);
        T Visit(MeasurementElements.MeasurementChannelElement element);
        T Visit(Signals.MathSourceContainer element);
        T Visit(Signals.ConditionSourceContainer element);
        T Visit(Signals.VariableContainer element);
        T Visit(Devices.Ecu element);
        T Visit(Devices.GroupDisplayCASM3 element);
        T Visit(Devices.DisplayStyle element);
        T Visit(Devices.GroupDisplay element);
        T Visit(Devices.GroupDisplayDDU10 element);
        T Visit(Devices.DisplayPage element);
        T Visit(Devices.GroupLogger element);
        T Visit(Devices.DisplayPageAll element);
        T Visit(DisplayElements.DDUXElement element);
        /// <summary>
        /// Base type overloads such as this one take elements for which no more specific overload
        /// is chosen.
        /// </summary>
        T Visit(DisplayElements.XmlDisplayElementBase element);
        /// <summary>
        /// Because out T allows T only in return positions, a new member that takes T as a
        /// parameter will not compile while the variance annotation stays.
        /// </summary>
        T Visit(Signals.MeasurementSourceBase element);
        T Visit(Signals.ComputedChannelsContainer element);
        T Visit(Devices.Events.Event element);
        T Visit(Devices.Events.EventContainer element);
        T Visit(Devices.LoggingGroupC60ECU element);
        T Visit(Devices.LoggingChannelC40 element);
        T Visit(Devices.CCPMasterDevice element);
        T Visit(Devices.XCPMasterDevice element);
        T Visit(Devices.MasterDeviceGroup element);
        /// <summary>
        /// Removing an overload does not always break callers. An argument whose type converts to
        /// another parameter type silently binds to that overload instead, which changes which
        /// visitor logic runs.
        /// </summary>
        T Visit(Devices.Device element);
        T Visit(Signals.VehicleMeasurementSource element);
        T Visit(Signals.FuelConsumption element);
        T Visit(Signals.LapTrigger element);
        T Visit(Signals.SpeedCalculated element);
        T Visit(Devices.DeviceBT60 element);
        T Visit(Devices.TelemetryFM40 element);
        T Visit(Devices.DDU10 element);
        T Visit(Devices.DDU11 element);
        T Visit(Devices.MasterDeviceBase element);
        T Visit(Vehicles.Vehicle element);
        T Visit(MeasurementElements.MeasurementContainerElement element);
        T Visit(MeasurementElements.MeasurementContainerListElement element);
        T Visit(MeasurementElements.MeasurementCharsContainer element);
        T Visit(Devices.Platform element);
        T Visit(Devices.PlatformLogger element);
        T Visit(Signals.Pin element);
        T Visit(Signals.PinFrequency element);
        T Visit(Signals.PinLVDT element);
        T Visit(Signals.CharCurveSource element);
        T Visit(Signals.PWMOutSource element);
        T Visit(Signals.PinPWMOut element);
        /// <summary>
        /// MenuPage, MenuItem and MenuABS have no namespace qualifier, so they resolve from
        /// RaceCon.Model or an enclosing namespace. A same-named type added there would change
        /// which type these overloads accept.
        /// </summary>
        T Visit(MenuPage element);
        T Visit(Devices.MacroAction element);
        T Visit(MenuItem element);
        T Visit(MenuABS element);
        T Visit(Signals.CanBus element);
        T Visit(Devices.DisplayAlarmContainer element);
        T Visit(Devices.DisplayAlarmPage element);
        T Visit(Devices.InputChannelsContainer element);
        T Visit(Signals.LEDSource element);
        T Visit(Devices.ProtectedLoggingGroup element);
        T Visit(Devices.DeviceCG65 element);
        T Visit(Devices.DDU9 element);
        T Visit(Devices.DevicePBX90OEM element);
        T Visit(Devices.PlatformSensorBox element);
        T Visit(Devices.PlatformLoggerC80 element);
        T Visit(Devices.CASM3 element);
        T Visit(Devices.PlatformLoggerPPM2Discover element);
        T Visit(Devices.PlatformLoggerPPM2 element);
        T Visit(Devices.CustomEcu element);
        T Visit(Devices.DeviceMS6 element);
        T Visit(Devices.DeviceED350 element);
        T Visit(Devices.DeviceMCU4 element);
        T Visit(SimpleReference element);
        T Visit(SingleChannelReference element);
        T Visit(Signals.MathSource element);
        T Visit(Signals.ConditionalSourceFunction element);
        /// <summary>
        /// These two types are reached through Signals.Transformations, a namespace nested below
        /// Signals.
        /// </summary>
        T Visit(Signals.Transformations.ChannelRef element);
        T Visit(Signals.Transformations.TransformationItem element);
        T Visit(Signals.Channel element);
        /// <summary>
        /// TelemetryLoggerReference is a type nested inside TelemetryFM40, so it gets its own
        /// overload separate from the TelemetryFM40 one. Nesting implies no inheritance between the
        /// two, so neither overload covers the other type.
        /// </summary>
        T Visit(Devices.TelemetryFM40.TelemetryLoggerReference element);
        /// <summary>
        /// LoggingChannelBase is listed after its derived channel types; overload choice follows
        /// the static type at the call.
        /// </summary>
        T Visit(Devices.LoggingChannelBase element);
    }
}

/*
 * Builds a four-field, slash-separated link string for a model element out of a device family or
 * device name, the element's runtime type name, its Name, and a parent name or path.
 * MakeLinkTarget passes import elements to this visitor's shared instance, so the Visit overload
 * for the element's type picks the builder, and sends any other BoxElement straight to the
 * ancestor-based builder. Most overloads use FromBoxElementLinkTarget, which reads the first
 * Device in the element's ancestor list. TransformationItem and ChannelRef instead get a dotted
 * ancestor path that ends with the item's OrderIndex. MakePartial cuts a full string down to its
 * second and third fields.
 */
using System;
using System.Linq;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using static RaceCon.Model.Devices.TelemetryFM40;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    /// <summary>
    /// Each Visit overload builds its string from its argument alone, so the class keeps no state
    /// between calls.
    /// </summary>
    internal sealed class LinkTargetGenerator : IImportVisitor<string>
    {
        /// <summary>
        /// Four positional fields joined by '/': in most builders field 0 is a device family or
        /// name, field 1 the runtime type name, field 2 the element's Name and field 3 a parent
        /// name or path. Any field may be empty, which gives strings such as "/Type/Name/".
        /// </summary>
        private const string fmtMissingLink = "{0}/{1}/{2}/{3}";

        /// <summary>
        /// The visitor handed to Accept; it holds no fields, and the private constructor leaves
        /// this as the only instance.
        /// </summary>
        private static readonly LinkTargetGenerator Instance = new LinkTargetGenerator();

        /// <summary>
        /// An IImportElement calls back the Visit overload for its own type (double dispatch); a
        /// BoxElement that is not one goes directly to the ancestor-based builder.
        /// </summary>
        public static string MakeLinkTarget(BoxElement element)
        {
            var imp = element as IImportElement;
            return imp != null ? imp.Accept(Instance) : FromBoxElementLinkTarget(element);
        }

        /// <summary>
        /// Parse an elements name from the element to create the link
        /// </summary>
        private static string FromBoxElementLinkTarget(BoxElement element)
        {
            string deviceFamily;
            string parentName;

            var allParents = element.GetAncestors();
            // A VehicleMeasurementSource anywhere in the ancestor chain, not only the nearest
            // ancestor, blanks both family and parent, so the result takes the form "/Type/Name/".
            if (allParents.OfType<VehicleMeasurementSource>().Any())
            {
                //LinkTarget does not apply for SignalVehicle that are not added to the project (and not part of GetAncestors())
                deviceFamily = "";
                parentName = "";
            }
            else
            {
                //Find parent device of the element
                var parent = allParents.OfType<Device>().FirstOrDefault();
                // The first Device in the ancestor list supplies both fields; an element with no
                // Device ancestor gets the same blank fields as the vehicle case.
                if (parent != null)
                {
                    deviceFamily = parent.getDeviceFamily();
                    parentName = parent.Name;
                }
                else
                {
                    //LinkTarget does not apply for elements that are not part of the project, but just somewhere on the lists on the left
                    deviceFamily = "";
                    parentName = "";
                }
            }

            // Worked example: an element of type Channel named Speed whose first Device ancestor
            // is Dev1 with family FamA gives "FamA/Channel/Speed/Dev1". The type name comes from
            // GetType, so a subclass instance shows the subclass's name.
            var missingLink = string.Format(fmtMissingLink, deviceFamily, element.GetType().Name, element.Name, parentName);
            return missingLink;
        }

        /// <summary>
        /// This overload runs when the argument's declared type is Device or converts to it. It
        /// ignores ancestors and the device's Name, repeats the family in the first three fields
        /// and puts the runtime type name last: family FamA on a DeviceBT60 instance gives
        /// "FamA/FamA/FamA/DeviceBT60".
        /// </summary>
        private static string FromBoxElementLinkTarget(Device device)
        {
            var deviceFamily = device.getDeviceFamily();
            var missingLink = string.Format(fmtMissingLink, deviceFamily, deviceFamily, deviceFamily, device.GetType().Name);
            return missingLink;
        }

        /// <summary>
        /// Keeps fields 1 and 2, which for the ancestor-based builder are the type name and element
        /// name: "FamA/Channel/Speed/Dev1" becomes "Channel/Speed". ElementAtOrDefault yields null
        /// for a missing field and null concatenates as empty, so "abc" or "" both become "/". The
        /// split assumes that no field itself holds a '/', and a null argument throws at Split.
        /// </summary>
        public static string MakePartial(string fullMatch)
        {
            var items = fullMatch.Split('/');
            return items.ElementAtOrDefault(1) + "/" + items.ElementAtOrDefault(2);
        }

        private LinkTargetGenerator() { }
        #region IImportVisitor<string> Members

        /// <summary>
        /// Field 0 is the first Device ancestor's Name, falling back to its family and then to
        /// empty when there is no Device. Fields 1 and 2 are type and name, and field 3 is the
        /// ancestor path with OrderIndex in brackets.
        /// </summary>
        public string Visit(TransformationItem element)
        {
            // Materialised once because the ancestors are walked twice: once to find the Device
            // and once, reversed, to build the path.
            var allParents = element.GetAncestors().ToList();
            var parentDevice = allParents.OfType<Device>().FirstOrDefault();
            var deviceFamily = parentDevice?.getDeviceFamily() ?? string.Empty;
            // The reversed list is trimmed up to its first IDevice and the remaining names are
            // joined by '.'. Example: ancestors [Filter, Signal, Dev1, Car] reverse to [Car, Dev1,
            // Signal, Filter]; if Dev1 is the first IDevice, OrderIndex 3 gives
            // "Dev1.Signal.Filter[3]". With no IDevice ancestor, SkipWhile drops every name and
            // the path is just "[3]".
            var path = string.Join(".", allParents.AsEnumerable().Reverse().SkipWhile(x => !(x is IDevice)).Select(x => x.Name)) + $"[{element.OrderIndex}]";
            // deviceFamily only shows here when a device exists but its Name is null; with no
            // device both values are empty, so field 0 is empty.
            var missingLink = string.Format(fmtMissingLink, parentDevice?.Name ?? deviceFamily, element.GetType().Name, element.Name, path);
            return missingLink;
        }

        /// <summary>
        /// The cast makes overload resolution pick Visit(TransformationItem); without it the call
        /// would bind to this same method and recurse without end.
        /// </summary>
        public string Visit(ChannelRef element)
        {
            return Visit((TransformationItem)element);
        }

        /// <summary>
        /// The overloads below only forward. Which FromBoxElementLinkTarget overload runs is fixed
        /// at compile time by each parameter's declared type, so only types convertible to Device
        /// take the Device form.
        /// </summary>
        public string Visit(SimpleReference element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(TelemetryLoggerReference element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingChannelBase element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(SingleChannelReference element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(XmlDisplayElementBase element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingChannelC60 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingChannelC40 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(TelemetryChannel element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CanMessage element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MacroAction element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementStringElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementNumericUpDownElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementChannelElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementCharsContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementContainerElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementContainerListElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DDUXElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DDUXAlarmElement element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Event element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MathSource element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ConditionalSourceFunction element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Macro element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementPage element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementFolder element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingGroupC60 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementFolderContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayAlarmArea element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PLGroupAdjustmentContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingGroupTelemetry element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MacroContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CalibrationItemsContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ChannelECUUser element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CharacteristicECUUser element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CanOutChannelContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ChannelContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ChannelCan element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MathSourceContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ConditionSourceContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Ecu element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(GroupDisplayCASM3 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayStyle element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(GroupDisplay element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(GroupDisplayDDU10 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayPage element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(GroupLogger element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayPageAll element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MeasurementSourceBase element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ComputedChannelsContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(VariableContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(EventContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LoggingGroupC60ECU element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CCPMasterDevice element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(XCPMasterDevice element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MasterDeviceGroup element)
        {
            return FromBoxElementLinkTarget(element);
        }

        /// <summary>
        /// Binds to the Device overload, so a device's link carries its family three times and its
        /// runtime type, not its Name.
        /// </summary>
        public string Visit(Device element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(FuelConsumption element)
        {
            return FromBoxElementLinkTarget(element);
        }

        /// <summary>
        /// Uses the ancestor builder, whose blank-field rule fires only when a
        /// VehicleMeasurementSource is among this element's ancestors.
        /// </summary>
        public string Visit(VehicleMeasurementSource element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LapTrigger element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(SpeedCalculated element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DeviceBT60 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(TelemetryFM40 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DDU10 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DDU11 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MasterDeviceBase element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Vehicle element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Platform element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PlatformLogger element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Pin element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PinFrequency element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PinLVDT element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CharCurveSource element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PWMOutSource element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PinPWMOut element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MenuPage element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MenuItem element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(MenuABS element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CanBus element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayAlarmContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DisplayAlarmPage element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(InputChannelsContainer element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(LEDSource element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(ProtectedLoggingGroup element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DeviceCG65 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DevicePBX90OEM element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PlatformSensorBox element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PlatformLoggerC80 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CASM3 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PlatformLoggerPPM2 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(PlatformLoggerPPM2Discover element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(CustomEcu element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DeviceMS6 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DeviceED350 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DeviceMCU4 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(DDU9 element)
        {
            return FromBoxElementLinkTarget(element);
        }

        public string Visit(Channel element)
        {
            return FromBoxElementLinkTarget(element);
        }
        #endregion
    }
}

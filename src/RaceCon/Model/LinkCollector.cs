using System.Collections.Generic;

using System.Linq;

using RaceCon.Model;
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
    /// Collects the link-target strings each imported element holds. Container, device, group and
    /// page types return an empty sequence. Reference, channel, display, event and signal types
    /// return one entry per linked element. The SimpleReference named "ConfigDevice" whose parent
    /// is a VehicleMeasurementSource is deliberately excluded and yields nothing.
    /// </summary>
    public class LinkCollector : IImportVisitor<IEnumerable<string>>
    {
        #region Static link host members

        /// <summary>
        /// Converts each element from getLinkedElements into its link-target string, keeping their
        /// order. The projection is deferred, so the linked elements are read when the result is
        /// enumerated, not when this is called.
        /// </summary>
        public static IEnumerable<string> FromBoxElementHost(BoxElement element)
            => element.getLinkedElements().Select(LinkTargetGenerator.MakeLinkTarget);

        #endregion

        #region Non-static link host members

        /// <summary>
        /// Shared empty result for element types that hold no links. As an iterator it allocates a
        /// fresh, empty enumerable each time.
        /// </summary>
        private static IEnumerable<string> NotLinkHost()
        {
            yield break;
        }

        #endregion

        #region IImportVisitor<IEnumerable<string>>

        #region Reference elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(TransformationItem element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(SimpleReference element)
            => element.Name == "ConfigDevice" && element.Parent is VehicleMeasurementSource
             ? Enumerable.Empty<string>() : FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(TelemetryLoggerReference element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(SingleChannelReference element)
            => FromBoxElementHost(element);

        #endregion

        #region Xml elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(XmlDisplayElementBase element)
            => FromBoxElementHost(element);

        #endregion   
        
        #region Measurement elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingChannelBase element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingChannelC60 element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingChannelC40 element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(TelemetryChannel element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CanMessage element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MacroAction element)
            => FromBoxElementHost(element);

        #endregion

        #region Display elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementElement element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementStringElement element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementNumericUpDownElement element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementChannelElement element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementCharsContainer element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementContainerElement element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementContainerListElement element)
            => FromBoxElementHost(element);

        #endregion

        #region Display elements
        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DDUXElement element)
            => FromBoxElementHost(element);
		
        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DDUXAlarmElement element)
            => FromBoxElementHost(element);
        #endregion

        #region Event elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Event element)
            => FromBoxElementHost(element);

        #endregion

        #region Device elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingContainer element)
            => FromBoxElementHost(element);

        #endregion

        #region Signal Elements

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ChannelRef element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MathSource element)
            => FromBoxElementHost(element);

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ConditionalSourceFunction element)
            => FromBoxElementHost(element);

        #endregion

        #region Elements without links

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Macro element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementPage element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementFolder element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingGroupC60 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementFolderContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayAlarmArea element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PLGroupAdjustmentContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingGroupTelemetry element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MacroContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CalibrationItemsContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ChannelECUUser element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CharacteristicECUUser element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CanOutChannelContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ChannelContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ChannelCan element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MathSourceContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ConditionSourceContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(VariableContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Ecu element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(GroupDisplayCASM3 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayStyle element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(GroupDisplay element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(GroupDisplayDDU10 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayPage element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(GroupLogger element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayPageAll element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MeasurementSourceBase element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ComputedChannelsContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(EventContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LoggingGroupC60ECU element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CCPMasterDevice element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(XCPMasterDevice element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MasterDeviceGroup element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Device element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(VehicleMeasurementSource element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(FuelConsumption element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LapTrigger element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(SpeedCalculated element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DeviceBT60 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(TelemetryFM40 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DDU10 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DDU11 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MasterDeviceBase element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Vehicle element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Platform element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PlatformLogger element)
           => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Pin element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PinFrequency element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PinLVDT element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CharCurveSource element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PWMOutSource element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PinPWMOut element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MenuPage element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MenuItem element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(MenuABS element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CanBus element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayAlarmContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DisplayAlarmPage element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(InputChannelsContainer element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(LEDSource element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(ProtectedLoggingGroup element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DeviceCG65 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DevicePBX90OEM element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PlatformSensorBox element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PlatformLoggerC80 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CASM3 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PlatformLoggerPPM2 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(PlatformLoggerPPM2Discover element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(CustomEcu element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DeviceMS6 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DeviceED350 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DeviceMCU4 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(DDU9 element)
            => NotLinkHost();

        /// <summary>
        /// Gets links that are made by the given element
        /// </summary>
        /// <param name="element">The element that might have links</param>
        /// <returns>An enumerable containing links made by the given element</returns>
        public IEnumerable<string> Visit(Channel element)
            => NotLinkHost();

        #endregion
        #endregion
    }
}

/*
 * Holds the state a sensor wizard edits for a measurement source, built up in layers.
 * SensorWizardData keeps the pin, device, edit target and chosen catalog sensor. WizardData adds
 * units, range, output type and input channel. PullUpWizardData adds the pull-up,
 * AnalogSourceWizardData the analog, LVDT and range-monitor settings, and
 * SensOffsetSourceWizardData the sensitivity and offset. Each layer offers constructors for up to
 * three starting points: an existing or new source with its box element, a bare pin, or earlier
 * wizard data after a catalog sensor is picked. Field initializers supply defaults, and each
 * constructor overwrites only what its input provides.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    using Unit = RaceCon.Common.ECC.Unit;
    /// <summary>
    /// Base wizard state; a non-null TransformationItem means an existing source is being edited.
    /// </summary>
    internal class SensorWizardData
    {
        /// <summary>
        /// Readonly, so it is set only in constructors: either from the box element when that is a
        /// TransformationItem, or copied from another instance.
        /// </summary>
        internal readonly TransformationItem TransformationItem;
        internal MeasurementSourceBase MeasSource;
        internal Pin Pin;
        internal BoxElement Device;
        internal IxdalinSensor IxdalinSensor;
        internal DLSDeskSensor DLSDeskSensor;
        /// <summary>
        /// A value of -1 means no entry of the sensor's definition list is selected. Catalog data
        /// is read only when this is 0 or more.
        /// </summary>
        internal int SensorIndex = -1;
        internal string SensorName = string.Empty;
        internal string SensorCategory = string.Empty;
        internal string SensorFamily = string.Empty;
        internal string SensorDatasheet = string.Empty;
        internal string SensorImage = string.Empty;

        /// <summary>
        /// Copy used when moving to another wizard data type. With a catalog sensor selected, the
        /// descriptive strings are read afresh from the sensor and its family; otherwise they are
        /// copied. DLSDeskSensor is not carried over.
        /// </summary>
        public SensorWizardData(SensorWizardData sensorWizardData)
        {
            TransformationItem = sensorWizardData.TransformationItem;
            MeasSource = sensorWizardData.MeasSource;
            Pin = sensorWizardData.Pin;
            Device = sensorWizardData.Device;
            IxdalinSensor = sensorWizardData.IxdalinSensor;
            SensorIndex = sensorWizardData.SensorIndex;
            if (IxdalinSensor != null && SensorIndex >= 0)
            {
                SensorName = IxdalinSensor.BNumber;
                SensorCategory = IxdalinSensor.Category.Name;
                SensorFamily = IxdalinSensor.FamilyName;
                SensorDatasheet = IxdalinSensor.Family.PdfFullName;
                SensorImage = IxdalinSensor.Family.PictureFileName;
            }
            else
            {
                SensorName = sensorWizardData.SensorName;
                SensorCategory = sensorWizardData.SensorCategory;
                SensorFamily = sensorWizardData.SensorFamily;
                SensorDatasheet = sensorWizardData.SensorDatasheet;
                SensorImage = sensorWizardData.SensorImage;
            }
        }

        /// <summary>
        /// Pin-only start: there is no measurement source and no edit target, so IsEditMode is
        /// false. The pin must not be null, because its parent is looked up.
        /// </summary>
        private protected SensorWizardData(Pin pin)
        {
            Pin = pin;
            Device = pin.getParent<Platform>();
        }

        /// <summary>
        /// When be is a TransformationItem, an existing source is being edited, and the pin and
        /// platform are found from measSource's parents. Otherwise be is the drop target: Pin is
        /// set only if be is a Pin. Device falls back to be itself when be has no Platform parent,
        /// and is null when be is null.
        /// </summary>
        internal SensorWizardData(MeasurementSourceBase measSource, BoxElement be)
        {
            MeasSource = measSource;
            if (be is TransformationItem transformationItem)
            {
                Device = measSource.getParent<Platform>();
                TransformationItem = transformationItem;
                Pin = measSource.getParent<Pin>();
            }
            else
            {
                Pin = be as Pin;
                Device = be?.getParent<Platform>() ?? be;
            }
        }

        /// <summary>
        /// Pin types this wizard applies to. The base returns None, and the analog data overrides
        /// it.
        /// </summary>
        internal virtual PinType TypeSet { get { return PinType.None; } }

        internal bool isComputedSource()
        {
            return MeasSource?.isComputedSource() ?? false;
        }

        internal bool IsEditMode()
        {
            return TransformationItem != null;
        }

        /// <summary>
        /// Returns the same three flags as AnalogSourceWizardData.TypeSet, but on any wizard data.
        /// </summary>
        internal PinType getBoschSensorTypeSet()
        {
            return PinType.Analog | PinType.AnalogDual | PinType.LVDT;
        }
    }

    internal abstract class WizardData : SensorWizardData
    {
        /// <summary>
        /// These defaults are read at construction from the settings and from the global ECC file:
        /// the default unit group and its default unit. The default group's name must be a key of
        /// UnitGroupNamesDict.
        /// </summary>
        internal string XAxisUnit = RcSettings.Default.strDefUnitmV;
        internal UnitGroup UnitGroup = ECCFile.Instance.BaseCon.getDefaultUnitGroup();
        internal Unit Unit = ECCFile.Instance.BaseCon.UnitGroupNamesDict[ECCFile.Instance.BaseCon.getDefaultUnitGroup().Name].getDefaultUnit();
        internal string MeasSheet = string.Empty;
        internal string HardwareInterfaceTypeStr = EnumDesc.GetDescription(HardwareInterface.HardwareInterfaceTypes.Halleffect);
        internal double Min;
        internal double Max = 5000;
        internal OutputDataTypes OutputType = OutputDataTypes.SSHORT;
        internal Channel InputChannel;

        /// <summary>
        /// Linear search by name over the group's units. It returns the first match when names
        /// repeat, and null when none matches.
        /// </summary>
        protected static Unit getUnit(UnitGroup unitGroup, string unitName)
        {
            foreach (KeyValuePair<int, Unit> pair in unitGroup.UnitsDict)
            {
                if (pair.Value.Name == unitName)
                {
                    return pair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Edit mode copies units, sheet, output type and input channel from the source. The
        /// unit-group name must be a key of UnitGroupNamesDict, and Unit stays null if the unit
        /// name is not found. A new source copies only XAxisUnit.
        /// </summary>
        protected WizardData(MeasurementSourceBase measSource, BoxElement be)
            : base(measSource, be)
        {
            if (IsEditMode())
            {
                XAxisUnit = measSource.XAxisUnit;
                UnitGroup = ECCFile.Instance.BaseCon.UnitGroupNamesDict[measSource.UnitGroup];
                Unit = getUnit(UnitGroup, measSource.Unit);
                MeasSheet = measSource.MeasSheet;

                OutputDataType outputDataType = measSource.getDirectBoxElement<OutputDataType>();
                if (outputDataType != null)
                {
                    OutputType = outputDataType.OutputType;
                }

                ChannelRef channelRef = measSource.getDirectBoxElement<ChannelRef>();
                if (channelRef != null)
                {
                    InputChannel = channelRef.Channel;
                }
            }
            else
            {
                XAxisUnit = measSource.XAxisUnit;
            }

            // For frequency pins, the interface description is taken from the pin's
            // HardwareInterface element, or Halleffect when it has none. PinFrequency.getCommands
            // later compares against this value.
            Pin pin = IsEditMode() ? Pin : measSource.getParent<Pin>();
            if (pin is PinFrequency)
            {
                HardwareInterface hi = pin.getDirectBoxElement<HardwareInterface>();
                HardwareInterfaceTypeStr = hi == null ? EnumDesc.GetDescription(HardwareInterface.HardwareInterfaceTypes.Halleffect) : (HardwareInterfaceTypeStr = EnumDesc.GetDescription(hi.HardwareInterfaceType));
            }
        }

        /// <summary>
        /// Catalog start: with a sensor selected, the units come from its definition. Parentheses
        /// are trimmed from SpecialUnit, so "(mV)" becomes "mV". A unit group named "default" maps
        /// to the settings' default group.
        /// </summary>
        protected WizardData(SensorWizardData sensorWizardData)
            : base(sensorWizardData)
        {
            if (IxdalinSensor != null && SensorIndex >= 0)
            {
                DLSDeskSensor dlsDeskSensor = IxdalinSensor.SensorDefinitionList[SensorIndex];
                XAxisUnit = dlsDeskSensor.SensorDefinition.SpecialUnit.Trim('(', ')');
                UnitGroup = dlsDeskSensor.SensorDefinition.UnitGroup == "default" ? ECCFile.Instance.BaseCon.UnitGroupNamesDict[RcSettings.Default.strDefUnitGroupDefault] : ECCFile.Instance.BaseCon.UnitGroupNamesDict[dlsDeskSensor.SensorDefinition.UnitGroup];
                Unit = getUnit(UnitGroup, dlsDeskSensor.SensorDefinition.Unit);
                // An unknown unit name falls back to the group's default unit and logs a warning
                // naming the group and the chosen unit.
                if (Unit == null)
                {
                    Unit = UnitGroup.getDefaultUnit();
                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strUnitNotRecognized, UnitGroup.Name, Unit.Name));
                }
            }
        }

        private protected WizardData(Pin pin)
            : base(pin)
        {
        }
    }

    /// <summary>
    /// Adds the pin's pull-up resistor setting and converts between catalog kOhm values and the
    /// PullUpValue enum.
    /// </summary>
    internal abstract class PullUpWizardData : WizardData
    {
        internal PullUpValue PullUpValue;

        /// <summary>
        /// The input is in kOhm. It is scaled by 1000 and truncated to int before matching, so 4.99
        /// becomes 4990 and maps to _4990. A value with no exact case, such as 10 (10000), gives
        /// Off.
        /// </summary>
        internal static PullUpValue ToPullupEnumValue(double sensorPullupValue)
        {
            switch ((int)(sensorPullupValue * 1000))
            {
                case 3010:
                    return PullUpValue._3010;

                case 4990:
                    return PullUpValue._4990;

                case 49900:
                    return PullUpValue._49900;

                default:
                    return PullUpValue.Off;
            }
        }

        /// <summary>
        /// Off and _3010 both return 3.01, since only _4990 and _49900 have their own cases.
        /// </summary>
        internal static double ToPullupkOhmValue(PullUpValue value)
        {
            switch (value)
            {
                case PullUpValue._4990:
                    return 4.99;

                case PullUpValue._49900:
                    return 49.9;

                default:
                    return 3.01;
            }
        }

        internal PullUpWizardData(MeasurementSourceBase measSource, BoxElement be)
            : base(measSource, be)
        {
            // The Pin field is null when the drop target was not a pin, so the source's parent pin
            // is tried instead. PullUpValue keeps its default when there is no PinPullUp element.
            Pin pin = Pin ?? measSource.getParent<Pin>();
            PinPullUp pullUp = pin?.getDirectBoxElement<PinPullUp>();
            if (pullUp != null)
            {
                PullUpValue = pullUp.Value;
            }
        }

        internal PullUpWizardData(Pin pin)
            : base(pin)
        {
            PinPullUp pullUp = pin?.getDirectBoxElement<PinPullUp>();
            if (pullUp == null)
            {
                return;
            }
            PullUpValue = pullUp.Value;
        }

        internal PullUpWizardData(SensorWizardData sensorWizardData)
            : base(sensorWizardData)
        {
            // Takes the pull-up from the catalog definition's value via ToPullupEnumValue.
            if (IxdalinSensor != null && SensorIndex >= 0)
            {
                DLSDeskSensor dlsDeskSensor = IxdalinSensor.SensorDefinitionList[SensorIndex];
                PullUpValue = ToPullupEnumValue(dlsDeskSensor.SensorDefinition.PullupValue);
            }
        }
    }

    /// <summary>
    /// Analog-specific settings, filled according to the pin type. PinLVDT supplies the LVDT props,
    /// and PinAnalogDual supplies gain, offset and signal type. Any other pin gets the x1 gain and
    /// 5 V offset descriptions.
    /// </summary>
    internal class AnalogSourceWizardData : PullUpWizardData
    {
        internal LVDTProps.LVDTVoltageType LVDTVoltage;
        internal LVDTProps.LVDTFreqType LVDTFreq = LVDTProps.LVDTFreqType._5kHz;
        internal string ElectricalGainStr;
        internal string ElectricalOffsetStr;
        internal InputSignal SignalType;
        internal bool UseAdjustmentOffset = false;
        internal ValueOrVariableReference AdjustmentOffsetValue = ValueOrVariableReference.ExplicitValue(0);
        internal double Factor = 1.0;
        internal bool ForceQuantization = false;
        internal double Offset = 0.0;
        /// <summary>
        /// Starts as a clone of the Off value, so the later assignments to Min and Max change only
        /// this instance's copy.
        /// </summary>
        internal PinAnalogBase.RangeMonType RangeMon = (PinAnalogBase.RangeMonType)PinAnalogBase.RangeMonType.Off.Clone();

        /// <summary>
        /// A null or empty offset string means the 5 V offset type. Min and max are then the raw
        /// bounds ElectricalOffsetPL reports for the chosen type.
        /// </summary>
        internal static void getAnalogDiffPinMinMax(string electricalOffsetStr, ref double min, ref double max)
        {
            var elOffsetType = string.IsNullOrEmpty(electricalOffsetStr)
                                   ? ElectricalOffsetPL.ElectricalOffsetTypePL._5_V
                                   : (ElectricalOffsetPL.ElectricalOffsetTypePL)EnumDesc.GetValue(
                                                                                                  typeof(ElectricalOffsetPL.ElectricalOffsetTypePL), electricalOffsetStr);

            min = ElectricalOffsetPL.getRawMin(elOffsetType);
            max = ElectricalOffsetPL.getRawMax(elOffsetType);
        }

        internal AnalogSourceWizardData(MeasurementSourceBase measSource, BoxElement be)
            : base(measSource, be)
        {
            // Edit mode uses the source's parent pin. Otherwise it uses the Pin field, which is
            // null when be was not a Pin.
            Pin pin = IsEditMode() ? measSource.getParent<Pin>() : Pin;
            if (pin is PinLVDT)
            {
                LVDTProps props = pin.getDirectBoxElement<LVDTProps>();
                if (props != null)
                {
                    LVDTVoltage = props.Voltage;
                    LVDTFreq = props.Freq;
                }
            }
            else if (pin is PinAnalogDual)
            {
                ElectricalGainBase gain = pin.getDirectBoxElement<ElectricalGainBase>();
                if (gain != null)
                {
                    ElectricalGainStr = gain.getGainStr();
                }

                ElectricalOffsetBase offset = pin.getDirectBoxElement<ElectricalOffsetBase>();
                if (offset != null)
                {
                    ElectricalOffsetStr = offset.getOffsetStr();
                }

                InputDual inputDual = pin.getDirectBoxElement<InputDual>();
                if (inputDual != null)
                {
                    SignalType = inputDual.SignalType;
                }
            }
            else
            {
                ElectricalGainStr = EnumDesc.GetDescription(ElectricalGainPL.GainTypePL.x_1);
                ElectricalOffsetStr = EnumDesc.GetDescription(ElectricalOffsetPL.ElectricalOffsetTypePL._5_V);
            }

            // Tests the Pin field. The pin's own range monitor is cloned only when the pin is
            // analog and already has a measurement source. Otherwise the settings range is written
            // into the Off clone.
            if (Pin is PinAnalogBase && Pin.getDirectBoxElement<MeasurementSourceBase>() != null)
            {
                RangeMon = (PinAnalogBase.RangeMonType)((PinAnalogBase)Pin).RangeMon.Clone();
            }
            else
            {
                RangeMon.Min = RcSettings.Default.DiagMonRangeMin;
                RangeMon.Max = RcSettings.Default.DiagMonRangeMax;
            }

            if (IsEditMode())
            {
                // Walks the source's transformation items. When several items of one kind exist,
                // the last one's values are kept.
                foreach (TransformationItem transformationItem in measSource.getDirectBoxElementList<TransformationItem>())
                {
                    if (transformationItem is Saturation)
                    {
                        Saturation saturation = (Saturation)transformationItem;
                        Min = saturation.Min;
                        Max = saturation.Max;
                    }
                    else if (transformationItem is AdjustmentOffsetSwitch)
                    {
                        UseAdjustmentOffset = ((AdjustmentOffsetSwitch)transformationItem).AdjustmentOffset;
                    }
                    else if (transformationItem is AdjustmentOffset)
                    {
                        AdjustmentOffsetValue = ((AdjustmentOffset)transformationItem).OffsetValue;
                    }
                }
            }
            else
            {
                // New source: the range is the pin's raw range, or 0 to 5000 when there is no pin.
                Min = pin?.getRawMin() ?? 0;
                Max = pin?.getRawMax() ?? 5000;
            }
        }

        /// <summary>
        /// The electrical strings and signal type are copied only when the earlier data was analog;
        /// otherwise the strings stay null.
        /// </summary>
        internal AnalogSourceWizardData(SensorWizardData sensorWizardData)
            : base(sensorWizardData)
        {
            if (sensorWizardData is AnalogSourceWizardData data)
            {
                ElectricalGainStr = data.ElectricalGainStr;
                ElectricalOffsetStr = data.ElectricalOffsetStr;
                SignalType = data.SignalType;
            }
        }

        /// <summary>
        /// Pin-only start: reads the same per-pin-type settings as the source constructor. Here the
        /// range monitor is cloned from any analog pin, and Min/Max always come from the pin's raw
        /// range.
        /// </summary>
        internal AnalogSourceWizardData(Pin pin)
            : base(pin)
        {
            if (pin is PinLVDT)
            {
                LVDTProps props = pin.getDirectBoxElement<LVDTProps>();
                if (props != null)
                {
                    LVDTVoltage = props.Voltage;
                    LVDTFreq = props.Freq;
                }
            }
            else if (pin is PinAnalogDual)
            {
                ElectricalGainBase gain = pin.getDirectBoxElement<ElectricalGainBase>();
                if (gain != null)
                {
                    ElectricalGainStr = gain.getGainStr();
                }

                ElectricalOffsetBase offset = pin.getDirectBoxElement<ElectricalOffsetBase>();
                if (offset != null)
                {
                    ElectricalOffsetStr = offset.getOffsetStr();
                }

                InputDual inputDual = pin.getDirectBoxElement<InputDual>();
                if (inputDual != null)
                {
                    SignalType = inputDual.SignalType;
                }
            }
            else
            {
                ElectricalGainStr = EnumDesc.GetDescription(ElectricalGainPL.GainTypePL.x_1);
                ElectricalOffsetStr = EnumDesc.GetDescription(ElectricalOffsetPL.ElectricalOffsetTypePL._5_V);
            }

            if (Pin is PinAnalogBase)
            {
                RangeMon = (PinAnalogBase.RangeMonType)((PinAnalogBase)Pin).RangeMon.Clone();
            }
            else
            {
                RangeMon.Min = RcSettings.Default.DiagMonRangeMin;
                RangeMon.Max = RcSettings.Default.DiagMonRangeMax;
            }

            if (pin is PinFrequency)
            {
                HardwareInterface hi = pin.getDirectBoxElement<HardwareInterface>();
                if (hi != null)
                {
                    HardwareInterfaceTypeStr = hi.HardwareInterfaceType.ToString();
                }
            }

            Min = pin?.getRawMin() ?? 0;
            Max = pin?.getRawMax() ?? 5000;
        }

        /// <summary>
        /// This wizard applies to plain analog, dual analog and LVDT pins.
        /// </summary>
        internal override PinType TypeSet { get { return PinType.Analog | PinType.AnalogDual | PinType.LVDT; } }
    }

    /// <summary>
    /// Wizard data for a linear sensor described by a sensitivity and an offset.
    /// </summary>
    internal sealed class SensOffsetSourceWizardData : AnalogSourceWizardData
    {
        internal double OffsetValue;
        internal double SensitivityValue = 1.0;

        public SensOffsetSourceWizardData(SensorWizardData sensorWizardData)
            : base(sensorWizardData)
        {
            // A catalog or custom sensor source is replaced by a new SensOffsetSource, so the
            // wizard goes on with that source type.
            if (MeasSource is IxdalinSensorSource || MeasSource is CustomSensorSource)
            {
                MeasSource = new SensOffsetSource();
            }

            if (IxdalinSensor != null && SensorIndex >= 0)
            {
                DLSDeskSensor dlsDeskSensor = IxdalinSensor.SensorDefinitionList[SensorIndex];
                SensitivityValue = dlsDeskSensor.SensorDefinition.Sensitivity;
                OffsetValue = dlsDeskSensor.SensorDefinition.Offset;
                // Overrides the pull-up set by PullUpWizardData: the tri-state True selects 3.01
                // kOhm, and any other state selects Off.
                PullUpValue = dlsDeskSensor.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True ? PullUpValue._3010 : PullUpValue.Off;
            }
            // The range is derived from the 0 to 5000 raw span: Min = -Offset/Sensitivity and Max
            // = Min + 5000/Sensitivity. For example, sensitivity 2 and offset 100 give Min -50 and
            // Max 2450. The defaults 1 and 0 give 0 to 5000.
            Min = -OffsetValue / SensitivityValue;
            Max = 5000.0 / SensitivityValue + Min;
        }

        internal SensOffsetSourceWizardData(SensOffsetSource sensOffsetSource, BoxElement be)
            : base(sensOffsetSource, be)
        {
            // Edit mode reads the existing Sensitivity and Offset elements, and both must exist.
            // Computed sources also supply quantization, factor and offset; the cast assumes such
            // a source is a ComputedSensOffsetSource.
            if (IsEditMode())
            {
                SensitivityValue = sensOffsetSource.getBoxElement<Sensitivity>().SensitivityValue;
                OffsetValue = sensOffsetSource.getBoxElement<Offset>().OffsetValue;
                if (isComputedSource())
                {
                    ComputedSensOffsetSource computedSensOffsetSource = sensOffsetSource as ComputedSensOffsetSource;
                    ForceQuantization = computedSensOffsetSource.ForceQuantization;
                    Factor = computedSensOffsetSource.Factor;
                    Offset = computedSensOffsetSource.Offset;
                }
            }
        }
    }
}

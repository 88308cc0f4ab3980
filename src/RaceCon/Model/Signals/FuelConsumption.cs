/*
 * Configures a fuel consumption computation: reset mode, remaining-lap mode, input mode, tank
 * capacity, factors and reset-signal thresholds. The wizard constructor copies these settings and
 * adds a config-device reference, a reset trigger source and a fuel input source. It then rebuilds
 * the user channels against the ECU outputs. CreateCharacteristics writes each setting into
 * characteristics named with the evaluation-module prefix, and adds the reset level and release
 * threshold only when the reset mode and reset channel require them. HTML printing regroups
 * properties by category, and macros reset the consumed and total fuel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Linq;
using RaceCon.GuiLayer;
using RaceCon.Core.Variables;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals.Transformations;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.DLPToXML.ConfigBase;
using RaceCon.Model.Devices;
using RaceCon.Licensing;
using AWMConfig = RaceCon.Common.DLPToXML.AWMConfig;
using ConfigBase = RaceCon.Common.DLPToXML.ConfigBase;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Class for fuel consumption measurement.
    /// </summary>
    public class FuelConsumption : VehicleMeasurementSource
    {
        #region Private fields

        /// <summary>
        /// These constants serve both as property-grid categories and as group keys in
        /// getHTMLPropertiesRepresentation, so renaming one changes both places.
        /// </summary>
        private const string strResetFuel = "Reset fuel consumption";
        private const string strRemLapCalc = "Remaining laps calculation";
        private const string strConsCalc = "Fuel consumption calculation";

        /// <summary>
        /// The sensor settings below are hidden from the property grid and labelled for print.
        /// Their setters go through SetValue tagged with DeviceConfigPart.SensorConfig.
        /// </summary>
        [Print("Mode")]
        [Category(strResetFuel)]
        [Browsable(false)]
        [DefaultValue(ResetModeType.ByTool)]
        [TypeConverter(typeof(EnumDesc))]
        public ResetModeType ResetMode
        {
            // Returns the stored reset mode; CreateCharacteristics writes it to FUEL_RESET_MODE as
            // a number cast from the enum.
            get { return mResetMode; }
            // Any change is recorded through SetValue as part of the sensor configuration.
            set { SetValue(ref mResetMode, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts as ByTool, the enum's zero value, which matches the DefaultValue attribute.
        /// </summary>
        private ResetModeType mResetMode;

        /// <summary>
        /// Selects how remaining laps are estimated; written to LAP_REMAINING_MODE.
        /// </summary>
        [Print("Mode")]
        [Category(strRemLapCalc)]
        [Browsable(false)]
        [DefaultValue(LapRemainingModeType.LastLapCons)]
        [TypeConverter(typeof(EnumDesc))]
        public LapRemainingModeType LapRemainingMode
        {
            // Returns the stored remaining-lap mode.
            get { return mLapRemainingMode; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mLapRemainingMode, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts as LastLapCons, the enum's zero value, matching the DefaultValue attribute.
        /// </summary>
        private LapRemainingModeType mLapRemainingMode;

        /// <summary>
        /// Selects whether the fuel input is an amount consumed or a flow rate; written to
        /// FUEL_INPUT_MODE.
        /// </summary>
        [Print("Mode")]
        [Category(strConsCalc)]
        [Browsable(false)]
        [DefaultValue(FuelInputModeType.FuelConsumed)]
        [TypeConverter(typeof(EnumDesc))]
        public FuelInputModeType FuelInputMode
        {
            // Returns the stored fuel input mode.
            get { return mFuelInputMode; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mFuelInputMode, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts as FuelConsumed, the enum's zero value, matching the DefaultValue attribute.
        /// </summary>
        private FuelInputModeType mFuelInputMode;

        /// <summary>
        /// Adaption factor, written unchanged to ADAPTION_FACTOR.
        /// </summary>
        [Print("Adaption factor to [ml]")]
        [Category(strConsCalc)]
        [Browsable(false)]
        [DefaultValue(0.001)]
        public double AdaptionFactor
        {
            // Returns the stored adaption factor.
            get { return mAdaptionFactor; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mAdaptionFactor, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// The initial value 0.001 matches the DefaultValue attribute, so an untouched value counts
        /// as the default.
        /// </summary>
        private double mAdaptionFactor = 0.001;


        /// <summary>
        /// Display unit for fuel
        /// </summary>
        [DefaultValue(DisplayUnitFuel.Litres)]
        public DisplayUnitFuel SelectedDisplayUnit
        {
            // Returns the selected fuel display unit.
            get
            {
                // The fuel display unit is not written to any characteristic in this class;
                // DisplayUnits maps each unit to its display name and unit text.
                return this.mDisplayUnitFuel;
            }
            // Writes the display unit through SetValue.
            set
            {
                // Unlike the sensor settings, this SetValue call passes DeviceConfigPart.None and
                // an extra false argument.
                this.SetValue<DisplayUnitFuel>(ref this.mDisplayUnitFuel, value, DeviceConfigPart.None, false);
            }
        }

        /// <summary>
        /// Correction factor, written unchanged to CORRECTION_FACTOR.
        /// </summary>
        [Print("Consumption correction factor")]
        [Category(strConsCalc)]
        [Browsable(false)]
        [DefaultValue(1.0)]
        public double CorrectionFactor
        {
            // Returns the stored correction factor.
            get { return mCorrectionFactor; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mCorrectionFactor, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts at 1.0, matching its DefaultValue attribute.
        /// </summary>
        private double mCorrectionFactor = 1.0;

        /// <summary>
        /// Tank capacity, written unchanged to TANK_CAPACITY.
        /// </summary>
        [Print("Tank capacity [l]")]
        [Category("General")]
        [Browsable(false)]
        [DefaultValue(80.0)]
        public double TankCapacity
        {
            // Returns the stored tank capacity.
            get { return mTankCapacity; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mTankCapacity, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts at 80.0, matching its DefaultValue attribute.
        /// </summary>
        private double mTankCapacity = 80.0;

        /// <summary>
        /// Target lap consumption, written unchanged to TARGET_LAP_CONS.
        /// </summary>
        [Print("Target lap consumption [l]")]
        [Category(strRemLapCalc)]
        [Browsable(false)]
        [DefaultValue(3.0)]
        public double TargetLapCons
        {
            // Returns the stored target lap consumption.
            get { return mTargetLapCons; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mTargetLapCons, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts at 3.0, matching its DefaultValue attribute.
        /// </summary>
        private double mTargetLapCons = 3.0;

        /// <summary>
        /// Release threshold, written to SIG_THRESHOLD only when IsReleaseThresholdUsed returns
        /// true.
        /// </summary>
        [Print("Release threshold [mV]")]
        [Category(strResetFuel)]
        [Browsable(false)]
        [DefaultValue(2500)]
        public double ResetSourceReleaseThreshold
        {
            // Returns the stored release threshold.
            get { return mResetSourceReleaseThreshold; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mResetSourceReleaseThreshold, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Starts at 2500.0, the value given by the integer DefaultValue(2500).
        /// </summary>
        private double mResetSourceReleaseThreshold = 2500.0;

        /// <summary>
        /// Reset signal threshold level, written to SIG_ACT_LVL only when the reset mode is
        /// BySignalSource.
        /// </summary>
        [Print("Reset signal threshold")]
        [Category(strResetFuel)]
        [Browsable(false)]
        [DefaultValue(ThresholdLevels.lowActive)]
        [TypeConverter(typeof(EnumDesc))]
        public ThresholdLevels ResetSourceThresholdLevel
        {
            // Returns the stored threshold level.
            get { return mResetSourceThresholdLevel; }
            // The change is recorded as part of the sensor configuration.
            set { SetValue(ref mResetSourceThresholdLevel, value, DeviceConfigPart.SensorConfig); }
        }
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        private ThresholdLevels mResetSourceThresholdLevel;

        /// <summary>
        /// Backing field for SelectedDisplayUnit.
        /// </summary>
        private FuelConsumption.DisplayUnitFuel mDisplayUnitFuel;
        /// <summary>
        /// get the display name of this class
        /// </summary>
        public static string getDisplayTypeName()
        {
            // Static, so the display name is available without an instance.
            return App.Properties.Resources.strDisplayTypeSensorFuel;
        }
        #endregion Private fields

        #region Construction and Initialization

        /// <remarks>This constructor must not be used by application's code (required for Xml-Serialization).</remarks>
        public FuelConsumption()
        {
        }

        /// <summary>
        /// Create source.
        /// </summary>
        /// <param name="name">The name of this measurement signal source.</param>
        /// <param name="description">Description of this source.</param>
        internal FuelConsumption(string name, string description)
            : base(PinType.None, name, description)
        {
            // Only this constructor and CustomSensorSource set mCategoryIndex; the wizard
            // constructor here leaves it unchanged.
            mCategoryIndex = 2;
        }

        /// <summary>
        /// Constructor for wizard creation/modification.
        /// </summary>
        /// <param name="wizardData"></param>
        /// <param name="name">The name of this measurement signal source.</param>
        /// <param name="description">Description of this source.</param>
        internal FuelConsumption(FuelConsumptionWizardData wizardData, string name, string description)
            : base(PinType.None, name, description)
        {
            // Properties
            mResetMode = wizardData.ResetMode;
            // Settings are assigned to the fields directly, so none of the property setters'
            // SetValue calls run during construction.
            mLapRemainingMode = wizardData.LapRemainingMode;
            mFuelInputMode = wizardData.FuelInputMode;
            mTankCapacity = wizardData.TankCapacity;
            mAdaptionFactor = wizardData.AdaptionFactor;
            mCorrectionFactor = wizardData.CorrectionFactor;
            mTargetLapCons = wizardData.TargetLapCons;
            mResetSourceThresholdLevel = wizardData.ThresholdLevel;
            mResetSourceReleaseThreshold = wizardData.ReleaseThreshold;
            this.mDisplayUnitFuel = wizardData.SelectedDisplayUnitFuel;

            // Blocks and references
            AddBoxElement(new BoxElement[] {
                          new SimpleReference() { Name = "ConfigDevice" },
                          new TriggerSignalSource(wizardData.ResetSignalSource),
                          new TriggerSpeedSource(wizardData.FuelConsInput) },
                          false);

            // Rebuild channels: endable all channels and deactivate not needed ones along with their links
            // we are got an ecu device here as set in wizard, initialized with an empty set of outputs
            Ecu ecu = (Ecu)wizardData.Device;
            // The device must be an Ecu; the cast throws InvalidCastException otherwise.
            // rebuildChannels matches existing user channels to the ECU's outputs, and the
            // returned commands are executed at once.
            rebuildChannels(ecu).Execute();
        }

        #endregion Construction and Initialization

        #region MeasurementSourceBase

        /// <inheritdoc />
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // Returns a constant module number of 10 for any pin; CreateCharacteristics turns it
            // into the prefix of every characteristic name.
            return 10;
        }

        /// <inheritdoc/>
        internal override ushort GetBoardChannelType(Pin pin)
        {
            // The channel is a board channel if the RESET pin is directly linked to a boardchannel.
            TriggerSignalSource resetSignalSource = getDirectBoxElement<TriggerSignalSource>();
            // Returns 769 only when a reset trigger source exists and has no Channel. It returns 0
            // when the element is missing or has a channel.
            return (ushort)((resetSignalSource != null && resetSignalSource.Channel == null) ? 769 : 0);
        }

        /// <inheritdoc />
        protected internal override AWMConfig.AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, AWMConfig.hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWMConfig.AWM ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);

            // The AWM config is reset to the source's Unit with a UInt32 data type, whatever the
            // base method set.
            ret.config.SetToDefault(Unit, ConfigBase.DataType.UInt32);

            return ret;
        }

        /// <inheritdoc />
        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            // The base method receives a null channel cache whatever the caller passes.
            CharacteristicDynamicList ret = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

            // The pin argument is null here, and this override of getEvaluationModule ignores it,
            // so the prefix always comes from module 10.
            string prefix = getPrefix(getEvaluationModule(logger, null));

            // Set output for computed part
            SetOutputCoeffs(ret, prefix, (int)InputDataTypes.FLOAT, ECC.StandardCoeffs);

            // Set thresholds and values
            CharacteristicDynamic chardyn = ret.find(prefix + "TANK_CAPACITY");
            // Each setting is written in raw format to the characteristic named prefix plus a
            // fixed suffix; enum values are cast to double first.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, mTankCapacity, false);

            chardyn = ret.find(prefix + "FUEL_RESET_MODE");
            // The reset mode's enum number is written, for example BySignalSource as 2.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)mResetMode, false);

            chardyn = ret.find(prefix + "LAP_REMAINING_MODE");
            // The remaining-lap mode's enum number is written: 0 for LastLapCons, 1 for
            // TargetLapCons.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)mLapRemainingMode, false);

            chardyn = ret.find(prefix + "FUEL_INPUT_MODE");
            // The fuel input mode's enum number is written: 0 for FuelConsumed, 1 for FlowRate.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)mFuelInputMode, false);

            chardyn = ret.find(prefix + "ADAPTION_FACTOR");
            // The adaption factor is written as stored.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, mAdaptionFactor, false);

            chardyn = ret.find(prefix + "CORRECTION_FACTOR");
            // The correction factor is written as stored.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, mCorrectionFactor, false);

            chardyn = ret.find(prefix + "TARGET_LAP_CONS");
            // The target lap consumption is written as stored.
            chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, mTargetLapCons, false);

            // Calc part need to get input variables from children blockelements.
            Channel resetChannel = InitInput<TriggerSignalSource>(ret, prefix, "RESET", false, true);
            // The active level matters only when reset comes from a signal, so SIG_ACT_LVL keeps
            // its base value in the other modes.
            if (mResetMode == ResetModeType.BySignalSource)
            {
                chardyn = ret.find(prefix + "SIG_ACT_LVL");
                chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)mResetSourceThresholdLevel, false);
            }

            // The release threshold is written only for a non-boolean reset channel in
            // signal-source mode. With ByTool or OnPowerDown mode, SIG_THRESHOLD is left as the
            // base method produced it.
            if (IsReleaseThresholdUsed())
            {
                chardyn = ret.find(prefix + "SIG_THRESHOLD");
                chardyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, mResetSourceReleaseThreshold, false);
            }

            // The fuel input is connected from the TriggerSpeedSource child under the "FUELCONS"
            // label.
            InitInput<TriggerSpeedSource>(ret, prefix, "FUELCONS", false, false);
            
            return ret;
        }

        /// <inheritdoc />
        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            // Each call creates a new wizard bound to this source and to the given element.
            return new WizardFuelConsumption(this, be);
        }

        /// <inheritdoc />
        public override bool getUnitFixed()
        {
            // Always reports the unit as fixed.
            return true;
        }

        /// <inheritdoc/>
        public override short getMeasurementIndex()
        {
            // Asks the logger device for the index only when it is a Platform; otherwise returns
            // 0.
            return getLoggerDevice() is Platform dev ? dev.getMeasurementIndex(this) : (short)0;
        }

        #endregion MeasurementSourceBase

        #region IImportable

        /// <inheritdoc />
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.rcfl_cs_fuel_16px;
        }

        /// <inheritdoc/>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.rcfl_cs_fuel_48px;
        }

        /// <inheritdoc />
        public override void getHTMLPropertiesRepresentation(StringBuilder htmlRepresentation, bool embedded)
        {
            // Properties are first grouped by category into lists of display-name and value pairs,
            // then written out as an HTML table.
            Dictionary<string, List<string[]>> propDict = new Dictionary<string, List<string[]>>();

            foreach (PropertyDescriptor propDesc in getPrintProperties())
            {
                string category = propDesc.Category;
                // The print name and its formatted value are read for this instance.
                string displayName = BoxElement.getPropertyPrintName(propDesc);
                string value = BoxElement.getPropertyValueString(propDesc, this);

                // Changes to default category
                if (propDesc.DisplayName == "Speed source")
                {
                    // The generic "Speed source" entry belongs to the fuel input, so it moves to
                    // the consumption category under the label "Fuel input".
                    category = strConsCalc;
                    displayName = "Fuel input";
                }

                // Changes to default category
                if (propDesc.DisplayName == "Signal source")
                {
                    // The generic "Signal source" entry is the reset trigger, so it moves to the
                    // reset category, renamed so that the filter below can recognise it.
                    category = strResetFuel;
                    displayName = "Reset signal source";
                }

                // A category's list is created the first time one of its properties appears.
                if (!propDict.ContainsKey(category))
                    propDict[category] = new List<string[]>();

                // Each entry keeps its display name at index 0 and its value at index 1; the
                // filter below checks index 0.
                propDict[category].Add(new string[] { displayName, value });
            }

            // Each category gets a bold header row followed by one row per property.
            htmlRepresentation.Append("<table>");
            foreach (string key in propDict.Keys)
            {
                // The header row has two empty cells so that it spans the same three columns as
                // the property rows.
                htmlRepresentation.Append("<tr><td><b>" + key + ":</b></td><td></td><td></td></tr>\n");
                // Rows are written in the order their properties were added.
                foreach (string[] propVal in propDict[key])
                {
                    // Report reset signal properties only if reset is done by signal source
                    if (mResetMode != ResetModeType.BySignalSource &&
                        (propVal[0] == "Reset signal source" || propVal[0] == "Reset signal threshold" || propVal[0] == "Release threshold [mV]"))
                        continue;

                    // Rows that pass the filter are written as name, " = ", value.
                    htmlRepresentation.Append("<tr><td>" + propVal[0] + "</td><td> = </td><td>" + propVal[1] + "</td></tr>\n");
                }
            }
            // The table is closed with a string from the resources rather than a literal.
            htmlRepresentation.Append(App.Properties.Resources.strHTMLCloseTable);
        }

        #endregion IImportable

        #region CalculatedChannelBase

        /// <inheritdoc />
        protected internal override IEnumerable<ICmd> rebuildChannels(Ecu ecu)
        {
            // Matching is done by suffix: every user channel that has the same suffix as an output
            // is refreshed with initFromA2l, and both are removed from their working lists.
            IList<BCOutput> outputs = GetDefinedOutputs(ecu);

            // This list starts with every direct UserChannel child.
            List<UserChannel> userChannels = getDirectBoxElementList<UserChannel>();

            // Both loops run backwards so RemoveAt does not shift unvisited items, and the break
            // stops after the first match for each output. Example: with outputs A, B, C and a
            // single user channel B, B is matched and removed. A and C are then passed on as
            // outputs with no user channels.
            for (int o = outputs.Count - 1; o >= 0; o--)
            {
                // Current output under test.
                BCOutput output = outputs[o];
                for (int i = userChannels.Count - 1; i >= 0; i--)
                {
                    // Current user channel under test.
                    UserChannel userChan = userChannels[i];
                    if (userChan.Suffix != output.Suffix)
                        continue;

                    // user channel already exists for this output
                    userChan.initFromA2l();
                    // The user channel is removed first, then the output, and the break leaves the
                    // inner loop because this output is matched.
                    userChannels.RemoveAt(i);
                    outputs.RemoveAt(o);

                    break;  // for i
                }
            }

            // The user channels and outputs left over are handed to ResynchroniseChannels, and the
            // commands from TryRestoreChannelLinks are appended after its commands.
            return ResynchroniseChannels(userChannels, outputs).
                   Concat(TryRestoreChannelLinks());
        }

        #endregion CalculatedChannelBase

        #region VehicleMeasurementSource

        /// <summary>
        /// Display names and units of the fuel display units
        /// </summary>
        public static readonly Dictionary<DisplayUnitFuel, (string name, string unit)> DisplayUnits = new Dictionary<DisplayUnitFuel, (string name, string unit)>()
        {
            {DisplayUnitFuel.Litres, (EnumDesc.GetDescription(DisplayUnitFuel.Litres), "l") },
            {DisplayUnitFuel.Kilograms, (EnumDesc.GetDescription(DisplayUnitFuel.Kilograms), "kg") },
            {DisplayUnitFuel.Megajoule, (EnumDesc.GetDescription(DisplayUnitFuel.Megajoule), "MJ") },
            {DisplayUnitFuel.Kilo_Watt_Hours, (EnumDesc.GetDescription(DisplayUnitFuel.Kilo_Watt_Hours), "kWh") }
        };

        /// <summary>
        /// Reset mode enumeration
        /// </summary>
        public enum ResetModeType
        {
            /// <summary>
            /// By RaceCon
            /// </summary>
            [Description("By RaceCon")]
            ByTool = 0,
            /// <summary>
            /// On power down
            /// </summary>
            [Description("On power down")]
            OnPowerDown,
            /// <summary>
            /// By signal source
            /// </summary>
            [Description("By signal source")]
            BySignalSource
        }

        /// <summary>
        /// Lap remaining calculation mode enumeration
        /// </summary>
        public enum LapRemainingModeType
        {
            /// <summary>
            /// Last lap's consumption
            /// </summary>
            [Description("Last lap's consumption")]
            LastLapCons = 0,
            /// <summary>
            /// Target lap consumption
            /// </summary>
            [Description("Target lap consumption")]
            TargetLapCons
        }

        /// <summary>
        /// Fuel consumption calculation mode enumeration
        /// </summary>
        public enum FuelInputModeType
        {
            /// <summary>
            /// Using fuel consumed
            /// </summary>
            [Description("Using fuel consumed")]
            FuelConsumed = 0,
            /// <summary>
            /// Using fuel flow rate
            /// </summary>
            [Description("Using fuel flow rate")]
            FlowRate
        }
        /// <summary>
		/// Fuel display unit
		/// </summary>
		public enum DisplayUnitFuel
        {
            /// <summary>
            /// Litres
            /// </summary>
            [Description("Litres (l)")]
            Litres = 0,
            /// <summary>
            /// Kilograms
            /// </summary>
            [Description("Kilograms (kg)")]
            Kilograms,
            /// <summary>
            /// Megajoule
            /// </summary>
            [Description("Megajoule (MJ)")]
            Megajoule,
            /// <summary>
            /// kilo watt hours
            /// </summary>
            [Description("Kilo watt hours (kWh)")]
            Kilo_Watt_Hours,
        }

        /// <summary>
        /// get the type name to display
        /// </summary>
        public override string GetTypeDisplayName()
        {
            // Returns the display name from the application resources.
            return App.Properties.Resources.strFuelConsumption;
        }

        /// <summary>
        /// Checks if release threshold is available and used (reset mode is by signal source and condition is edge not level)
        /// </summary>
        /// <returns></returns>
        public bool IsReleaseThresholdUsed()
        {
            // Returns true only when the reset mode is BySignalSource and the reset trigger source
            // has a channel that is not boolean. A missing element or a null channel gives false.
            if (ResetMode == ResetModeType.BySignalSource)
            {
                // The null-conditional operator guards against a missing reset trigger source.
                var channel = getDirectBoxElement<TriggerSignalSource>()?.Channel;
                if (channel != null)
                {
                    // A boolean channel switches without a threshold, so the release threshold
                    // applies only to non-boolean channels.
                    return !channel.IsBoolean();
                }
            }
            // Reached in any other mode, or when no reset channel is set.
            return false;
        }

        /// <summary>
        /// reset fuel consumed
        /// </summary>
        public bool ResetFuelConsumption()
        {
            // Starts the named macro and returns its result; the total-fuel reset below uses a
            // different macro.
            return startMacro("MACRO_FUELCONS_SET");
        }

        /// <summary>
        /// reset total fuel consumption
        /// </summary>
        public bool ResetTotalFuelConsumption()
        {
            // Starts the macro for the total rather than the consumed fuel.
            return startMacro("MACRO_FUELTOTAL_SET");
        }
        #endregion VehicleMeasurementSource

        #region ImportVisitor

        /// <inheritdoc />
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Passes this instance to the visitor's Visit overload, which fixes the result type T.
            return visitor.Visit(this);
        }
        #endregion ImportVisitor
    }
}

/*
 * Models a computed GPS trigger sensor as a diagram of box elements. A column of GpsChannelRef
 * inputs (latitude, longitude, direction, speed, then ten macro slots) feeds a GpsTriggerMain
 * block, which links to PinChannelMsi outputs. The wizard constructor lays out and links these
 * elements, and updateFromWizard later turns wizard edits into one undoable command list.
 * CreateAWM and CreateCharacteristics both read the children by position, so the order of the
 * GpsChannelRef children must match InChannelType. The trigger settings held by GpsTriggerMain are
 * written out as arrays and values whose names share the module prefix: the fudge factor, each
 * point's latitude, longitude and detection range, and the macro detection ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.DLPToXML.ConfigBase;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using App.Properties;

namespace RaceCon.Model.Signals {
    [XmlInclude(typeof(GpsTriggerMain))]
    [XmlInclude(typeof(GpsChannelRef))]
    public sealed class GPSTriggerSource : PinLessMeasurementSource {
        /// <summary>
        /// Width of the GpsTriggerMain block; the wizard constructor centres it by starting at half
        /// the diagram width minus half this value (524 / 2 - 50 = 212).
        /// </summary>
        private const int MainWidth = 100;

        /// <summary>
        /// Expanded diagram area: starts at y = 117 and is tall enough for eight input rows, each
        /// one channel height plus a 10 pixel gap.
        /// </summary>
        private static readonly Rectangle BdRect = new Rectangle(10, 117, 524, 8 * (10 + InChannel.Height));
        /// <summary>
        /// Collapsed area with the same origin and width, but only three rows high.
        /// </summary>
        private static readonly Rectangle BdCRect = new Rectangle(10, 117, 524, 3 * (10 + InChannel.Height));
        public const string ParFudgeFactor = "FUDGE_FACT";

        private const string ParMacroInput = "GPSMacroInput";
        private const string ParMacroDetRange = "MACRO_DETRANGE";
        private const string ParDetRange = "PAR_DETRANGE";
        private const string ParLat = "PAR_LAT";
        private const string ParLon = "PAR_LONG";

        /// <summary>
        /// Input reference whose role comes from its position among the sibling GpsChannelRef
        /// elements, read as an InChannelType.
        /// </summary>
        public sealed class GpsChannelRef : ChannelRef {
            /// <summary>
            /// Constructor for xml serialization.
            /// </summary>
            public GpsChannelRef() {
            }

            public GpsChannelRef(Channel channel, Rectangle bounds) : base(channel, bounds) {
            }

            [XmlAttribute]
            [XmlIgnore()]
            public override bool IsMandatory {
                // Only the latitude and longitude inputs (positions 0 and 1) are mandatory; the
                // empty setter keeps deserialized values from changing this.
                get => GetInType() <= InChannelType.IN_GPS_LONG;
                set { } // disable
            }

            [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
            internal GPSTriggerSource.InChannelType GetInType() {
                // A negative index, returned when the element is not found under its parent, falls
                // back to latitude, so such a reference reports itself as mandatory.
                var idx = getParentIndex<GpsChannelRef>();
                return idx < 0 ? InChannelType.IN_GPS_LAT : (InChannelType)idx;
            }

            public override string Name {
                get {
                    var inType = GetInType();
                    // Positions 0 to 3 use the enum Description text; only the first macro slot
                    // gets the macro label, and later macro slots return an empty name.
                    if (inType < InChannelType.IN_MACRO_0) {
                        return inType.GetDescription();
                    }
                    if (inType > InChannelType.IN_MACRO_0) {
                        return string.Empty;
                    }

                    return Resources.strGPSTriggerPositionMacro;
                }
            }

            [XmlIgnore()]
            public override bool VisibleInPinToChannel => getParentIndex<GpsChannelRef>() < 5;

            [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
            public override string GetPinToChannelContent() {
                var inType = (GPSTriggerSource.InChannelType)getParentIndex<GpsChannelRef>();
                // GPS inputs show their own channel; the first macro slot instead summarises how
                // many macro slots are connected.
                if (inType != InChannelType.IN_MACRO_0) {
                    return base.GetPinToChannelContent();
                }

                var macroChannels = Parent?.getDirectBoxElementList<GpsChannelRef>();

                int n = 0;

                // Counts assigned channels from the last sibling down to position 4; for example,
                // macros 0, 3 and 7 set gives n = 3.
                for (int i = macroChannels.Count - 1; i >= (int)GPSTriggerSource.InChannelType.IN_MACRO_0; --i) {
                    if (macroChannels[i]?.Channel != null) {
                        ++n;
                    }
                }

                return string.Format(Resources.strGPSTriggerPositionMacroChn, n);
            }

        }

        /// <summary>
        /// Position of each GpsChannelRef child; the values from IN_MACRO_0 up are the ten macro
        /// slots, which become one input list and one characteristic array.
        /// </summary>
        internal enum InChannelType {
            [Description("GPS Latitude signal")]
            IN_GPS_LAT = 0,
            [Description("GPS Longitude signal")]
            IN_GPS_LONG,
            [Description("GPS Direction signal")]
            IN_GPS_DIR,
            [Description("GPS Speed signal")]
            IN_GPS_SPEED,
            IN_MACRO_0, IN_MACRO_1, IN_MACRO_2, IN_MACRO_3, IN_MACRO_4, IN_MACRO_5, IN_MACRO_6, IN_MACRO_7, IN_MACRO_8, IN_MACRO_9
        }

        public static string getDisplayTypeName() {
            return Resources.strDisplayTypeSensorGPSTrigger;
        }

        /// <summary>
        /// A creator constructor for json serialization. Use <see cref="MeasurementSourceBase.NoPinType"/> as pin type.
        /// </summary>
        public GPSTriggerSource() {
        }

        /// <summary>
        /// A creator constructor for xml serialization. Use <see cref="MeasurementSourceBase.NoPinType"/> as pin type.
        /// </summary>
        public GPSTriggerSource(string name, string description) : base(name, description) {
        }

        /// <summary>
        /// Constructor for adding a GPS trigger source with special inputs (usually by using the BackgroundDataDeviceConfigWizard).
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        internal GPSTriggerSource(GPSTriggerSourceWizardData wizardData, string name, string description) : base(name, description) {
            MeasSheet = wizardData.MeasSheet;
            var boundElements = new List<BoxElement>();
            var inChnSize = InChannel;
            // Input boxes are drawn 10 percent wider than the standard input channel size.
            inChnSize.Width = (int)(inChnSize.Width * 1.1);

            var bd = BdRect;
            // The main block is centred in the 524 pixel wide area and is tall enough for eight
            // input rows.
            var rect = new Rectangle(bd.Width / 2 - 50, 137, MainWidth, 8 * inChnSize.Height);
            var gpsTriggerMain = new GpsTriggerMain(wizardData, rect);

            // Inputs stack downwards from y = 127, one row height plus 10 pixels apart, one for
            // each wizard input channel.
            rect = new Rectangle(10, 127, inChnSize.Width, inChnSize.Height);
            for (int i = 0; i < wizardData.InChannels.Length; i++) {
                boundElements.Add(new GpsChannelRef(wizardData.InChannels[i], rect));
                rect.Offset(0, inChnSize.Height + 10);
            }
            // Each input is linked to the main block before the block itself is added, so the list
            // holds inputs, then the main block, then the outputs.
            boundElements.ForEach(input => addLink(input, gpsTriggerMain));
            boundElements.Add(gpsTriggerMain);

            var platform = (Platform)wizardData.Device;
            var module = getEvaluationModule(platform, null);
            var msiLocation = new Point(10, 25);
            bd = BdRect;
            // Outputs stack in a right-hand column, while msiLocation separately places them on
            // the measurement page, three to a row.
            rect = new Rectangle(bd.Width - inChnSize.Width - 10, 127, inChnSize.Width, inChnSize.Height);
            int n = 0;
            var chanSizes = new Dictionary<string, Tuple<PinChannelMsi, int>>();
            foreach (var output in platform.getOutputChannels(module)) {
                var msi = new PinChannelMsi(ChannelType.Other, output, rect.Location, msiLocation, rect);
                boundElements.Add(msi);

                // Array-type outputs are grouped by channel name, and each name keeps the
                // PinChannelMsi seen first together with the highest array index found; indices 1,
                // 2 and 3 leave (first msi, 3).
                var match = ChannelArraySuffixMatcher.Match(output.Suffix);
                if (match.Success) {
                    int v = int.Parse(match.Groups[ArrayIdx].Value);
                    string key = match.Groups[ChnName].Value;
                    if (!chanSizes.TryGetValue(key, out Tuple<PinChannelMsi, int> t)) {
                        t = new Tuple<PinChannelMsi, int>(msi, 0);
                    }
                    chanSizes[key] = new Tuple<PinChannelMsi, int>(t.Item1, Math.Max(v, t.Item2));
                    // Elements with an index above 1 stay in the diagram but are hidden, get no
                    // link from the main block and take no place in either layout.
                    if (v > 1) { // Only show the first channel for arrays.
                        msi.VisibleInPinToChannel = false;
                        continue;
                    }
                }

                addLink(gpsTriggerMain, msi);
                rect.Offset(0, inChnSize.Height + 10);
                ++n;
                // Every third visible output starts a new measurement-page row at x = 10;
                // otherwise the next one moves right by one box width plus 10.
                if (n % 3 == 0) {
                    msiLocation = new Point(10, msiLocation.Y + inChnSize.Height + 10);
                }
                else {
                    msiLocation.Offset(inChnSize.Width+10, 0);
                }
            }

            var totalSize = 0;
            foreach (var chanInfo in chanSizes.Values){
                // The first element of each array receives the highest index so it can stand for
                // the whole array.
                chanInfo.Item1.MaxIdx = chanInfo.Item2;
                totalSize += chanInfo.Item2;
            }

            // Everything is added in one call, after all links between the elements exist.
            AddBoxElement(boundElements.ToArray(), false, -1);
        }

        /// <summary>
        /// Constructor used for general metadata files to expose signal output.
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        internal GPSTriggerSource(GPSTriggerSourceWizardData wizardData) : base(string.Empty, string.Empty) {
            // Builds only the output channel elements, with no layout, links or inputs, so the
            // object can describe its signals in metadata.
            var platform = (Platform)wizardData.Device;
            var module = getEvaluationModule(platform, null);
            foreach (var output in platform.getOutputChannels(module)) {
                mChildElements.Add(new PinChannelMsi(ChannelType.Other, output));
            }
        }

        [XmlIgnore]
        public override Size ExpandedSize => new Size(BdRect.Width, BdRect.Height + 117 + 10);

        [XmlIgnore]
        public override Size CollapsedSize => new Size(BdCRect.Width, BdCRect.Height + 20);

        #region Abstract method implementation

        /// <summary>
        /// Returns a constant whatever the platform or pin; the prefix for every characteristic
        /// name is derived from it.
        /// </summary>
        public override int getEvaluationModule(Platform logger, Pin pin) {
            return 23;
        }

        /// <summary>
        /// Builds the module configuration from the current children; it indexes up to position 13,
        /// so it expects 14 GpsChannelRef children and one GpsTriggerMain child.
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels) {
            var awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.config.SetToDefault(Unit, DataType.TYPE_SIGNAL);

            var inChannels = getDirectBoxElementList<GpsChannelRef>();
            // The four GPS inputs are declared every time, with latitude and longitude as
            // mandatory.
            for (var n = InChannelType.IN_GPS_LAT; n <= InChannelType.IN_GPS_SPEED; n++)
            {
                InitInput<GpsChannelRef>(awm, n <= InChannelType.IN_GPS_LONG, false, n.ToString(), (int)n);
            }

            ushort ioList = 0;
            awm.inputList = new AWM.InputList() { parName = ParMacroInput };
            // Only macro slots that have a channel are listed, numbered consecutively so gaps
            // close up: with slots 0 and 2 connected they become inputs 0 and 1, and num = 2.
            for (var n = InChannelType.IN_MACRO_0; n <= InChannelType.IN_MACRO_9; n++) {
                var chn = inChannels[(int)n];
                var channel = chn.Channel;
                if (channel != null) {
                    awm.inputList.input.Add(CreateInput(channel, false, ioList++));
                }
            }
            awm.inputList.num = ioList;


            var gpsTriggerMain = getDirectBoxElement<GpsTriggerMain>();
            var latParameter = new AWM.ArrayType(ParLat);
            var lonParameter = new AWM.ArrayType(ParLon);
            var detRangeParameter = new AWM.ArrayType(ParDetRange);
            var macroRangeParameter = new AWM.ArrayType(ParMacroDetRange);
            // The arrays are emitted in the order latitude, longitude, detection range, macro
            // detection range.
            awm.array = new AWM.ArrayType[] { latParameter, lonParameter, detRangeParameter, macroRangeParameter };

            var count = gpsTriggerMain.MacroDetRange.Length;
            for (int i = 0; i < count; i++) {
                macroRangeParameter.value.Add(new AWM.ArrayType.ArrayValue() { idx = i, value = gpsTriggerMain.MacroDetRange[i] });
            }
            macroRangeParameter.num = count;

            // Each Parameters entry is one trigger point; latitude and longitude are narrowed to
            // float in this output.
            count = gpsTriggerMain.Parameters.Length;
            for (int i = 0; i < count; i++) {
                var par = gpsTriggerMain.Parameters[i];
                detRangeParameter.value.Add(new AWM.ArrayType.ArrayValue() { idx = i, value = par.DetRange });
                latParameter.value.Add(new AWM.ArrayType.ArrayValue() { idx = i, value = (float)par.Latitude });
                lonParameter.value.Add(new AWM.ArrayType.ArrayValue() { idx = i, value = (float)par.Longitude });
            }
            // The three point arrays share one count.
            detRangeParameter.num = latParameter.num = lonParameter.num = count;

            AddVariableParameter(awm, ParFudgeFactor, (double)gpsTriggerMain.FudgeFactor);

            return awm;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null) {
            var list = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

            var prefix = getPrefix(getEvaluationModule(logger, null));
            SetOutputCoeffs(list, prefix, 0, StandardCoeffs);

            var inChannels = getDirectBoxElementList<GpsChannelRef>();

            var inType = InChannelType.IN_GPS_LAT;
            // Channel references are walked in InChannelType order; the four GPS inputs keep their
            // enum name, and only the first two are mandatory.
            for (var n = 0; n < inChannels.Count; n++) {
                var name = inType.ToString();
                var arrayIdx = 0;
                if (inType > InChannelType.IN_GPS_SPEED)
                {
                    // Macro entries drop the two-character suffix, so IN_MACRO_3 at position 7
                    // becomes "IN_MACRO" with array index 3.
                    name = name.Substring(0, name.Length - 2);
                    arrayIdx = n - 4;
                }

                InitInput<ChannelRef>(list, prefix, name, n < 2, false, (int)inType, arrayIdx);
                inType++;
              }

            var gpsTriggerMain = getDirectBoxElement<GpsTriggerMain>();

            var fudgeFact = list.find(prefix + ParFudgeFactor);
            fudgeFact.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)gpsTriggerMain.FudgeFactor);

            var detRangeMacroArray = list.find(prefix + ParMacroDetRange);
            var detRangeMacroArrayData = new double[detRangeMacroArray.Number];
            // The platform array size bounds the copy: extra configured ranges are dropped, and a
            // shorter list leaves trailing zeros.
            var length = Math.Min(detRangeMacroArrayData.Length, gpsTriggerMain.MacroDetRange.Length);
            Array.Copy(gpsTriggerMain.MacroDetRange, detRangeMacroArrayData, length); // unparsed entries stay at 0
            detRangeMacroArray.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, detRangeMacroArrayData);

            var detRangeArray = list.find(prefix + ParDetRange);
            var latArray = list.find(prefix + ParLat);
            var lonArray = list.find(prefix + ParLon);
            var detRangeData = new double[detRangeArray.Number];
            var latData = new double[latArray.Number];
            var lonData = new double[lonArray.Number];
            // Only as many trigger points as the detection range array holds are written; the rest
            // of all three arrays stay zero.
            length = Math.Min(detRangeData.Length, gpsTriggerMain.Parameters.Length);
            for (int i = 0; i < length; i++) {
                var par = gpsTriggerMain.Parameters[i];
                detRangeData[i] = par.DetRange;
                latData[i] = par.Latitude;
                lonData[i] = par.Longitude;
            }
            detRangeArray.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, detRangeData);
            latArray.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, latData);
            lonArray.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, lonData);

            return list;
        }

        public override bool isComputedSource() {
            return true;
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be) {
            return new WizardGPSTriggerSource(this, be);
        }

        public override List<string[]> getPropertiesStringRepresentations() {
            List<string[]> retVal = base.getPropertiesStringRepresentations();

            return retVal;
        }

        public override Image getImageSmall2D() {
            return Resources.rcfl_cs_gps_16px;
        }

        public override Image getImageSmall3D() {
            return Resources.rcfl_cs_gps_48px;
        }

        public override FilterElementType getFilterType() {
            return FilterElementType.SensorComputed;
        }

        /// <summary>
        /// Compares the wizard results with the current state and records each difference as a
        /// CmdValueChanged; all are pushed as one CmdActionList, so a single undo reverts the whole
        /// edit.
        /// </summary>
        internal override void updateFromWizard(WizardData wizardData) {
            var data = (GPSTriggerSourceWizardData)wizardData;
            var changedProperties = new List<ICmd>();
            if (mMeasSheet != wizardData.MeasSheet) {
                changedProperties.Add(new CmdValueChanged(this, nameof(MeasSheet), MeasSheet, data.MeasSheet));
            }

            var inputChnRef = getDirectBoxElementList<GpsChannelRef>();
            // Wizard inputs are matched to child references by position, so the wizard must supply
            // no more inputs than there are references.
            for (int i = 0; i < data.InChannels.Length; i++) {
                var inType = inputChnRef[i];
                if (inType.Channel != data.InChannels[i]) {
                    changedProperties.Add(new CmdValueChanged(inType, nameof(ChannelRef.Channel), inType.Channel, data.InChannels[i]));
                }
            }


            var gpsTriggerMain = getDirectBoxElement<GpsTriggerMain>();
            if (data.FudgeFactor != gpsTriggerMain.FudgeFactor) {
                changedProperties.Add(new CmdValueChanged(gpsTriggerMain, nameof(gpsTriggerMain.FudgeFactor), gpsTriggerMain.FudgeFactor, data.FudgeFactor));
            }
            // Arrays are compared element by element, so a new but equal array records no change.
            if (!data.MacroDetectionRange.SequenceEqual(gpsTriggerMain.MacroDetRange)) {
                changedProperties.Add(new CmdValueChanged(gpsTriggerMain, nameof(gpsTriggerMain.MacroDetRange), gpsTriggerMain.MacroDetRange, data.MacroDetectionRange));
            }
            if (!data.Parameters.SequenceEqual(gpsTriggerMain.Parameters)) {
                changedProperties.Add(new CmdValueChanged(gpsTriggerMain, nameof(gpsTriggerMain.Parameters), gpsTriggerMain.Parameters, data.Parameters));
            }

            // Nothing goes onto the command stack when no value changed.
            if (changedProperties.Count == 0) {
                return;
            }

            CmdStack.add(new CmdActionList(changedProperties, string.Format(Resources.strChangedElementProperty, Name)));
        }

        /// <summary>
        /// Reads the trigger point capacity from the platform's A2L characteristic for the
        /// detection range array, the same size that bounds the point loop in
        /// CreateCharacteristics.
        /// </summary>
        public int GetParameterArraySize(Platform platform) {
            var module = getEvaluationModule(platform, null);
            var prefix = getPrefix(module);
            string name = prefix + ParDetRange;
            return platform.getA2LCharacteristic(name).Number;
        }

        /// <summary>
        /// Capacity of the macro detection range array, read the same way.
        /// </summary>
        public int GetDetectionRangeArraySize(Platform platform) {
            var module = getEvaluationModule(platform, null);
            var prefix = getPrefix(module);
            string name = prefix + ParMacroDetRange;
            return platform.getA2LCharacteristic(name).Number;
        }


        #endregion
        #region Properties & Settings


        /// <summary>
        /// Overwrites the measurement page selected in the base class and makes it
        /// visible again.
        /// </summary>
        [Browsable(true)]
        public override string MeasSheet {
            get => mMeasSheet;
            set => SetValue(ref mMeasSheet, value, false);
        }
        #endregion
        #region Measurement visualisation helper functions

        /// <summary>
        /// Returns the output channels and the fudge factor characteristic.
        /// </summary>
        public override void getItemsForMeasPage(out List<PinChannelMsi> channels,
            out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray) {
            // All PinChannelMsi children are returned, including array elements hidden from the
            // pin view.
            channels = getDirectBoxElementList<PinChannelMsi>();

            var platform = (Platform)getDevice();
            var module = getEvaluationModule(platform, null);
            var prefix = getPrefix(module);

            characteristics = new List<Characteristic>();
            // Only the fudge factor is offered as a characteristic; it is found among the
            // CharacteristicDynamic children by its prefixed name and made read-only according to
            // the user setting, while the calibration array arguments are left untouched.
            var charList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());

            // Fudge factor
            var fudgeFac = charList.find($"{prefix}{ParFudgeFactor}");
            fudgeFac.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
            characteristics.Add(fudgeFac);
        }
        #endregion


        /// <summary>
        /// Returns null, so no macro characteristic is tied to this source.
        /// </summary>
        public override Characteristic getMacroCharacteristic(Characteristic characteristic) {
            return null;
        }
    }
}

/*
 * Models a computed gear sensor that maps the values of one input channel through a
 * GearLookupTable to a single output channel, with a default output used when no input matches.
 * The wizard constructor builds and links the input reference, the table and the output. CreateAWM
 * and CreateCharacteristics then export the table entries and the default from those children.
 * updateFromWizard records later edits as one undoable command list. The default is held as a char
 * in this class, while the mapping entries live in the table element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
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
    /// <summary>
    /// Measurement source for lookup tables for gear inputs.
    /// </summary>
    public sealed class GearLookupSource : PinLessMeasurementSource {
        private static readonly Size mDefaultSize = new Size(574, 182);

        private const string parLookup = "LOOKUP";
        private const string ParOutDefault = "OUT_DEFAULT";

        /// <summary>
        /// Default output held as a char and exported as its numeric character code.
        /// </summary>
        private char mOutDefault;

        public static string getDisplayTypeName() {
            return Resources.strDisplayTypeSensorGearLookupTable;
        }

        /// <summary>
        /// A creator constructor for json serialization. Use <see cref="MeasurementSourceBase.NoPinType"/> as pin type.
        /// </summary>
        public GearLookupSource() {
        }

        /// <summary>
        /// A creator constructor for xml serialization. Use <see cref="MeasurementSourceBase.NoPinType"/> as pin type.
        /// </summary>
        public GearLookupSource(string name, string description) : base(name, description) {
        }

        /// <summary>
        /// Constructor for adding a gear lookup source with special inputs (usually by using the BackgroundDataDeviceConfigWizard).
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        internal GearLookupSource(GearLookupSourceWizardData wizardData, string name, string description) : base(name, description) {
            var platform = wizardData.Device as Platform;
            mOutDefault = wizardData.DefaultOutput;

            // The input on the left and the table in the middle sit at fixed coordinates;
            // createChannels adds the output at x = 449.
            var inChn = new InputChannelRef(wizardData.InputChannel, new Rectangle(10, 127, 140, 50));
            var lookupTable = new GearLookupTable(wizardData.MappingList, new Rectangle(268, 127, 50, 50));
            AddBoxElement(new BoxElement[] { inChn, lookupTable }, false, -1);

            // This link makes the table consume the input; the link to the output is added in
            // createChannels, once the output exists.
            addLink(inChn, lookupTable);

            createChannels(platform, lookupTable);
        }

        /// <summary>
        /// Constructor used for general metadata files to expose signal output.
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        internal GearLookupSource(GearLookupSourceWizardData wizardData) : base(string.Empty, string.Empty) {
            // Creates only the unplaced output channel, for metadata use.
            var platform = wizardData.Device as Platform;
            CreateTemplateChannels(platform);
        }

        public override Size ExpandedSize => mDefaultSize;

        #region Abstract method implementation

        /// <summary>
        /// Returns a constant whatever the arguments; the characteristic prefix is derived from it.
        /// </summary>
        public override int getEvaluationModule(Platform logger, Pin pin) {
            return 14;
        }

        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels) {
            var awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            awm.config.SetToDefault(Unit,DataType.TYPE_SIGNAL);

            // The single input is declared under the name "IN" and is mandatory.
            InitInput<InputChannelRef>(awm, true, true, "IN", -1);

            var lookupTable = getDirectBoxElement<GearLookupTable>();
            awm.lookupTable = new AWM.LookupTable(parLookup);
            foreach (var mapping in lookupTable.MappingList) {
                // Each mapping becomes one entry, and the output value is cast to byte, which
                // keeps only its low 8 bits, so 300 would export as 44.
                awm.lookupTable.entry.Add(new AWM.LookupTable.EntryValue() { key = mapping.InValue, value = (byte)mapping.OutValue });
            }

            // The char goes to byte first, so only the low 8 bits of its code remain; 'N' exports
            // as 78.
            AddVariableParameter(awm, ParOutDefault, (double)(byte)mOutDefault);

            return awm;
        }

        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null) {
            var list = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

            var prefix = getPrefix(getEvaluationModule(logger, null));

            SetOutputCoeffs(list, prefix, 0, StandardCoeffs);
            InitInput<InputChannelRef>(list, prefix, "GEAR", true, true, 0, 0);

            var lookupTable = getDirectBoxElement<GearLookupTable>();

            var inValue = list.find(prefix + "IN_VALUE");
            // The platform array is cleared, then its first entries are overwritten in table
            // order; three mappings in an array of eight leave positions 3 to 7 at zero, and a
            // table longer than the array makes the indexing throw.
            var inValArray = inValue.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            for (var i = inValArray.Length - 1; i >= 0; --i) {
                inValArray[i] = 0;
            }
            for (var i = 0; i < lookupTable.MappingList.Count; ++i) {
                inValArray[i] = lookupTable.MappingList[i].InValue;
            }
            inValue.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, inValArray);

            var outValue = list.find(prefix + "OUT_VALUE");
            // The output array is filled the same way, so input and output pairs stay aligned by
            // index.
            var outValArray = outValue.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            for (var i = outValArray.Length - 1; i >= 0; --i) {
                outValArray[i] = 0;
            }
            for (var i = 0; i < lookupTable.MappingList.Count; ++i) {
                outValArray[i] = lookupTable.MappingList[i].OutValue;
            }
            outValue.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, outValArray);

            var defaultOut = list.find(prefix + ParOutDefault);
            // Here the char widens to its full code, without the byte cast used in CreateAWM.
            double outDefault = mOutDefault;
            defaultOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, outDefault);

            var usedElements = list.find(prefix + "NBR_ELEMENT_USED");
            // The count of used entries is written as a physical value, unlike the raw arrays
            // above.
            usedElements.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, (double)lookupTable.MappingList.Count);

            return list;
        }

        public override bool isComputedSource() {
            return true;
        }

        public override WizardMeasurementSourceBase getWizard(BoxElement be) {
            return new WizardGearLookupSource(this, be);
        }

        public override List<string[]> getPropertiesStringRepresentations() {
            List<string[]> retVal = base.getPropertiesStringRepresentations();

            // Write html string describing the mapping
            var mappingString = new System.Text.StringBuilder();
            // When the data is hidden, the entry is still added, with an empty string.
            if (isDataVisible(true)) {
                mappingString.Append(Resources.strHTMLTableStart);
                mappingString.Append(BoxElement.buildHTMLTableHeader(new[] { "Input value", "(ASCII)"}));
                // A missing table throws NotSupportedException instead of producing a partial
                // description.
                var table = getDirectBoxElement<GearLookupTable>() ?? throw new NotSupportedException();
                foreach (var entry in table.MappingList) {
                    mappingString.Append(BoxElement.buildHTMLTableRow(new[] { entry.InValue.ToString(), entry.OutValue.ToString() }));
                }
                mappingString.Append(Resources.strHTMLCloseTable);
            }

            retVal.Add(new[] { "Lookup table", mappingString.ToString() });

            return retVal;
        }

        public override Image getImageSmall2D() {
            return Resources.rcfl_cs_geartable_16px;
        }

        public override Image getImageSmall3D() {
            return Resources.rcfl_cs_geartable_48px;
        }

        public override FilterElementType getFilterType() {
            return FilterElementType.SensorComputed;
        }

        internal override void updateFromWizard(WizardData wizardData) {
            // Each difference becomes a CmdValueChanged, grouped into one CmdActionList so that
            // one undo reverts the edit; nothing is pushed when nothing changed.
            var data = wizardData as GearLookupSourceWizardData;
            var changedProperties = new List<ICmd>();
            if (data.DefaultOutput != mOutDefault) {
                changedProperties.Add(new CmdValueChanged(this, nameof(OutDefault), OutDefault, data.DefaultOutput));
            }

            var inputChnRef = getDirectBoxElement<InputChannelRef>();
            if (data.InputChannel != inputChnRef.Channel) {
                changedProperties.Add(new CmdValueChanged(inputChnRef, nameof(InputChannelRef.Channel), inputChnRef.Channel, data.InputChannel));
            }


            var gearLookupTable = getDirectBoxElement<GearLookupTable>();

            // The lists are compared with != rather than element by element; the stored new value
            // comes from Clone, so it is a separate instance from the wizard's list.
            if (data.MappingList != gearLookupTable.MappingList) {
                changedProperties.Add(new CmdValueChanged(gearLookupTable, nameof(gearLookupTable.MappingList), gearLookupTable.MappingList,
                    data.MappingList.Clone() as GearLookupItemList));
            }

            if (changedProperties.Count == 0) {
                return;
            }

            CmdStack.add(new CmdActionList(changedProperties, $"Changed gear lookup table \"{Name}\"."));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Default output value for no inputs matching.
        /// </summary>
        [Print("Default output")]
        [Browsable(false)]
        public char OutDefault {
            get => mOutDefault;
            // Changes are flagged as part of the sensor configuration.
            set => SetValue(ref mOutDefault, value, DeviceConfigPart.SensorConfig, false);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Creates the single output channel at fixed coordinates and links it from the table, so
        /// it must run after the table has been added.
        /// </summary>
        private void createChannels(Platform logger, TransformationItem gearLookupTable) {
            var module = getEvaluationModule(logger, null);

            var bdRect = new Rectangle(449, 127, 150, 50);
            var outputLocation = new Point(449, 127);
            var msiLocation = new Point(6,27);

            var output = logger.getOutputChannel(module, ChannelType.Other, string.Empty, string.Empty);
            var msi = new PinChannelMsi(ChannelType.Other, output, outputLocation,msiLocation, bdRect);
            AddBoxElement(new BoxElement[] { msi }, false, -1);

            addLink(gearLookupTable, msi);
        }

        private void CreateTemplateChannels(Platform logger) {
            var module = getEvaluationModule(logger, null);

            // The same output channel as in createChannels, but with no position or link.
            var outPut = logger.getOutputChannel(module, ChannelType.Other, string.Empty, string.Empty);

            mChildElements.Add(new PinChannelMsi(ChannelType.Other, outPut));
        }

        #endregion Private functions
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// A source that is used for PL calculation group adjustment
    /// </summary>
    public sealed class PLGroupAdjustmentSource : PinLessMeasurementSource
    {
        /// <summary>
        /// The array and parameter names must match the keys the device configuration expects.
        /// </summary>
        private const string ParVirtChnList = "virtChanList";
        private const string ParEdge = "edge";

        private EdgeType mEdge;

        public PLGroupAdjustmentSource()
        {
        }

        public PLGroupAdjustmentSource(Platform logger, string name)
            : base(logger, name, string.Empty)
        {
            InputChannelRef chanRef = new InputChannelRef();
            AddBoxElement(new BoxElement[] {chanRef}, false);
        }

        /// <summary>
        /// Gets or sets the name of the box element.
        /// </summary>
        [Filter]
        public override string Name
        {
            get { return mName; }
            set { this.SetValue(ref mName, value, true); }
        }

        /// <summary>
        /// Gets the small 2D image that the tree needs for navigation
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.rcfl_cs_adjustch_16px;
        }

        /// <summary>
        /// Gets the document type
        /// </summary>
        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        /// <summary>
        /// Gets the evaluation module or none = -1
        /// </summary>
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // The evaluation module number also selects the parameter prefix used in
            // CreateCharacteristics.
            return 19;
        }

        /// <summary>
        /// Creates the AWM at pin
        /// </summary>
        protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx,
            IDictionary<Pin, Common.DLPToXML.AWMConfig.hwConfig> configDict, IList<BoxElement> inputChannels)
        {
            AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
            // Output defaults to an unsigned 16-bit value.
            awm.config.SetToDefault(Unit, Common.DLPToXML.ConfigBase.DataType.U16);

            base.InitInput<InputChannelRef>(awm, true, true, "IN");
            // The edge is written as its numeric enum value.
            AddVariableParameter(awm, ParEdge, (double)(int)mEdge);

            // group adjust?
            AWM.ArrayType chanList = new AWM.ArrayType(ParVirtChnList);
            awm.array = new[] { chanList };
            // Only active sensors that name this group are listed, in configuration order, each
            // indexed from 0 upward.
            IEnumerable<MeasurementSourceBase> sensors = platform.getConfiguredSensors(false, false).Where(x => x.IsMarkedAsActive && x.isAdjusted(mName));
            int idx2 = 0;
            foreach (var sensor in sensors)
            {
                chanList.value.Add(new AWM.ArrayType.ArrayValue
                {
                    idx = idx2++,
                    value = sensor.getMeasurementIndex()
                });
            }
            // The count is set after filling so it always equals the number of entries.
            chanList.num = chanList.value.Count;

            return awm;
        }

        /// <summary>
        /// Creates the characteristic for the device parameter file
        /// </summary>
        /// <returns>list of characteristics for the A2l</returns>
        internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
        {
            // The channel cache argument is not passed on to the base call.
            CharacteristicDynamicList dynamicList = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

            string prefix = getPrefix(getEvaluationModule(logger, null));
            SetOutputCoeffs(dynamicList, prefix, 0, StandardCoeffs);

            InitInput<InputChannelRef>(this, dynamicList, prefix, "IN", true, true, 0, 0);
            
            // channel
            CharacteristicDynamic edge = dynamicList.find(prefix + "EDGE");
            edge.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)(int)mEdge, false);

            // list
            CharacteristicDynamic chanList = dynamicList.find(prefix + "CHANS");
            // The array length is fixed by the parameter definition. If more sensors are adjusted
            // than it holds, only as many as fit are written.
            double[] values = chanList.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            for (int i = 0; i < values.Length; i++)
            {
                // Slots not filled by a sensor keep 65535 as the invalid value.
                values[i] = 65535; // init with invalid value;
            }
            int k = 0;
            List<MeasurementSourceBase> sensors = logger.getConfiguredSensors(false, false);
            for (int i = 0; i < sensors.Count && k < values.Length; i++)
            {
                MeasurementSourceBase sensor = sensors[i];
                if (sensor.IsMarkedAsActive && sensor.isAdjusted(mName))
                {
                    // Entries are packed from index 0 in the same order as in CreateAWM.
                    values[k++] = sensor.getMeasurementIndex();
                }
            }

            chanList.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, values, false);
            return dynamicList;
        }

        /// <summary>
        /// Adds the additional commands that are necessary when this BoxElement is deleted.
        /// e.g. remove references or set stuff in the pin watcher
        /// </summary>
        public override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
        {
            // when elements were deleted (most likely) remove its reference from all adjust sources
            BoxElement parent = getDevice();
            // A source without a device has no sensors to clean up.
            if (parent != null)
            {
                List<AnalogInputSource> aisources = parent.getBoxElementList<AnalogInputSource>();
                foreach (AnalogInputSource ais in aisources)
                {
                    // avoid unnecessary work or does it happen below
                    if (ais.GANames == null || !ais.GANames.Contains(mName))
                        continue;

                    // When this group is a sensor's only group, its list is set to null rather
                    // than emptied.
                    if (ais.GANames.Count == 1)
                    {
                        commandList.Add(new CmdValueChanged(ais, "GANames", ais.GANames, null));
                    }
                    else
                    {
                        // A clone is edited so the command holds both the old and new lists and
                        // the change can be undone.
                        GroupAdjustNamesList newGroups = (GroupAdjustNamesList)ais.GANames.Clone();
                        if (newGroups.Remove(mName))
                        {
                            commandList.Add(new CmdValueChanged(ais, "GANames", ais.GANames, newGroups));
                        }
                    }
                }
            }

            base.addCommandsOnDelete(commandList, selectedElements);
        }

        /// <summary>
        /// Gets or sets the edge.
        /// </summary>
        /// <value>The edge.</value>
        [Filter]
        [DefaultValue(EdgeType.Rising)]
        [TypeConverter(typeof(EnumDesc))]
        [Description("Define the signal edge on which the source channel triggers the adjustment...")]
        [Category("Channel properties")]
        public EdgeType Edge
        {
            get { return mEdge; }
            set { this.SetValue(ref mEdge, value, DeviceConfigPart.SensorConfig); }
        }

        /// <summary>
        /// Gets the adjusted sensors
        /// </summary>
        /// <returns></returns>
        internal List<MeasurementSourceBase> GetActiveSensors()
        {
            // Matching uses the current name.
            return GetActiveSensors(Name);
        }

        /// <summary>
        /// Notes that the name of the pl group adjustment source has changed so that all references to the old name are replaced with the new name.
        /// </summary>
        /// <param name="oldName">Old name.</param>
        /// <param name="newName">New name.</param>
        internal void handleNameChange(string oldName, string newName)
        {
            // This is called with the old name, before sensors are relinked, so that sensors still
            // holding the old name are found.
            List<MeasurementSourceBase> analogSensors = GetActiveSensors(oldName);
            for (int i = analogSensors.Count - 1; i >= 0; i--)
            {
                MeasurementSourceBase analogInputSource = analogSensors[i];
                GroupAdjustNamesList groups = analogInputSource.GANames;
                // Each sensor's list is edited in place, not through a command.
                groups.Remove(oldName);
                groups.Add(newName);
            }
        }

        /// <summary>
        /// The name "active" here only means referencing the group; the IsMarkedAsActive flag is
        /// not checked. With no device, an empty list is returned.
        /// </summary>
        private List<MeasurementSourceBase> GetActiveSensors(string gaName)
        {
            // remove inactive and those that don't reference this one
            BoxElement device = getDevice();
            if (device == null)
            {
                return new List<MeasurementSourceBase>();
            }

            List<MeasurementSourceBase> analogSensors = device.getBoxElementList<MeasurementSourceBase>();
            for (int i = analogSensors.Count - 1; i >= 0; i--)
            {
                MeasurementSourceBase analogInputSource = analogSensors[i];
                GroupAdjustNamesList groups = analogInputSource.GANames;
                if (groups == null || !groups.Contains(gaName))
                {
                    // The list is walked backwards so removing an entry does not shift items that
                    // are still to be checked.
                    analogSensors.RemoveAt(i);
                }
            }
            return analogSensors;
        }

        /// <summary>
        /// Checks if containing active sensors in the source.
        /// </summary>
        /// <returns></returns>
        public bool containsActiveSensors()
        {
            List<MeasurementSourceBase> analogSensors = GetActiveSensors();
            return analogSensors.Count > 0;
        }
    }
}

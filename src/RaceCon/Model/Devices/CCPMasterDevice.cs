/*
 * Runs a CCP master device on a logger. It reads its CCP settings from an A2L proxy and writes one
 * device row, one DAQ row per DAQ source and one channel row per child channel into shared
 * configuration tables. The caller's device, DAQ and channel counters are passed by ref so that
 * devices can be written one after another. CheckMasterDeviceChannels groups channels by rate
 * index and tests each against a DAQ list built from the same configuration. When projects older
 * than mRCVersion2_1_0_0 are loaded, old CCPMasterCondition children are turned into
 * condition-source evaluations and a combination on the logger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using GardeVik;
using App.Properties;
using RaceCon.A2L;
using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Devices
{
    public sealed class CCPMasterDevice : MasterDeviceBase
    {
        private const string CANINT = "CANINT";
        private const string STATIONADDRESS = "STATIONADDRESS";
        private const string Cond1Adr = "Cond1_Adr";
        private const string Cond1Val = "Cond1_Val";
        private const string Cond1Size = "Cond1_size";
        private const string Cond1Op = "Cond1_Op";
        private const string Cond2Adr = "Cond2_Adr";
        private const string Cond2Val = "Cond2_Val";
        private const string Cond2Size = "Cond2_size";
        private const string Cond2Op = "Cond2_Op";
        private const string CondComb_Op = "CondComb_Op";
        /// <summary>
        /// Table keys this device may write: the base commands plus the eleven CCP-specific keys,
        /// filled once in the static constructor.
        /// </summary>
        internal static readonly HashSet<string> SupportedCommands;
        /// <summary>
        /// Read by the condition migration. It decides whether a single evaluation is linked
        /// directly and which operator the combination gets.
        /// </summary>
        private BooleanOp mConditionsOp;

        /// <summary>
        /// During migration the member is cast to int and handed to ConditionSourceCombination, so
        /// the member order matters.
        /// </summary>
        public enum BooleanOp
        {
            [Description("none")]
            None,
            [Description("and")]
            And,
            [Description("or")]
            Or,
            [Description("xor")]
            Xor

        }


        /// <summary>
        /// Copies BaseCmds first so the base keys stay valid, then adds the CANINT, STATIONADDRESS,
        /// condition and combination keys.
        /// </summary>
        static CCPMasterDevice()
        {
            SupportedCommands = new HashSet<string>(BaseCmds);
            SupportedCommands.Add(CANINT);
            SupportedCommands.Add(STATIONADDRESS);
            SupportedCommands.Add(Cond1Adr);
            SupportedCommands.Add(Cond1Val);
            SupportedCommands.Add(Cond1Size);
            SupportedCommands.Add(Cond1Op);
            SupportedCommands.Add(Cond2Adr);
            SupportedCommands.Add(Cond2Val);
            SupportedCommands.Add(Cond2Size);
            SupportedCommands.Add(Cond2Op);
            SupportedCommands.Add(CondComb_Op);
        }

        public CCPMasterDevice()
        {

        }

        /// <summary>
        /// Creates a CCP master device with the given name and A2L file.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="a2lFilename">The A2L file name.</param>
        internal CCPMasterDevice(String name, String a2lFilename)
            : base(name, a2lFilename)
        {

           
        }


        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.mst_dev_ccp;
        }

        public override string DefaultCharName
        {
            get { return "CfgMat_CcpMr_CHAN_DEFAULT"; }
        }

        public override string TimeoutCharName
        {
            get { return "CfgMat_CcpMr_CHAN_TIMEOUT"; }
        }

        /// <summary>
        /// Writes the device row at deviceIdx, then one DAQ row per entry of config.DAQSources
        /// starting at daqIdx, then one row per channel starting at chnIdx. Each counter is
        /// advanced by ref, so the next device continues after these rows.
        /// </summary>
        protected internal override void CreateConfiguration(IList<ChannelMasterDevice> channels, IDictionary<string, CfgMatData> cfgValues, ref uint deviceIdx, ref uint daqIdx, ref uint chnIdx)
        {
            var config = GetDeviceConfiguration() as CCPConfiguration;

            cfgValues[ACTIVE].Values[deviceIdx] = Active ? 1u : 0u;
            cfgValues[BIGENDIAN].Values[deviceIdx] = ByteOrder == ByteOrders.BigEndian ? 1u : 0u;
            // The first CAN ID in CCPCanIDs goes to the command key and the second to the
            // command-return key.
            cfgValues[CMD_CANID].Values[deviceIdx] = config.CCPCanIDs[0];
            cfgValues[CMDRET_CANID].Values[deviceIdx] = config.CCPCanIDs[1];
            cfgValues[CANINT].Values[deviceIdx] = InterfaceIndex;
            cfgValues[STARTDELAY].Values[deviceIdx] = StartDelayTime;
            cfgValues[STATIONADDRESS].Values[deviceIdx] = config.StationAddress;
            
           

            // Only the first condition is used. A linked condition channel gives its address, its
            // byte width and operator code 2. Without one, all three are 0. The condition value
            // and every second-condition and combination key are set to zero either way.
            var condChn = LinkedConditionChannel;
            cfgValues[Cond1Adr].Values[deviceIdx] = condChn?.Address ?? 0u;
            cfgValues[Cond1Size].Values[deviceIdx] = condChn?.getDataWidthInBytes() ?? 0;
            cfgValues[Cond1Op].Values[deviceIdx] = condChn != null ? 2u : 0u; //0:off(only Cond1),1:"==",2:"!="
            cfgValues[Cond1Val].Values[deviceIdx] =
                cfgValues[CondComb_Op].Values[deviceIdx] =
                cfgValues[Cond2Adr].Values[deviceIdx] =
                cfgValues[Cond2Size].Values[deviceIdx] =
                cfgValues[Cond2Op].Values[deviceIdx] =
                cfgValues[Cond2Val].Values[deviceIdx] = 0.0;

            // Holds the first DAQ row of this device before the loop moves daqIdx. A channel's
            // rate index is added to it, so DAQ rows must follow DAQSources order. Example: daqIdx
            // is 4 on entry and a channel has rate 2, so CHAN_DAQ is 6.
            uint idx = daqIdx;
            // write DAQ table
            for (int daqIndex = 0; daqIndex < config.DAQSources.Count; ++daqIndex)
            {
                CCPConfiguration.DAQSource dataDaq = config.DAQSources[daqIndex];

                cfgValues[DAQ_MRID].Values[daqIdx] = deviceIdx;
                cfgValues[DAQ_ID].Values[daqIdx] = dataDaq.Source;
                cfgValues[DAQ_CANID].Values[daqIdx] = dataDaq.CanID;
                cfgValues[DAQ_EVT_CHAN].Values[daqIdx] = dataDaq.Number;
                cfgValues[DAQ_EVT_PRESC].Values[daqIdx] = dataDaq.Rate;
                cfgValues[DAQ_ODT_NUM].Values[daqIdx] = dataDaq.Length;

                ++daqIdx;
            }

            // Write channel table
            for (int channelIndex = channels.Count - 1; channelIndex >= 0; --channelIndex)
            {
                ChannelMasterDevice channel = channels[channelIndex];

                cfgValues[CHAN_ADR].Values[chnIdx] = channel.GetA2LAddress();
                cfgValues[CHAN_ADEXTR].Values[chnIdx] = channel.GetAddressExtension();
                // When UseTimeout is false, both the default value and the timeout are written as
                // uint.MaxValue.
                cfgValues[CHAN_DEFAULT].Values[chnIdx] = channel.UseTimeout ? channel.DefaultValue : uint.MaxValue;
                cfgValues[CHAN_TIMEOUT].Values[chnIdx] = channel.UseTimeout ? channel.Timeout : uint.MaxValue;
                cfgValues[CHAN_SIZE].Values[chnIdx] = channel.getDataWidthInBytes();
                cfgValues[CHAN_DAQ].Values[chnIdx] = idx + channel.Rate;

                channel.Index = chnIdx++;
            }

            // The device keeps its row in Index before the counter moves on.
            this.Index = deviceIdx++;
        }

        /// <summary>
        /// Checks the master device to prepare the logger configuration. The Daq chain assignment is done here.
        /// One logger device  owns more than one data acquisition packages (DAQ). This package can
        /// contain several channels but must be in the same grid. If there is no possibility to add the
        /// actual channel to an existent DAQ package a new one will be created. 
        /// </summary>
        /// <param name="returnOnFirstError">if set to <c>true</c> [return on first error].</param>
        /// <param name="logErrors">if set to <c>true</c> [log errors].</param>
        /// <param name="changedChannels">The changed channels.</param>
        /// <param name="newRate">The new rate.</param>
        /// <param name="numCHNs">The num CHNS.</param>
        /// <param name="numDAQs">The num daqs.</param>
        /// <returns></returns>
        public override bool CheckMasterDeviceChannels(bool returnOnFirstError, bool logErrors, List<ChannelMasterDevice> changedChannels, string newRate, out int numCHNs, out int numDAQs)
        {
            int measurementIndex;
            // Both counts may be only partly filled if the method returns early.
            numCHNs = numDAQs = 0;

            List<ChannelMasterDevice> channels = getDirectBoxElementList<ChannelMasterDevice>();
            var project = GetDeviceConfiguration() as CCPConfiguration;
            // Channels listed in changedChannels are checked against the rate named by newRate
            // instead of their own Rate.
            var newIndex = project.GetIndexFromMeasurementRateShortName(newRate);
            var tmpCCPChannelList = new Dictionary<int, List<ChannelWidthCCP>>();

            foreach (var chn in channels)
            {
                int rateIndex = chn.Rate;
                if (null != changedChannels && -1 != changedChannels.IndexOf(chn))
                {
                    rateIndex = newIndex;
                }

                // Channels with a negative rate index are left out entirely and not counted.
                if (rateIndex >= 0)
                {
                    // A rate index past the last DAQ source is an error. The channel is skipped,
                    // or the method returns false at once when returnOnFirstError is set.
                    if (rateIndex >= project.DAQSources.Count)
                    {
                        if (logErrors)
                        {
                            MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strInvalidMeasRate, chn);
                        }

                        if (!returnOnFirstError)
                        {
                            continue;
                        }

                        return false; // return because latest rate and an error appeared
                    }

                    List<ChannelWidthCCP> values;
                    // Groups channels by rate index, creating each group's list on first use.
                    if (!tmpCCPChannelList.TryGetValue(rateIndex, out values))
                    {
                        values = new List<ChannelWidthCCP>();
                        tmpCCPChannelList[rateIndex] = values;
                    }

                    values.Add(new ChannelWidthCCP(chn.getDAQEntryWidthInByte(), chn));
                    ++numCHNs;
                }
            }

            // One DAQ is counted per distinct rate index. Example: channels with rates 0, 0 and 2
            // give numCHNs 3 and numDAQs 2.
            numDAQs += tmpCCPChannelList.Count;

            // Now add the list of channel grouped by rateindex into possible DAQ-Lists.
            MeasuringDeviceController.DAQList daqList = new MeasuringDeviceController.DAQList(project);
            // Adds each grouped channel to a DAQ list built from the configuration. A channel that
            // does not fit logs a warning. The method then returns false only when
            // returnOnFirstError is set, and otherwise still returns true.
            foreach (var pair in tmpCCPChannelList)
            {
                int rateIndex = pair.Key;
                List<ChannelWidthCCP> values = pair.Value;

                foreach (var value in values)
                {
                    if (!daqList.AddMeasurement(value.Channel, out measurementIndex, rateIndex, true))
                    {
                        if (logErrors)
                        {
                            MessageModel.AddLogMessage(LogLevel.Warning, "Channel does not fit into grid " + value.Channel.RateStr + ".", this);
                        }

                        if (returnOnFirstError)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the CCP device configuration.
        /// </summary>
        /// <returns></returns>
        public override DeviceConfiguration GetDeviceConfiguration()
        {

            // Returns null when no A2L proxy exists yet. Otherwise it returns the first
            // CCPConfiguration among the proxy's configurations, or null if there is none.
            var provider = mA2LDataProvider;

            if (provider == null)
                return null;

            var config = mA2LDataProvider.DeviceConfigurations.FirstOrDefault(x => x is CCPConfiguration);

            return config;
        }

        /// <summary>
        /// Gets a <see cref="PropertyDescriptorCollection" /> to be used as source when printing this element.
        /// If NULL is returned the properties reported by the object implementing <see cref="IPrintable" /> are used.
        /// </summary>
        /// <returns>A <see cref="PropertyDescriptorCollection" />, which can be NULL</returns>
        public override PropertyDescriptorCollection getPrintProperties()
        {
            PropertyDescriptorCollection propDescColl = base.getPrintProperties();

            // Walks backwards so that RemoveAt does not shift entries not yet visited. Every
            // property named "EPK" is removed.
            for (Int32 i = propDescColl.Count - 1; i >= 0; --i)
            {
                PropertyDescriptor propDesc = propDescColl[i];
                if (propDesc.Name == "EPK")
                {
                    propDescColl.RemoveAt(i);
                    continue;
                }

            }

            return propDescColl;
        }

        /// <summary>
        /// Used for HTML representation.
        /// </summary>
        /// <param name="htmlRepresentation"></param>
        public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
        {
            base.getHTMLRepresentation(htmlRepresentation);
            // Appends a six-column table after the base output. It lists the channels visible in
            // the data view, sorted by boxElementCompare.
            htmlRepresentation.Append("<br><div>" + App.Properties.Resources.strHTMLTableStart);

            htmlRepresentation.Append(BoxElement.buildHTMLTableHeader(new String[]
                            {
                            "Name",
                            "Size",
                            "Grid",
                            "Timeout",
                            "Default value",
                            "Description"
                            }));

            // Sort the signals by name
            var myChannels = BoxElement.removeInvisibleObjectsForGUI<ChannelCCP>(VisibilityType.DataView, getDirectBoxElementList<ChannelCCP>());
            myChannels.Sort(boxElementCompare);

            foreach (ChannelCCP channel in myChannels)
            {
                // Channels with a negative rate are left out. Channels whose data is hidden keep
                // their name cell, but their other cells are empty.
                if (channel.Rate >= 0)
                {
                    bool showContent = channel.isDataVisible();
                    htmlRepresentation.Append(BoxElement.buildHTMLTableRow(new String[]
                        {
                          channel.getHTMLNameRepresentation(),
                          showContent ? channel.getDataWidthInBytes().ToString() : String.Empty,
                          showContent ? channel.RateStr : String.Empty,
                          showContent ? channel.TimeoutStr : String.Empty,
                          showContent ? channel.DefaultValueStr : String.Empty,
                          showContent ? channel.Description : String.Empty
                        }));
                }
            }

            htmlRepresentation.Append("</table></div><br>");
        }

        protected internal override void RebuildA2LRefs(Boolean deserializing, DevicePids pid, string a2LFilename)
        {
            // The proxy is created only once, while none exists yet. Later calls keep the existing
            // proxy.
            if (mA2LDataProvider == null)
            {
                var type = DeviceConfigurationType.CCP;
                // For the CCP-Device, we always need the CCP-part of the A2l file.
                mA2LDataProvider = Device.CreateA2LProxy(a2LFilename, type, Name, A2LContent.Interfaces, true);
            }
        }

        protected internal override void CreateResourcesFromA2L(DevicePids pid)
        {
            // Builds the child channels as ChannelCCP from the A2L content.
            CreateMasterChannels<ChannelCCP>(pid);
        }

        protected internal override Boolean IsA2LSupported(String fileName)
        {
            // Asks which interfaces the file offers and tests the CCP flag bitwise.
            DeviceConfigurationType supportedInterfacesType = ValreRexFactory.GetInterfaces(fileName, DeviceConfigurationType.CCP);

            if ((supportedInterfacesType & DeviceConfigurationType.CCP) > 0)
                return true;

            // If the CCP flag is missing, tells the user which file lacks the CCP configuration
            // and rejects it.
            TaskDialog.MessageBox(TaskDialog.MainFormHandle, System.Windows.Forms.Application.ProductName, App.Properties.Resources.strUpdateMasterDeviceFailed,
                        String.Format(App.Properties.Resources.strMissingMasterDeviceConfig, Path.GetFileName(fileName), App.Properties.Resources.strCCP),
                        TaskDialogButtons.Ok, SysIcons.Information);
            return false;
        }

        /// <summary>
        /// Checks the project for load errors that occurred while deserializing the project file.
        /// </summary>
        /// <returns>True if the project was changed.</returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool changed = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Adds a BaseChannelRef child when none exists, giving it a new Id if its Id is empty.
            // This counts as a change.
            if (getDirectBoxElement<BaseChannelRef>() == null)
            {
                BaseChannelRef baseChannel = new BaseChannelRef();
                if (baseChannel.Id == sId.Empty)
                    baseChannel.Id = getNewId();
                baseChannel.Parent = this;
                mChildElements.Add(baseChannel);
                changed = true;
            }

            // Projects written before mRCVersion2_1_0_0 still hold CCPMasterCondition children.
            // They are migrated into the logger's condition sources.
            if (versionLastWritten < mRCVersion2_1_0_0)
            {
                Platform logger = parentElement.getDevice() as Platform;

                // It should never be null because the
                // master device shouldn't be imported,
                // without a logger
                if (logger != null)
                {
                    changed |= migrateToConditionSource(logger);
                }
            }

            return changed;
        }

        /// <summary>
        /// Conditions operator
        /// </summary>
        /// <value>
        /// The operator.
        /// </value>
        [Browsable(false)]
        [DefaultValue(BooleanOp.None)]
        public BooleanOp ConditionsOperator
        {
            // The setter assigns the field directly, unlike the SetValue setters used elsewhere.
            get { return mConditionsOp; }
            set { mConditionsOp = value; }
        }

        /// <summary>
        /// Migrates the CCP master condition to the condition source.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns>True, if the project should be saved</returns>
        private bool migrateToConditionSource(Platform logger)
        {
            // Returns true only when at least one master condition was found. In that case the
            // first two are migrated and every CCPMasterCondition child is then removed, from last
            // to first.
            var changed = false;
            List<CCPMasterCondition> conds = getDirectBoxElementList<CCPMasterCondition>();

            if (conds.Count > 0)
            {
                var destContainer = logger.getDirectBoxElement<ConditionSourceContainer>();
                migrateFromMasterCondition(destContainer, conds[0], conds[1]);

                //delete master conditions
                for (int i = conds.Count - 1; i >= 0; --i)
                {
                    mChildElements.Remove(conds[i]);
                }

                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Migrates from CCP master condition to <see cref="ConditionSourceContainer"/>.
        /// That consists of a Condition source evaluation and a Combination.
        /// </summary>
        /// <param name="dstContainer">The target condition source container.</param>
        /// <param name="masterCond1">The master cond1.</param>
        /// <param name="masterCond2">The master cond2.</param>
        private void migrateFromMasterCondition(ConditionSourceContainer dstContainer, CCPMasterCondition masterCond1, CCPMasterCondition masterCond2)
        {
            // Maps the four comparison operators one to one. Any other value throws
            // NotSupportedException.
            ConditionSourceEvaluation.Operators toOperator(CCPMasterCondition.ComparisonOp srcOp)
            {
                switch (srcOp)
                {
                    case CCPMasterCondition.ComparisonOp.Greater:
                        return ConditionSourceEvaluation.Operators.Greater;
                    case CCPMasterCondition.ComparisonOp.GreaterSame:
                        return ConditionSourceEvaluation.Operators.GreaterAs;
                    case CCPMasterCondition.ComparisonOp.Smaller:
                        return ConditionSourceEvaluation.Operators.Smaller;
                    case CCPMasterCondition.ComparisonOp.SmallerSame:
                        return ConditionSourceEvaluation.Operators.SmallerAs;
                    default:
                        throw new NotSupportedException(srcOp.ToString());
                }
            };

            // Nothing is created when the first condition has no linked channel.
            Channel linkedChn1 = masterCond1.getLinkedElement<Channel>();
            if (linkedChn1 == null)
                return;

            //create evaluation
            var value1 = masterCond1.Value;
            // Builds an evaluation named after the device with a "_cond1" suffix. It uses the old
            // threshold and mapped operator, gives its output pin a new Id, and reuses the master
            // condition's Id for its channel reference.
            ConditionSourceEvaluation eval1 = new ConditionSourceEvaluation(String.Format("{0}_cond1", mName.BuildValidIdentifier()), value1, toOperator(masterCond1.Operator), 0u);
            var evalSource1 = eval1.getDirectBoxElement<PinChannelMsi>();
            evalSource1.Id = getNewId();
            //and link
            var condChnRef = eval1.getDirectBoxElement<ConditionChannelRef>();
            condChnRef.Id = masterCond1.Id;
            eval1.Parent = dstContainer;
            dstContainer.ChildElements.Add(eval1);
            // A single evaluation is linked straight to the device only when the combination
            // operator is None.
            if (mConditionsOp == BooleanOp.None)
                LinkedConditionChannel = evalSource1;

            // When the second condition has no linked channel, migration ends after the first
            // evaluation.
            Channel linkedChn2 = masterCond2.getLinkedElement<Channel>();
            if (linkedChn2 == null)
                return;

            //create evaluation
            var value2 = masterCond2.Value;
            ConditionSourceEvaluation eval2 = new ConditionSourceEvaluation(String.Format("{0}_cond2",mName.BuildValidIdentifier()), value2, toOperator(masterCond2.Operator), 0u);
            var evalSource2 = eval2.getDirectBoxElement<PinChannelMsi>();
            evalSource2.Id = getNewId();
            //and link
            condChnRef = eval2.getDirectBoxElement<ConditionChannelRef>();
            condChnRef.Id = masterCond2.Id;
            eval2.Parent = dstContainer;
            dstContainer.ChildElements.Add(eval2);

            // create combination
            var cond = new ConditionSourceCombination(String.Format("{0}_comb", mName.BuildValidIdentifier()), eval1, eval2, (int)mConditionsOp);
            cond.Parent = dstContainer;
            dstContainer.ChildElements.Add(cond);

            //link to device channel;
            LinkedConditionChannel = cond.getDirectBoxElement<Channel>();
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Lets an import visitor dispatch on the CCP master device type.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Pairs a channel with its DAQ entry width in bytes.
        /// </summary>
        internal struct ChannelWidthCCP : IComparable<ChannelWidthCCP>
        {
            internal uint Width;
            internal ChannelMasterDevice Channel;

            internal ChannelWidthCCP(uint width, ChannelMasterDevice channel)
            {
                Width = width;
                Channel = channel;
            }

            /// <summary>
            /// The operands are swapped so that sorting puts the widest entries first. Example:
            /// widths 1, 4 and 2 sort to 4, 2, 1.
            /// </summary>
            int IComparable<ChannelWidthCCP>.CompareTo(ChannelWidthCCP other)
            {
                // Use descending sorting because of easy DAQ list distributing
                return other.Width.CompareTo(Width);
            }
        }
    }
}

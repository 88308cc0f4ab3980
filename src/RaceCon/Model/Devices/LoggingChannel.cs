using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using TaskDialogButtons = RaceCon.GuiLayer.TaskDialogButtons;

namespace RaceCon.Model.Devices
{
    [XmlType("BaseLoggingChannel")]
    public abstract class LoggingChannel : LoggingChannelBase
    {
        /// <summary> The tele mode kept for export. </summary>
        private TeleModes mExTeleMode = TeleModes.None;

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public LoggingChannel() { }

        /// <summary>
        /// Create instance of this type by adding channel to BoxModel.
        /// </summary>
        /// <param name="channel"></param>
        private protected LoggingChannel(Channel channel)
            : base(channel)
        {
        }

        /// <summary> Datadefinition for the Telemode. </summary>
        public sealed class TeleModeConverter : TypeConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                // The drop-down list of telemetry modes is offered for one LoggingChannel, or for
                // a non-empty multi-selection that holds only LoggingChannels. A single other
                // element in the selection turns the list off.
                if (context != null)
                {
                    if (context.Instance is LoggingChannel)
                    {
                        return true;
                    }
                    else if (context.Instance is System.Array)
                    {
                        System.Array arr = context.Instance as System.Array;
                        if (arr.GetLength(0) > 0)
                        {
                            System.Collections.IEnumerator enumerator = arr.GetEnumerator();
                            LoggingChannel loggingChannel = null;
                            while (enumerator.MoveNext())
                            {
                                loggingChannel = enumerator.Current as LoggingChannel;
                                if (loggingChannel == null)
                                    return false;
                            }
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Delete-Request for this ,which can be cancelled, accepted or refused.
        /// </summary>
        /// <param name="selectedElements"></param>
        /// <returns></returns>
        protected internal sealed override DialogResult onHandleDelete(BoxElementList selectedElements)
        {
            // The user is asked only when deleting this channel would leave a telemetry channel
            // behind. No telemetry device, no link, or a linked channel without telemetry all skip
            // the question.
            TelemetryFM40 tel = getVehicle()?.getDirectBoxElement<TelemetryFM40>();
            // If the telemetry device itself, or the linked source channel, is being deleted
            // anyway, there is nothing left to ask about.
            if (tel == null || selectedElements.containsParent(tel))
            {
                // DeviceManager contains no Telemetry or 
                // it is part of elements to be deleted
                return DialogResult.None;
            }

            Channel rec = getLinkedChannel();
            if (rec == null || selectedElements.containsParent(rec))
            {
                // Recording Channel is not linked or linked element 
                // is part of elements to be deleted
                return DialogResult.None;
            }

            TelemetryChannel telChn = rec.getLinkedElement<TelemetryChannel>();
            if (telChn == null)
            {
                // Telemetry channel is not part of linked elements; 
                // e.g. the linked channel belongs to Select Group
                return DialogResult.None;
            }

            // if not unit test show message
            if (!UnitTestDetector.IsRunningFromUnitTest)
            {
                // Under unit tests the dialog is skipped and Yes is assumed, so the telemetry
                // channel is deleted along with this one.
                return GuiLayer.TaskDialog.MessageBox(Resources.strDeleteTelemetryChannelMain,
                                                              Resources.strDeleteTelemetryChannelContent,
                                                              TaskDialogButtons.YesNo,
                                                              SysIcons.Question);
            }

            // if unit test return "YES" as result
            return DialogResult.Yes;
        }

        /// <summary>
        /// Indicates if the element can receive bulk delete requests.
        /// </summary>
        /// <returns>Bool.</returns>
        protected internal sealed override bool supportsHandleDelete()
        {
            // Only channels with active telemetry take part in the delete question.
            return TeleMode != TeleModes.None;
        }

        /// <summary>
        /// Add commands related to delete operation of all selected elements and put result in cmdList.
        /// </summary>
        /// <param name="commandList">A list of <see cref="ICmd"/>s, which shall contain the commands.</param>
        /// <param name="selectedElements">A <see cref="ElemenList"/>, containing the currently selected elements.</param>
        /// <exception cref="System.NotSupportedException">Thrown if <see cref="BoxElement.HandleDeleteResult"/> is <see cref="DialogResult.Cancel"/>.</exception>
        public override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
        {
            // Check "Handle Delete" results and generate corresponding
            // commands to be added onto given commandList
            switch (BoxElement.HandleDeleteResult)
            {
                case DialogResult.Cancel:
                    // A cancelled delete question aborts the whole delete; callers are expected to
                    // catch this exception.
                    throw new System.NotSupportedException();

                case DialogResult.Yes:
                    TelemetryFM40 tel = getParent<PlatformLogger>().GetTelemetry(false);
                    if (tel != null && !selectedElements.Contains(tel))
                    {
                        // Add Commands for Telemetry Channel
                        Channel rec;
                        TelemetryChannel trc = getTelemetryChannel(tel, out rec);
                        if ((trc != null) && !selectedElements.Contains(trc))
                        {
                            trc.addCommandsOnDelete(commandList, selectedElements);
                            // The telemetry channel is added to the selection so that other
                            // selected channels sharing it do not queue its delete commands a
                            // second time.
                            selectedElements.Add(trc);
                        }
                    }
                    break;

                case DialogResult.No:
                    // Add no additional Commands
                    break;
            }
            base.addCommandsOnDelete(commandList, selectedElements);
        }

        /// <summary>
        /// Gets the filter type of this instance.
        /// </summary>
        /// <returns>A value from the enum <see cref="FilterElementType" />.</returns>
        public override FilterElementType getFilterType()
        {
            return FilterElementType.LoggingChannel;
        }

        /// <summary>
        /// Retrieve smal (16x16) version of 2S image.
        /// </summary>
        /// <returns>Small image</returns>
        public override Image getImageSmall2D()
        {
            return Resources.logging_channel;
        }

        /// <summary>
        /// Gets the ex tele mode.
        /// </summary>
        /// <value>
        /// The ex tele mode.
        /// </value>
        [XmlAttribute]
        [DefaultValue(TeleModes.None)]
        public TeleModes ExTeleMode { get { return mExTeleMode; } set { mExTeleMode = value; } }

        /// <summary>
        /// Gets and sets if Channel is export and export settings are saved.xt
        /// </summary>
        /// <value>
        /// True if export channel otherwise false
        /// </value>
        [XmlIgnore]
        public override bool IsExport
        {
            get
            {
                return base.IsExport;
            }

            set
            {
                // prepare for export determined by bool isExport
                if (value)
                {

                    // we need the true TeleMode - the property 
                    // TeleMode wouldn't do
                    try
                    {
                        // The deserializing state is set around this read. The comment above says
                        // TeleMode alone would not give the true mode here; the finally block
                        // always clears the state again, even if the read throws.
                        BoxElement.setDeserializingState(true);
                        mExTeleMode = TeleMode;
                    }
                    finally
                    {
                        BoxElement.setDeserializingState(false);
                    }
                }
                else
                {
                    mExTeleMode = TeleModes.None;

                }
                // mExTeleMode must be set before the base flag changes, so that code reacting to
                // IsExport already sees the export mode.
                base.IsExport = value; // set IsExport at the very end.
            }
        }

        /// <summary>
        /// Gets the name of the channel.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [Filter]
        [ReadOnly(true)]
        [Category("Channel properties")]
        [Description("The name of the channel.")]
        public override string Name
        { get { return base.Name; } set { if (value == mName) { return; } mName = value; if (BoxElement.IsDeserializing) return; changedBoxElementName(this); configurationChanged(); } }

        /// <summary>
        /// Gets the reccord channel's telemode.
        /// </summary>
        /// <value>
        /// The tele mode.
        /// </value>
        [XmlIgnore]
        [Print]
        [Filter]
        [Category("Channel properties")]
        [DisplayName("Telemetry")]
        [TypeConverter(typeof(SortedEnumDesc))]
        [Description("Mode of telemetry")]
        public sealed override TeleModes TeleMode
        {
            get
            {
                TelemetryFM40 tele = getParent<PlatformLogger>()?.GetTelemetry(true);
                if (tele == null) { return TeleModes.None; }
                return getTelemetryChannel(tele, out Channel chan)?.TeleMode ?? TeleModes.None;
            }
            set
            {
                // While a project is loading, TeleMode is ignored, because the telemetry channels
                // are restored from their own saved data.
                if (BoxElement.IsDeserializing) return;
                TelemetryFM40 tele = getParent<PlatformLogger>()?.GetTelemetry(true);
                if (tele == null) return;

                TelemetryChannel teleChl = getTelemetryChannel(tele, out Channel recChn);
                TeleModes oldTeleMode = teleChl?.TelemetryMode ?? TeleModes.None;

                // Switching from None to a mode creates a telemetry channel in the telemetry group
                // and links it to the source channel. This needs both a linked source channel and
                // an existing telemetry group; without them nothing is created.
                if (oldTeleMode == TeleModes.None)
                {
                    // so far no old value
                    if (value != TeleModes.None && recChn != null)
                    {
                        // but we add one now 
                        // --> create one in Telemetry/TelemetryGroup   
                        BoxElement group = tele.getDirectBoxElement<LoggingGroupTelemetry>();
                        if (group != null)
                        {
                            teleChl = new TelemetryChannel(recChn, value);
                            group.AddBoxElement(new[] { teleChl });
                            addLink(teleChl, recChn);
                        }
                    }
                }
                else
                {
                    // so far we have some channel
                    if (value == TeleModes.None)
                    {
                        // then we remove it 
                        teleChl.getParent<LoggingGroupTelemetry>()?.removeBoxElement(new[] { teleChl });
                    }
                    else
                    {
                        teleChl.TelemetryMode = value;
                    }
                }
                // The value-changed notice is raised even when the setter changed nothing, so
                // views refresh either way.
                changedBoxElementValue(this);
            }
        }

        /// <summary>
        /// Gets the telemetry channel.
        /// </summary>
        /// <param name="tele">The telemetry.</param>
        /// <param name="refChannel">The reference channel.</param>
        /// <returns></returns>
        private TelemetryChannel getTelemetryChannel(TelemetryFM40 tele, out Channel refChannel)
        {
            refChannel = getRefElement<Signals.Channel>();
            // A source channel may be linked to telemetry channels on several devices; only the
            // one under this telemetry device counts.
            return refChannel?.getLinkedElements<TelemetryChannel>().FirstOrDefault(x => x.getParent<TelemetryFM40>() == tele);
        }

        /// <summary>
        /// Gets the table value.
        /// </summary>
        /// <param name="column">The log column.</param>
        /// <param name="isDataVisible">if set to <c>true</c> [is data visible].</param>
        /// <returns>String.</returns>
        public override string GetTableValue(LogColumn column, bool isDataVisible)
        {
            switch (column)
            {
                case LogColumn.GroupName:
                    return Parent?.Name;

                case LogColumn.Logged:
                    var parentGroup = Parent as LoggingGroupC60ECU;
                    if (parentGroup != null)
                        return parentGroup.Logged.ToString();
                    break;

                case LogColumn.Name:
                    return NameTable;

                case LogColumn.Source:
                    return DeviceName;

                case LogColumn.RateTrueRate:
                    // Data columns stay empty when isDataVisible is false. Group, name, source,
                    // pretrigger and description are always filled.
                    return isDataVisible ? getCombinedRateString() : string.Empty;

                case LogColumn.ConditionSource:
                    return isDataVisible ? getConditionSourceName() : string.Empty;

                case LogColumn.Condition:
                    return isDataVisible ? getConditionName() : string.Empty;

                case LogColumn.Pretrigger:
                    return GetPreTriggerTableValue();

                case LogColumn.Telemetry:
                    return isDataVisible ? EnumDesc.GetDescription(TeleMode) : string.Empty;

                case LogColumn.Datatype:
                    if (!isDataVisible || LinkedChannel == null)
                        return string.Empty;
                    return EnumDesc.GetDescription(LinkedChannel.DataType);

                case LogColumn.Description:
                    return LinkedChannel?.Description ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Compares the combined rate string of this channel with the one of the given channel.
        /// </summary>
        /// <param name="loggingChannel">The logging channel to compare with.</param>
        /// <returns>Result of the logical string comparison.</returns>
        public sealed override int CompareRateStringTo(LoggingChannelBase loggingChannel)
        {
            // The comparison is logical, so a digit run is compared as a number, e.g. "5 ms" sorts
            // before "10 ms".
            return Interop.StrCmpLogicalW(getCombinedRateString(), loggingChannel.getCombinedRateString());
        }

        /// <summary>
        /// Gets the channel referenced by the condition of this channel.
        /// </summary>
        /// <returns>The condition channel or null.</returns>
        internal Channel GetConditionChannel()
        {
            return getDirectBoxElement<LoggingChannelC60.LCConditionRef>()?.Channel;
        }

        #region PlatformLogger

        /// <summary>
        /// Creates the commands for setting a new rate selected in the ui.
        /// </summary>
        public override List<ICmd> SetNewRateFromUi(string newSelectedItem, Channel linkedChannel = null, ushort rateRedFactor = 0)
        {
            var commands = new List<ICmd>();

            SamplingRateTypesLog newRateTypeLog = SamplingRate.getSamplingRateType(newSelectedItem);
            string newRate = SamplingRate.getRate(newRateTypeLog).Name;
            // The rate type is only changed on a LoggingChannelC60; other LoggingChannels get no rate command.
            if (this is LoggingChannelC60 rateChannelC60)
            {
                SamplingRateTypesLog oldRateTypeLog = rateChannelC60.RateTypeLog;
                if (newRateTypeLog != oldRateTypeLog)
                {
                    commands.Add(new CmdValueChanged(this, nameof(LoggingChannelC60.RateTypeLog), oldRateTypeLog, newRateTypeLog));
                }
            }

            //TrueLog
            LoggingChannelC60 channelC60 = this as LoggingChannelC60;
            // The true rate is adjusted only for a C60 channel that has both a condition channel
            // and a link. Otherwise only the rate change is returned.
            if (channelC60 == null || GetConditionChannel() == null || LinkedChannel == null)
                return commands; // there is no condition or information about the 

            // for a condition refchannel, the possible c60 rates are restricted. ( see samplingrate text class )
            // first, get original available logging rates sorted by samplingrate
            var originalRates = getParent<LoggingContainer>().GetAvailableMeasurementRates(new[] { LinkedChannel });
            var compatibleRates = SamplingRate.getCompatibleSamplingRateSubset(originalRates, newRate);

            // far easier than the description on confluence, but same effect: 
            // if the truerate is already within, leave it as is, if it is bad, then first check if setting the new rate as truerate it compatible, if so, take it,
            // otherwise, take the lowest rate of the given rates
            string newTrueLogingRate = SamplingRate.getRate(channelC60.TrueRateTypeLog).Name;
            // A true rate that is still compatible is left as it is. Otherwise the new rate is
            // used when it is in the compatible set, and if not, the first compatible rate. If the
            // set is empty, the true rate is left unchanged.
            if (!compatibleRates.Contains(newTrueLogingRate))
            {
                if (compatibleRates.Contains(newRate))
                {
                    commands.Add(new CmdValueChanged(this, nameof(channelC60.TrueRateTypeLog), channelC60.TrueRateTypeLog, newRateTypeLog));
                }
                else if (compatibleRates.Count > 0)
                {
                    commands.Add(new CmdValueChanged(this, nameof(channelC60.TrueRateTypeLog), channelC60.TrueRateTypeLog, SamplingRate.getSamplingRate(compatibleRates[0]).Type));
                }
            }

            return commands;
        }

        #endregion
    }
}

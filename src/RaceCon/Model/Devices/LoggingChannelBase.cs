using GardeVik.Win32;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Licensing;
using App.Properties;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Base type for all recording channels.
    /// </summary>
    public abstract class LoggingChannelBase : SingleRefChannel
    {

        /// <summary>
        /// The LogColumns for the LoggingChannels.
        /// </summary>
        public enum LogColumn
        {
            /// <summary>
            /// The Description text is the column header; members without one are shown by their
            /// own name. The order of the members sets the column order of the table.
            /// </summary>
            [Description("Group")]
            GroupName,
            Logged,
            Name,
            Source,
            [Description("Rate / True rate")]
            RateTrueRate,
            Timeout,
            [Description("Default Value")]
            DefaultValue,
            [Description("Condition Source")]
            ConditionSource,
            Condition,
            Pretrigger,
            Telemetry,
            Datatype,
            Description
        }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public LoggingChannelBase() { }

        /// <summary>
        /// Create instance of this type by adding channel to BoxModel.
        /// </summary>
        /// <param name="channel"></param>
        private protected LoggingChannelBase(Channel refChannel)
            : base(refChannel)
        {
        }

        /// <summary>
        /// Indicates wether this box element is cutable, copyable and can have influecne on parents.
        /// </summary>
        public sealed override bool ProvidesDataInfos
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates the nature of names for recording channels.
        /// </summary>
        protected sealed override NameUniqueType NameUniqueType
        {
            get { return NameUniqueType.None; }
        }

        /// <summary>
        /// Gets the device configuration part of the recording channels.
        /// </summary>
        /// <returns>The recording configuration part.</returns>
        public sealed override DeviceConfigurationPart getDeviceConfigurationPart()
        {
            return DeviceConfigurationPart.Recording;
        }

        /// <summary>
        /// Serialization-friendly representation of <see cref="MeasurementChannel.LinkedChannel"/>.
        /// The application exclusively sets the measurement channel in the constructor and 
        /// thus there is no use in serializing this property.
        /// </summary>
        /// <value>
        /// Serializable measurement channel.
        /// </value>
        [XmlIgnore]
        public sealed override Channel LinkedChannel
        {
            get
            {
                return base.LinkedChannel;
            }

            set
            {
                base.LinkedChannel = value;
            }
        }

        /// <summary>
        /// The name of the channel which shall be displayed via the recchannelsTableForm.
        /// Important to make a difference between channel with and without its linkedChannel
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        public virtual string NameTable
        {
            get
            {
                // A channel without a link gets a marker after its name, so the table can show
                // unlinked channels apart from linked ones with the same name.
                if (getLinkedChannel() == null)
                {
                    return mName + " " + Resources.strNoLink;
                }
                else
                {
                    return mName;
                }
            }
        }

        #region Object Interface

        /// <summary>
        /// Gets the reccord channel's telemode.
        /// </summary>
        /// <value>
        /// The tele mode.
        /// </value>
        [XmlIgnore]
        public abstract TeleModes TeleMode { get; set; }

        /// <summary>
        /// Gets the common tele mode of all channels.
        /// </summary>
        /// <param name="channels">The channels.</param>
        /// <returns>Object. Telemode</returns>
        public static object GetCommonTeleMode(IEnumerable<LoggingChannelBase> channels)
        {
            // The dialog gets a value only when all channels agree. Mixed modes return null, which
            // the multi-edit dialog treats as "leave unchanged". An empty list also returns null.
            IEnumerable<TeleModes> teleModes = channels.Select(x => x.TeleMode).Distinct();
            // The description string is returned, not the enum value. Callers must map it back
            // before comparing.
            return teleModes.Count() == 1 ? EnumDesc.GetDescription(teleModes.First()) : null;

        }

        /// <summary>
        /// Gets the table value.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="isDataVisible">if set to <c>true</c> [is data visible].</param>
        /// <returns></returns>
        public abstract string GetTableValue(LogColumn column, bool isDataVisible);

        /// <summary>
        /// Indicates if this boxElement supports copying.
        /// </summary>
        /// <returns>True if copying is allowed, otherwise false.</returns>
        public sealed override bool canCopy()
        {
            return true;
        }

        /// <summary>
        /// Gets a list of <see cref="ToolStripItem"/>s representing the functionality of this <see cref="BoxElement"/>
        /// in the context-menu.
        /// </summary>
        /// <param name="ribbonView">The RibbonPageType.</param>
        /// <returns>A list with <see cref="ToolStripItem"/>s, representing the content of this context menu.</returns>
        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, items);
            return items;
        }

        #endregion
        #region RecordingChannel

        /// <summary>
        /// Gets the pretrigger value shown in the table.
        /// </summary>
        /// <returns>The pretrigger value.</returns>
        public virtual string GetPreTriggerTableValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the log channel source.
        /// </summary>
        /// <returns>The string with the source.</returns>
        public virtual string getConditionSourceName()
        {
            return null;
        }

        /// <summary>
        /// Gets the log condition channel combination.
        /// </summary>
        /// <returns> The string with the combination.</returns>
        public virtual string getConditionName()
        {
            return null;
        }

        /// <summary>
        /// Gets the log channel rate.
        /// </summary>
        /// <returns>The string with the rate.</returns>
        public virtual string getCombinedRateString()
        {
            return null;
        }

        /// <summary>
        /// Gets Command: 
        /// - remove old link
        /// - add link to new channel    
        /// - change values of selected to new linkedChannel.Name, ratestring, teleMode given to this method.
        /// </summary>
        internal abstract List<ICmd> getCommands(Channel newLinkedChannel, string newRateString, BoxElement newCondition, string newTrueRateString, uint pretrigger, Object newTeleMode, LoggingGroup newGroup, bool newLogged, ushort rateRedFactor = 0);

        /// <summary>
        /// Comparison of the rate of the logging channel.
        /// </summary>
        /// <param name="a">Logging channel.</param>
        /// <returns>Integer.</returns>
        public virtual int CompareRateStringTo(LoggingChannelBase a)
        {
            return 0;
        }


        /// <summary>
        /// Open window for editing LoggingChannels and execute Commands
        /// C40 Channel
        /// </summary>
        public abstract void editChannel(bool flatView);

        /// <summary>
        /// Opens a window for editing logging channels.
        /// </summary>
        /// <param name="loggingChannels">The logging channels.</param>
        /// <param name="flatView">The flat view.</param>
        public static void editChannels(IList<LoggingChannelBase> loggingChannels, bool flatView)
        {
            List<ICmd> commands = new List<ICmd>();
            Form mainView = Application.OpenForms["MainView"];


            // One C40 channel anywhere in the selection opens the C40 dialog for all of them. The
            // other branches look only at the first element, so the selection is expected to hold
            // one channel type. An empty list throws here through the index.
            if (loggingChannels.Any(x => x is LoggingChannelC40))
            {
                // edit C40 channels
                using (var recChannelsC40MultiDlg = new LoggingChannelC40MultiDlg(loggingChannels, flatView))
                {
                    // abort dialog if abort button pressed
                    if (recChannelsC40MultiDlg.ShowDialog(mainView) != DialogResult.OK)
                        return;


                    foreach (LoggingChannelBase loggingChannel in loggingChannels)
                    {
                        commands.AddRange(loggingChannel.getCommands(loggingChannel.getLinkedChannel(), null, null, null, 0, recChannelsC40MultiDlg.TeleMode, recChannelsC40MultiDlg.Group, false));
                    }
                }
            }
            else if (loggingChannels[0] is LoggingChannelC60)
            {
                // edit C60 ecu channels
                using (var loggingChannelC60MultiDlg = new LoggingChannelC60MultiDlg(loggingChannels, flatView))
                {
                    // abort dialog if abort button pressed
                    if (loggingChannelC60MultiDlg.ShowDialog(mainView) != DialogResult.OK)
                        return;


                    // The loop casts every element to LoggingChannelC60, so a mixed selection that
                    // reaches this branch throws an InvalidCastException.
                    foreach (LoggingChannelC60 recordingChannelC60 in loggingChannels)
                    {
                        // An indeterminate check box keeps each channel's own Logged state.
                        // Otherwise the box means "not logged", so Unchecked gives logged = true.
                        bool newLogged = loggingChannelC60MultiDlg.NotLoggedState == CheckState.Indeterminate ? recordingChannelC60.Logged : loggingChannelC60MultiDlg.NotLoggedState == CheckState.Unchecked;

                        commands.AddRange(recordingChannelC60.getCommands(
                            recordingChannelC60.getLinkedChannel(), 
                            loggingChannelC60MultiDlg.RateString,
                            loggingChannelC60MultiDlg.Condition, 
                            loggingChannelC60MultiDlg.TrueRateString, 
                            loggingChannelC60MultiDlg.Pretrigger,
                            loggingChannelC60MultiDlg.TeleMode, 
                            loggingChannelC60MultiDlg.Group, 
                            newLogged, loggingChannelC60MultiDlg.RateRedFactor));
                    }
                }
            }
            else if (loggingChannels[0] is TelemetryChannel)
            {
                // FM40 Channel
                using (var fm40ChannelMultiDlg = new FM40ChannelMultiDlg(loggingChannels, flatView))
                {
                    // abort dialog if abort button pressed
                    if (fm40ChannelMultiDlg.ShowDialog(mainView) != DialogResult.OK)
                        return;
                    foreach (LoggingChannelBase recordingChannel in loggingChannels)
                    {
                        commands.AddRange(recordingChannel.getCommands(recordingChannel.getLinkedChannel(),
                                        null, null, null, 0, fm40ChannelMultiDlg.TeleMode, fm40ChannelMultiDlg.Group, true));
                    }

                }
            }


            // All channel commands go into one CmdActionList, so the whole multi-edit is undone in
            // a single step.
            if (commands.Count > 0)
            {
                var cmdActions = new CmdActionList(commands, Resources.strEditRecChns);
                CmdStack.add(cmdActions);
            }
        }


        /// <summary>
        /// Sets the new rate from ui.
        /// </summary>
        /// <param name="newSelectedItem">The new selected item.</param>
        /// <param name="linkedChannel">The linked channel.</param>
        /// <param name="rateRedFactor">The rate red factor.</param>
        /// <returns></returns>
        public abstract List<ICmd> SetNewRateFromUi(string newSelectedItem, Channel linkedChannel = null, ushort rateRedFactor = 0);

        /// <summary>
        /// Gets a value indicating whether [has custom call to check and repair multiple links].
        /// </summary>
        /// <value>
        /// <c>true</c> if [has custom call to check and repair multiple links]; otherwise, <c>false</c>.
        /// </value>
        protected override bool HasCustomCallToCheckAndRepairMultipleLinks
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// checkProjectLoadState is called from Element-method checkAndFixProjectLoadState right at the start.
        /// Here we check for multiple link on this element. 
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool photoSenseModified = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            string newName;
            // A channel with more than one link is repaired at load time. The project is then
            // reported as modified so that the new name gets saved.
            if (CheckAndRepairMultipleLinks<Channel>(out newName))
            {
                mName = newName;
                photoSenseModified = true;
            }

            return photoSenseModified;
        }

        #endregion
        #region IBoxElement Members

        /// <summary>
        /// This function implements the Visitor-Pattern.
        /// This element visits the passed visitor.
        /// </summary>
        /// <typeparam name="T">The return type.</typeparam>
        /// <param name="visitor">The visitor.</param>
        /// <returns>T - The target s visited result.</returns>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion
    }
}

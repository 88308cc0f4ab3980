/*
 * Base for master devices whose channels come from an A2L description. These devices never connect
 * live: they report themselves offline and open as a sheet. Users choose the A2L file through a
 * file dialog whose filter, and whether it accepts an encrypted or unencrypted file, follow the
 * licence flags in FileUsage. The file is applied through the A2LFile setter inside a progress
 * dialog, and the device may take the ECU name from the A2L module. SynchronizeFromA2LFile reloads
 * the A2L references and reconciles the existing channels, while CreateMasterChannels builds the
 * first channel list. Static helpers collect configuration characteristics by name prefix and
 * gather channels that have a rate.
 */
using Unity;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;
using GardeVik.Dialogs;

namespace RaceCon.Model.Devices
{
    public abstract class MasterDeviceBase : Device
    {
        #region Own properties

        #region Properties
        /// <summary>
        /// The configuration index.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(UInt32.MaxValue)]
        public UInt32 Index { get; set; } = UInt32.MaxValue;

        public abstract string DefaultCharName { get; }

        public abstract string TimeoutCharName { get; }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Leaves every field at its initializer, so Active is true, Media is CCPonCAN and Index is
        /// UInt32.MaxValue.
        /// </summary>
        protected MasterDeviceBase()
        {

        }

        /// <summary>
        /// The base constructor must already have filled mA2LDataProvider, because the ECU name is
        /// read from it without a null check.
        /// </summary>
        protected internal MasterDeviceBase(string name, string a2lFilename)
            : base(DevicePids.UK, name, a2lFilename, String.Empty, Guid.NewGuid())
        {
            if (!String.IsNullOrEmpty(mA2LDataProvider.Module.ModPar.Ecu))
            {
                // A non-empty ECU name from the A2L module replaces the name passed in, so the
                // name argument only survives when the A2L has none.
                mName = mA2LDataProvider.Module.ModPar.Ecu;
            }
            mCurrentMeasuringMedia = RaceCon.A2L.MediaTypes.None;
            // Adds the single BaseChannelRef that LinkedConditionChannel needs; without it, that
            // property throws NotSupportedException.
            AddBoxElement(new BoxElement[] { new BaseChannelRef() }, false, -1);
        }

        [Browsable(false)]
        [DefaultValue(0)]
        public int InterfaceIndex
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mInterfaceIndex; }
            // Passes DeviceConfigPart.MasterConfig, so an interface change counts as a master
            // configuration change, unlike Active and StartDelayTime, which pass None.
            set { SetValue(ref mInterfaceIndex, value, DeviceConfigPart.MasterConfig, false); }
        }

        #endregion

        #region Overrides of Device

        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// The base version checks nothing: both counts come back zero and the result is false,
        /// whatever the arguments are.
        /// </summary>
        public virtual bool CheckMasterDeviceChannels(
            bool returnOnFirstError, bool logErrors,
            List<ChannelMasterDevice> changedChannels,
            string newRate, out int numCHNs, out int numDAQs)
        {
            numCHNs = numDAQs = 0;
            return false;
        }

        /// <summary>
        /// Returns an empty list when there is no device configuration, even if includeNotSet is
        /// true. Otherwise, with rates such as "10ms" and "100ms", includeNotSet puts the not-set
        /// text first, giving three entries.
        /// </summary>
        public List<string> GetAvailableMasterRates(bool includeNotSet = false)
        {
            List<string> rates = new List<string>();
            DeviceConfiguration deviceConf = GetDeviceConfiguration();
            if (deviceConf != null)
            {
                rates.AddRange(deviceConf.GetMeasurementShortRates(false));

                if (includeNotSet)
                {
                    rates.Insert(0, App.Properties.Resources.strNotSet);
                }
            }
            return rates;
        }

        [Print(false)]
        [XmlIgnore]
        [Browsable(false)]
        public sealed override string SeedFile
        {
            // Master devices have no seed file: the getter always returns empty, the setter
            // discards the value, and XmlIgnore keeps it out of the saved file.
            get { return string.Empty; }
            set { }
        }

        [Print(false)]
        [Browsable(false)]
        public sealed override string CurrentMeasuringMediaStr
        {
            get { return base.CurrentMeasuringMediaStr; }
            set { base.CurrentMeasuringMediaStr = value; }
        }

        public sealed override ConnectionState ConnectionState
        {
            // Fixed at Offline; HasConnectionState below is false to match.
            get { return ConnectionState.Offline; }
        }

        public sealed override bool HasConnectionState
        {
            get { return false; }
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public sealed override Image getImageSmall3D()
        {
            return App.Properties.Resources.CustomECU_48;
        }

        public sealed override bool isNameEditable()
        {
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExecutableCodeComplexity")]
        [CoverageExclude]
        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // The two inserts both go to index 0, so the result starts with the change-A2L item,
            // then the separator, then the base items. Protected devices get only the base items.
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            if (!IsProtected())
            {
                items.Insert(0, new ToolStripSeparator());
                items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strChangeA2LFile, null, onChangeA2LFile));
            }
            return items;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExecutableCodeComplexity")]
        private protected sealed override bool SynchronizeFromA2LFile(DevicePids pid)
        {
            // Releases current resources before rebuilding the references from
            // ExpandedFilesPath/A2LPool/mA2lFilename.
            freeResources();
            string a2lFile = Path.Combine(((Box)mBox).ExpandedFilesPath, Path.Combine("A2LPool", mA2lFilename));
            RebuildA2LRefs(false, pid, a2lFile);
            // An A2L that yields no device configuration leaves the channels untouched and reports
            // false.
            if (mA2LDataProvider.DeviceConfigurations.Count == 0)
            {
                return false;
            }
            synchronizeChannels();
            return true;
        }

        [CoverageExclude]
        public sealed override List<ToolStripItem> getDeviceCMItems()
        {
            // Master devices add no device-specific context menu items.
            return new List<ToolStripItem>();
        }

        /// <summary>
        /// Runs as the work step of ChangeA2lFileWithDialog. Failures are logged and turned into
        /// false rather than thrown.
        /// </summary>
        private bool ChangeA2lFile()
        {
            try
            {
                // first apply a2l file to avoid loss of config content
                A2LFile = A2LFile;
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Failed to change A2L file.", ex);
                return false;
            }
            return true;
        }

        private bool ChangeA2lFileWithDialog()
        {
            // The factory builds the progress dialog, and its Shown handler sends a first progress
            // update carrying the dialog text. The last argument is true only when
            // ProgressNotifier has no observers. The method returns whatever RunWithDialog
            // returns.
            return DialogUtils.RunWithDialog(() =>
            {
                string dlgText = string.Format(App.Properties.Resources.strChangingA2lFile, Name);
                ProgressDialog dialog = new ProgressDialog(Device.ProgressNotifier, dlgText, string.Format(App.Properties.Resources.strA2lFileChangingInProgress, Name), App.Properties.Resources.strA2lFileChange, getImageSmall3D());
                dialog.Shown += (_, __) => { Device.ProgressNotifier.NotifyOnProgressUpdate(0, 0, dlgText); };
                return dialog;
            }, ChangeA2lFile, TaskDialog.MainFormHandle, !Device.ProgressNotifier.HasObservers);
        }

        public sealed override bool initializeFromImport(string eccFile,
                                                         string[] binFiles,
                                                         string errorTextFile,
                                                         bool copyFromImport)
        {
            // A relative file name means the A2L is expected in the box's A2LPool, so it is
            // re-applied in place. An empty or rooted name falls through to asking the user for a
            // file.
            if (!String.IsNullOrEmpty(mA2lFilename) && !Path.IsPathRooted(mA2lFilename))
            {
                if (copyFromImport)
                {
                    string expandedPath = ((Box)mBox).ExpandedFilesPath;
                    string importedFitFile = Path.Combine(expandedPath, "import", "A2LPool", mA2lFilename);
                    string extractedFitFile = Path.Combine(expandedPath, "A2LPool", mA2lFilename);
                    // When copying from the import, the file goes from import/A2LPool to A2LPool
                    // under the expanded files path before it is re-applied.
                    IOOperation.SaveFileCopy(importedFitFile, extractedFitFile, false, 3);
                }

                return ChangeA2lFileWithDialog();
            }
            else
            {
                // The user may cancel, so success is judged afterwards by whether an A2L file name
                // is set.
                onChangeA2LFile(null, EventArgs.Empty);
            }
            return !String.IsNullOrEmpty(mA2lFilename);
        }

        public sealed override void onChangeA2LFile(object sender, EventArgs e)
        {
            // Starts from the last configuration folder and requires the chosen file to exist.
            OpenFileDialog dlg = ApplicationPaths.GetOpenFileDlg();
            dlg.Title = App.Properties.Resources.strPleaseSelectRequiredFile;
            dlg.CheckFileExists = true;
            dlg.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
            // When the licence allows neither A2L nor A2V, no filter is set and the dialog
            // keeps whatever filter GetOpenFileDlg provides.
            if (FileUsage.HasFlag(FileExtensions.A2L) && FileUsage.HasFlag(FileExtensions.A2V))
            {
                dlg.Filter = App.Properties.Resources.strA2LA2VFileFilter;
            }
            else if (FileUsage.HasFlag(FileExtensions.A2L))
            {
                dlg.Filter = App.Properties.Resources.strA2LFileFilter;
            }
            else if (FileUsage.HasFlag(FileExtensions.A2V))
            {
                dlg.Filter = App.Properties.Resources.strA2VFileFilter;
            }
            if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
            {
                // Remembers the chosen path for the next dialog before any licence check runs, so
                // it is kept even if the file is then rejected.
                ApplicationPaths.AppLastConfigFilePath = dlg.FileName;
                // Encryption of the chosen file decides which set of licence flags is checked
                // below.
                bool isValidFile = Crypt.Cryptographer.IsEncrypted(dlg.FileName);
                // Unencrypted files are accepted only when the licence allows at least one of
                // HEX, A2L or S19; otherwise the user is told and nothing changes.
                if (!isValidFile && !FileUsage.HasFlag(FileExtensions.HEX) && !FileUsage.HasFlag(FileExtensions.A2L) && !FileUsage.HasFlag(FileExtensions.S19))
                {
                    TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strLicensePreventUnencryptedFiles,
                        String.Empty, TaskDialogButtons.OK, SysIcons.Information);
                    return;
                }
                else if (isValidFile && !FileUsage.HasFlag(FileExtensions.HEXV) && !FileUsage.HasFlag(FileExtensions.A2V) && !FileUsage.HasFlag(FileExtensions.S19V))
                {
                    // An encrypted file needs at least one of HEXV, A2V or S19V; without any of
                    // them the user is told and nothing changes.
                    TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strLicensePreventEncryptedFiles,
                        String.Empty, TaskDialogButtons.OK, SysIcons.Information);
                    return;
                }
                // Only files that pass both licence checks reach the change, which runs under a
                // progress dialog.
                OnChangeA2LFileExecuteWithDialog(dlg);
            }
        }
        #endregion

        #region Properties
        [Filter]
        [Category("Master properties")]
        [Description("The description provided by the A2L base.")]
        public string Description
        {
            // Gives an empty string, never null, when there is no data provider or the module
            // description is empty.
            get { return String.IsNullOrEmpty(mA2LDataProvider?.Module.Description) ? String.Empty : mA2LDataProvider.Module.Description; }
        }

        [XmlIgnore]
        [Print("Condition")]
        [Browsable(false)]
        public Channel LinkedConditionChannel
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { BaseChannelRef channelRef = getDirectBoxElement<BaseChannelRef>(); if (channelRef == null) { throw new NotSupportedException(); } return channelRef.Channel; }
            // Throws when the device has no BaseChannelRef. Assigning the same channel again does
            // nothing, and no change is signalled while deserializing, so loading a file does not
            // mark the device changed.
            set { BaseChannelRef channelRef = getDirectBoxElement<BaseChannelRef>(); if (channelRef == null) { throw new NotSupportedException(); } if (!object.Equals(channelRef.Channel, value)) { channelRef.Channel = value; if (!IsDeserializing) changedBoxElementValue(this); } }
        }

        [Print]
        [Filter]
        [Category("Master properties")]
        [DisplayName("Measuring active")]
        [Description("Set this flag to 'false' to deactivate measuring of the master device.")]
        [DefaultValue(true)]
        public bool Active
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mActive; }
            // Passes DeviceConfigPart.None, so toggling measuring does not count as a master
            // configuration change.
            set { SetValue(ref mActive, value, DeviceConfigPart.None, false); }
        }

        [Print]
        [Filter]
        [Category("Master properties")]
        [DefaultValue(0)]
        [DisplayName("Start delay time")]
        [Description("The start delay time for the logger.")]
        public uint StartDelayTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mStartDelayTime; }
            set { SetValue(ref mStartDelayTime, value, DeviceConfigPart.None, false); }
        }

        [Filter]
        [Category("Master properties")]
        [DisplayName("A2L base")]
        [Description("The name of the a2l file base.")]
        public string A2LBase
        {
            // Read-only; the value comes from getUserA2LFilename.
            get { return getUserA2LFilename(); }
        }

        [XmlAttribute]
        [Browsable(false)]
        public MediaTypes Media
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mMedia; }
            // Unlike the other settings, this setter stores the value directly, with no SetValue
            // call and no change notification.
            [System.Diagnostics.DebuggerStepThrough]
            set { mMedia = value; }
        }

        [Filter]
        [Category("Master properties")]
        [DisplayName("Used media")]
        public string MediaStr
        {
            // Null when the device has no configuration.
            get { return GetDeviceConfiguration()?.ToMasterMediaString(); }
        }
        #endregion

        #region Internal virtual methods
        /// <summary>
        /// The base does nothing and leaves all three index counters as they were.
        /// </summary>
        protected internal virtual void CreateConfiguration(IList<ChannelMasterDevice> channels, IDictionary<string, CfgMatData> cfgValues,
                                                            ref uint deviceIdx, ref uint daqIdx, ref uint chnIdx)
        {

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "fileName")]
        protected internal virtual bool IsA2LSupported(string fileName)
        {
            // Returning false here makes OnChangeA2LFileExecute ignore every chosen file unless a
            // derived type overrides this.
            return false;
        }
        #endregion

        #region Event handlers
        private void OnChangeA2LFileExecute(OpenFileDialog dlg)
        {
            // An unsupported file ends the change silently, with no message to the user.
            if (!IsA2LSupported(dlg.FileName))
            {
                return;
            }
            try
            {
                // A failing assignment shows the error, logs it and returns before the name or any
                // change notification is touched.
                A2LFile = dlg.FileName;
            }
            catch (Exception ex)
            {
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName,
                   App.Properties.Resources.strUpdateMasterDeviceFailed,
                   ex.Message, TaskDialogButtons.OK, SysIcons.Error);
                RcLogger.Error(this, App.Properties.Resources.strUpdateMasterDeviceFailed, ex);
                return;
            }

            // change device name only if there is an A2L-Master
            string a2lMaster = mA2LDataProvider.Module.ModPar.Ecu;
            // GetValidName receives Parent along with the ECU name; with no ECU name the current
            // name is kept.
            mName = String.IsNullOrEmpty(a2lMaster) ? mName : GetValidName(a2lMaster, Parent);

            // check that A2L is not empty
            if (!String.IsNullOrEmpty(mA2lFilename))
            {
                // Change notifications go out only when the assignment left a file name in place.
                changedBoxElementValue(this);
                deviceConfigurationChanged(DeviceConfigPart.MasterConfig);
            }
        }

        private void OnChangeA2LFileExecuteWithDialog(OpenFileDialog dlg)
        {
            // Same dialog setup as ChangeA2lFileWithDialog, but the work is OnChangeA2LFileExecute
            // and the result is discarded.
            DialogUtils.RunWithDialog(() =>
            {
                string dlgText = string.Format(App.Properties.Resources.strChangingA2lFile, Name);
                ProgressDialog dialog = new ProgressDialog(Device.ProgressNotifier, dlgText, string.Format(App.Properties.Resources.strA2lFileChangingInProgress, Name), App.Properties.Resources.strA2lFileChange, getImageSmall3D());
                dialog.Shown += (_, __) => { Device.ProgressNotifier.NotifyOnProgressUpdate(0, 0, dlgText); };
                return dialog;
            }, () => OnChangeA2LFileExecute(dlg), TaskDialog.MainFormHandle, !Device.ProgressNotifier.HasObservers);
        }
        #endregion
        #region Static methods

        /// <summary>
        /// Keys are characteristic names with the prefix removed, kept only if listed in
        /// supportedCommands. With prefix "CfgMat_XcpMr_", "CfgMat_XcpMr_DAQ_ID" becomes "DAQ_ID".
        /// Replace strips every occurrence of the prefix, not just the leading one, and a later
        /// duplicate key overwrites an earlier one.
        /// </summary>
        internal static IDictionary<string, CfgMatData> InitConfig(BoxElement.BoxElementList characteristics, string prefix,
                                                                   HashSet<string> supportedCommands)
        {
            var matrixConfig = new Dictionary<string, CfgMatData>();
            foreach (BoxElement chara in characteristics)
            {
                if (chara.Name.StartsWith(prefix))
                {
                    string matName = chara.Name.Replace(prefix, String.Empty);
                    if (supportedCommands.Contains(matName))
                    {
                        // Every matching element must be a CharacteristicECU, or the cast throws
                        // InvalidCastException. Each entry starts with index UInt32.MaxValue.
                        matrixConfig[matName] = new CfgMatData((CharacteristicECU)chara, UInt32.MaxValue);
                    }
                }
            }
            return matrixConfig;
        }

        internal IList<ChannelMasterDevice> GetCfgChannels()
        {
            var configChannels = new List<ChannelMasterDevice>();
            var cfgChannels = getDirectBoxElementList<ChannelMasterDevice>();
            foreach (ChannelMasterDevice chn in cfgChannels)
            {
                // The index is reset on every channel, including those left out, so channels with
                // a negative rate also lose their previous index.
                chn.Index = UInt32.MaxValue;
                // Only channels with a rate of zero or more are configured; a negative rate leaves
                // a channel out.
                if (chn.Rate >= 0)
                {
                    configChannels.Add(chn);
                }
            }
            return configChannels;
        }

        /// <summary>
        /// Brings the master channels in line with the description just read: channels whose
        /// measurement it no longer holds are removed, and its other measurements get channels of
        /// the type the device's channels have, numbered as CreateMasterChannels numbers them.
        /// </summary>
        private void synchronizeChannels()
        {
            List<ChannelMasterDevice> channels = getDirectBoxElementList<ChannelMasterDevice>();
            var measurements = mA2LDataProvider.Measurements;
            // A channel is obsolete when its A2LName is no longer a measurement key; its array
            // index is not checked here.
            ChannelMasterDevice[] obsolete = channels.Where(c => !measurements.ContainsKey(c.A2LName)).ToArray();
            if (obsolete.Length > 0)
            {
                removeBoxElement(obsolete);
            }
            // The type is taken from the list read before removal, so an obsolete first channel
            // still supplies it. A device with no channels gets none added.
            Type channelType = channels.FirstOrDefault()?.GetType();
            if (channelType == null)
            {
                return;
            }
            // Surviving channels are keyed as name#index, the same form the loop below builds.
            var present = new HashSet<string>(channels.Except(obsolete).Select(c => c.A2LName + "#" + c.A2LIndex));
            var added = new List<BoxElement>();
            foreach (KeyValuePair<string, A2LMeasurement> meas in measurements)
            {
                // A scalar measurement (ArraySize 0) gets one channel with index 0. An array of
                // size 3 gets channels 1, 2 and 3.
                int max = (meas.Value.ArraySize == 0) ? 1 : meas.Value.ArraySize;
                for (int i = 0; i < max; i++)
                {
                    int idx = (meas.Value.ArraySize > 0) ? i + 1 : i;
                    if (!present.Contains(meas.Key + "#" + idx))
                    {
                        // The channel type needs a public constructor taking the name and the
                        // index, or CreateInstance throws.
                        added.Add((BoxElement)Activator.CreateInstance(channelType, meas.Key, idx));
                    }
                }
            }
            if (added.Count > 0)
            {
                AddBoxElement(added.ToArray(), false, -1);
            }
        }

        protected internal void CreateMasterChannels<T>(DevicePids pid) where T : ChannelMasterDevice
        {
            // A relative A2LFile is looked for in A2LPool. A rooted one loses its first character,
            // so "\Pool\x.a2l" becomes "Pool\x.a2l" and is combined with ExpandedFilesPath.
            string a2lPath = !Path.IsPathRooted(A2LFile) ? Path.Combine("A2LPool", A2LFile) : A2LFile.Substring(1);
            RebuildA2LRefs(false, pid, Path.Combine(((Box)mBox).ExpandedFilesPath, a2lPath));

            var chnList = new List<T>();

            // Create channels items for all defined measurements
            foreach (A2LMeasurement meas in mA2LDataProvider.Measurements.Values)
            {
                // Numbering is the same as in synchronizeChannels: index 0 for a scalar, 1 to
                // ArraySize for an array.
                int max = (meas.ArraySize == 0) ? 1 : meas.ArraySize;
                for (int i = 0; i < max; i++)
                {
                    int idx = (meas.ArraySize > 0) ? i + 1 : i;
                    var channel = (T)Activator.CreateInstance(typeof(T), meas.Name, idx);
                    chnList.Add(channel);
                }
            }

            // add master channels
            AddBoxElement(chnList.ToArray(), false, -1);
        }
        #endregion

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Dispatches to the visitor's overload for MasterDeviceBase, passing this instance.
            return visitor.Visit(this);
        }

        #region Fields
        private int mInterfaceIndex;
        private uint mStartDelayTime;
        protected internal const int CONDITION_OPERATOR_GREATER = 2;

        private const string CATEGORY = "Master properties";
        private bool mActive = true;
        /// <summary>
        /// Prefixes that InitConfig can strip from characteristic names, one for CCP masters and
        /// one for XCP masters.
        /// </summary>
        internal const string MatPrefixCCP = "CfgMat_CcpMr_";
        internal const string MatPrefixXCP = "CfgMat_XcpMr_";
        protected internal const string ACTIVE = "ACTIVE";
        protected internal const string BIGENDIAN = "BIGENDIAN";
        protected internal const string STARTDELAY = "STARTDELAY";
        protected internal const string DAQ_ID = "DAQ_ID";
        protected internal const string DAQ_MRID = "DAQ_MRID";
        protected internal const string DAQ_EVT_CHAN = "DAQ_EVT_CHAN";
        protected internal const string DAQ_EVT_PRESC = "DAQ_EVT_PRESC";
        protected internal const string DAQ_ODT_NUM = "DAQ_ODT_NUM";
        protected internal const string CHAN_ADR = "CHAN_ADR";
        protected internal const string CHAN_ADEXTR = "CHAN_ADEXTR";
        protected internal const string CHAN_DEFAULT = "CHAN_DEFAULT";
        protected internal const string CHAN_TIMEOUT = "CHAN_TIMEOUT";
        protected internal const string CHAN_DAQ = "CHAN_DAQ";
        protected internal const string CHAN_SIZE = "CHAN_SIZE";
        protected internal const string CMD_CANID = "CMD_CANID";
        protected internal const string CMDRET_CANID = "CMDRET_CANID";
        protected internal const string DAQ_CANID = "DAQ_CANID";
        /// <summary>
        /// Repeats the seventeen command constants above as literals in the same order as the
        /// constants, except that CMD_CANID, CMDRET_CANID and DAQ_CANID come after STARTDELAY.
        /// Changing a constant's value does not update this array.
        /// </summary>
        internal protected static readonly string[] BaseCmds =
        {
            "ACTIVE",
            "BIGENDIAN",
            "STARTDELAY",
            "CMD_CANID",
            "CMDRET_CANID",
            "DAQ_CANID",
            "DAQ_ID",
            "DAQ_MRID",
            "DAQ_EVT_CHAN",
            "DAQ_EVT_PRESC",
            "DAQ_ODT_NUM",
            "CHAN_ADR",
            "CHAN_ADEXTR",
            "CHAN_DEFAULT",
            "CHAN_TIMEOUT",
            "CHAN_DAQ",
            "CHAN_SIZE"
        };

        /// <summary>
        /// Defaults to CCPonCAN and is saved as an XML attribute through Media.
        /// </summary>
        protected internal MediaTypes mMedia = MediaTypes.CCPonCAN;
        #endregion
    }
}

/*
 * Defines an abstract engine-controller device built on the archive-based ECU type. Its
 * constructors set an IP address, either the standard one from resources or a given one, and
 * record the status block ini file. The status block text is read from the box's expanded files
 * folder each time it is requested. Cloning, context-menu entries, images and default system
 * constants are supplied as overrides. Firmware updates go through a file-and-shell service whose
 * callback can save the last active dataset before it installs the new program archive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    public abstract class DeviceMS5x : EcuArchiveBased, IDeviceCloneSupport
    {
        protected internal DeviceMS5x()
        {
            // Only the IP address is set here; StatusBlockIniFile keeps its empty default.
            mIPAddress = App.Properties.Resources.strECUStdIPAdr;
        }

        /// <summary>
        /// Forwards to the private constructor with DevicePids.UK and the standard IP address from
        /// resources.
        /// </summary>
        protected internal DeviceMS5x(string name, string a2lFilename, string hexFilename, string seedFilename, string iniFile, string errorTextFile, System.Guid devicePartGuid)
            : this(DevicePids.UK, App.Properties.Resources.strECUStdIPAdr, name, a2lFilename, hexFilename, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        private protected DeviceMS5x(DevicePids pid, string ipAddress, string name, string a2lFilename, string hexFilename, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(pid, name, a2lFilename, hexFilename, seedFilename, errorTextFile, devicePartGuid)
        {
            mIPAddress = ipAddress;
            setStatusBlockIniFile(iniFile);
        }

        /// <summary>
        /// The status block description that came with the ECU's program archive, as a path in the
        /// project's files; empty when the archive brought none.
        /// </summary>
        [Browsable(false)]
        public string StatusBlockIniFile { get; set; } = string.Empty;

        /// <summary>The text of that status block description; null when there is none.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string StatusBlockContentOriginal
        {
            get
            {
                // The path is joined by plain string concatenation, not Path.Combine, so any
                // separator has to be part of one of the two strings; with no file name or no box
                // the result is null.
                string file = string.IsNullOrEmpty(StatusBlockIniFile) || mBox == null ? null : ((Box)mBox).ExpandedFilesPath + StatusBlockIniFile;
                // The file is read again on every get, with nothing cached; a missing file gives
                // null instead of an exception.
                return file != null && File.Exists(file) ? File.ReadAllText(file) : null;
            }
        }

        #region Cloning Against DeviceMS5x Itself

        public virtual bool IsCloningSupported => true;

        /// <summary>
        /// Explicit interface implementations, so both handlers are reachable only through
        /// IDeviceCloneSupport; each passes this device to Ecu.doCloneECU and differs only in the
        /// clone action.
        /// </summary>
        void IDeviceCloneSupport.onCloneExtract(object sender, EventArgs e)
        {
            Ecu.doCloneECU(this, GuiLayer.CloneAction.CLONE_EXTRACT);
        }

        void IDeviceCloneSupport.onCloneApply(object sender, EventArgs e)
        {
            Ecu.doCloneECU(this, GuiLayer.CloneAction.CLONE_APPLY);
        }
        #endregion

        public override bool isEngineController()
        {
            return true;
        }

        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<System.Windows.Forms.ToolStripItem> cmList = base.getCMItems(ribbonView);

            // Properties is always offered; Paste is added only when the device is not protected.
            var taskFlags = BasicBoxElementTasks.Properties;
            if (!IsProtected(false))
            {
                taskFlags |= BasicBoxElementTasks.Paste;
            }
            // The basic items are appended to the list the base class already built.
            getBasicCMItems(taskFlags, cmList);

            return cmList;
        }

        public sealed override bool isDLSEcu()
        {
            return true;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms5_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms5_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms5_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_ms50_up_32px;
        }

        private protected override Dictionary<string, double> GetDefaultSystemConstants()
        {
            var results = base.GetDefaultSystemConstants();

            // These keys are overwritten after the base defaults are filled: 8000 maximum revs,
            // 6000 mean revs, 2 syncs per revolution.
            results[mStrSYS_LDL_REV_MAX] = 8000;
            results[mStrSYS_LDL_REV_MEAN] = 6000;
            results[mStrSYS_LDL_NR_SYNCROS_PER_REV] = 2;

            // The chained assignment is evaluated right to left, so the maximum sync channel count
            // and every sampling-rate key from 1 ms to 1000 ms are each set to 720, added or
            // overwritten by the indexer.
            results[mStrSYS_LDL_NR_CHANNELS_SYNC_MAX] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_1_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_2_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_5_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_10_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_20_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_50_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_100_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_200_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_500_ms)] =
                results[getDataLoggingSysConstantID(SamplingRateTypesLog.Rate_1000_ms)] =
                720;

            return results;
        }

        /// <summary>
        /// Expression-bodied, so every read of this property builds a new service instance.
        /// </summary>
        public override Core.FirmwareUpdate.IFirmwareUpdateService FirmwareUpdateService =>
            new Core.FirmwareUpdate.FileAndShellUpdateService(
                this,
                res =>
                {
                    if (res.PreserveDataset)
                    {
                        // The dataset is saved before setProgramArchive replaces the archive, and
                        // only when the update result asks for it.
                        SaveLastActiveDataset(null);
                    }
                    setProgramArchive(res.PstFile, string.Empty, res.MergeCharacteristics, false);
                })
            ;
    }
}

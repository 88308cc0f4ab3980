/*
 * Defines the MS7 devices of a device part: DeviceMS7 (the ECU or VCI) and PlatformLoggerMS7 (the
 * logger), built on the MS6 classes. They differ from MS6 in the "\MS7" sub-path, the MS7 licence
 * check, their images, the lock name and the supported A2L ECU type. CreateDevicePart picks the
 * class from the description's device type. For ECU and VCI it extracts the program archive with a
 * PaExtractor into the box's expanded-files folder and builds a DeviceMS7. For LPI it hands over
 * to createDLPMS7, which extracts the same way. Both keep the archive's bare file name as
 * ProgramArchive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// DeviceMS7 is the master instrument
    /// </summary>
    public sealed class DeviceMS7 : DeviceMS6
    {
        /// <summary>
        /// Sub-path that keeps MS7 files apart from MS6 ones, both in the extraction folder and
        /// under "\DeviceDescriptions"; PlatformLoggerMS7 uses the same constant.
        /// </summary>
        internal const string strMS7Path = "\\MS7";

        /// <summary>
        /// Get the type display name
        /// </summary>
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS7Name;
        }

        /// <summary>
        /// create logger or ecu
        /// </summary>
        public static EcuArchiveBased CreateDevicePart(string hostIP, MS6DeviceDescription.ECU ecuDef, string pstFile, Guid devicePartGuid, OutingCounterModes outingCtr = OutingCounterModes.RaceTrack)
        {
            // NOTE: It is called only in CreateDevicePartDlg.setItem
            // after program archive is validated and copied into
            // temporary folder

            // Expand program archive into expandedPath
            var expandedPath = ((Box)BoxElement.mBox).ExpandedFilesPath;
            // Only the name without folder and extension is kept, e.g. "C:\temp\car.pst" gives
            // "car".
            var programArchive = System.IO.Path.GetFileNameWithoutExtension(pstFile);

            EcuArchiveBased device = null;
            // Any device type other than ECU, VCI or LPI leaves device null, and the caller gets
            // null.
            switch (ecuDef.DeviceType)
            {
                case MS6DeviceDescription.DEVICETYPE.ECU:
                case MS6DeviceDescription.DEVICETYPE.VCI:
                    PaExtractor ex = new PaExtractor();
                    // Extraction fills the extractor's file paths, and the filled extractor is
                    // then handed to the constructor.
                    ex.Extract(pstFile, ecuDef.DataPath, expandedPath, strMS7Path, FileTypeCategory.ProgramArchive);
                    device = new DeviceMS7(ecuDef, hostIP, ex, devicePartGuid)
                    {
                        ProgramArchive = programArchive // Keep *.pst file name (copied as temporary file)
                    };
                    break;
                case MS6DeviceDescription.DEVICETYPE.LPI:
                    // The description is cast to DLP here, so an LPI entry must really be a DLP
                    // object, or an InvalidCastException is thrown.
                    device = PlatformLoggerMS7.createDLPMS7(hostIP, (MS6DeviceDescription.DLP)ecuDef, pstFile, expandedPath, outingCtr, devicePartGuid);
                    break;
                default:
                    break;
            }

            return device;
        }

        /// <summary>
        /// Takes the base validation options as a copy through the record "with" expression and
        /// replaces only the supported A2L ECU types, with "MS7" as the sole entry.
        /// </summary>
        private protected override Options MakeValidationOptions() => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>() { "MS7" } };

        public DeviceMS7()
        {
        }

        /// <summary>
        /// The description's PID is cast to DevicePids before it goes to the MS6 base constructor.
        /// </summary>
        public DeviceMS7(MS6DeviceDescription.ECU ecuDef, string ipAddress, PaExtractor ex, Guid devicePartGuid) : base((DevicePids)ecuDef.PID, ecuDef, ipAddress, ex, devicePartGuid) { }

        private protected override string PstLockName => "MS7A"; // take "complete PST part" which contains no A2L

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // The licence problem is returned, not thrown; null means the MS7 licence flag is
                // set and there is no issue.
                if (!LicenseVerifier.LicenseProperties.LicenseMS7)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        #region virtuals from component (and inherited from device)

        /* TREELIST */
        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.ms7_4_16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {
            return App.Properties.Resources.ms7_4_48;
        }

        /* DEVICE PLAN */
        public override System.Drawing.Image getImageDevice2D()
        {
            return App.Properties.Resources.ms7_4_48x48;
        }

        /* RIBBON */
        public override System.Drawing.Image getImageRibbonLarge()
        {
            return App.Properties.Resources.ms7_4_32;
        }

        #endregion

        #region deviceSpecific stuff for MS7


        /// <summary>
        /// Mirrors Extract's description folder layout: DataPath "X" gives
        /// "\DeviceDescriptions\MS7\X".
        /// </summary>
        protected internal override string getDeviceDescriptionPath()
        {
            return System.IO.Path.Combine(@"\DeviceDescriptions" + strMS7Path, ECU.DataPath);
        }
        #endregion


        public override void SelectNewProgramArchive()
        {
            // The using block disposes the wizard after both the archive change and the lap
            // trigger removal below have run.
            using (var dlg = new MS7Wizard(this))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                {
                    // The archive change runs inside the lambda, with the wizard's chosen archive,
                    // merge setting and dataset setting.
                    SetNewProgramArchiveWithDialog(() =>
                        SetNewProgramArchive(dlg.ProgramArchive, dlg.MergeCharacteristics, dlg.PreserveDataset)
                    );

                    // Runs only after OK and after the archive was set; the vehicle's direct
                    // LapTrigger element, if there is one, is removed.
                    if (dlg.RemoveLapTrigger)
                    {
                        var vehicle = getVehicle();
                        var lapTrigger = vehicle.getDirectBoxElement<LapTrigger>();
                        if (lapTrigger != null)
                        {
                            vehicle.removeBoxElement(lapTrigger);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// PlatformLoggerMS7 is the slave instrument
    /// </summary>
    public class PlatformLoggerMS7 : PlatformLoggerMS6
    {
        /// <summary>
        /// Get the type display name
        /// </summary>
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMS7LoggerName;
        }

        public static PlatformLoggerMS7 createDLPMS7(string ipAddress, MS6DeviceDescription.DLP dlpDef, string srcPath, string targetPath, OutingCounterModes outingCtr, Guid devicePartGuid)
        {
            // NOTE: It is called only in CreateDevicePartDlg.setItem
            // after program archive is validated and copied into
            // temporary folder

            // Extract from archive
            PaExtractor ex = new PaExtractor();
            ex.Extract(srcPath, dlpDef.DataPath, targetPath, DeviceMS7.strMS7Path, FileTypeCategory.ProgramArchive);

            // The logger also stores the archive name without folder or extension, like DeviceMS7.
            return new PlatformLoggerMS7(ipAddress, ex, dlpDef, outingCtr, devicePartGuid)
            {
                ProgramArchive = System.IO.Path.GetFileNameWithoutExtension(srcPath) // Keep *.pst file name!! (copied as temporary file)
            };
        }

        public PlatformLoggerMS7()
        {
            // A parameterless instance gets its type name as its display name.
            mName = getTypeName();
        }

        /// <summary>
        /// Private, so outside code builds a configured logger through createDLPMS7.
        /// </summary>
        private PlatformLoggerMS7(string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP DLPDef, OutingCounterModes outingCounterMode, Guid devicePartGuid) : base(ipAddress, ex, DLPDef, outingCounterMode, devicePartGuid)
        {
        }

        private protected override string PstLockName => "MS7A"; // take "complete PST part" which contains no A2L

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS7)
                {
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        #region device types
        protected internal override string getDeviceDescriptionPath()
        {
            // Same layout as DeviceMS7, but keyed by the DLP's DataPath instead of the ECU's.
            return System.IO.Path.Combine(@"\DeviceDescriptions" + DeviceMS7.strMS7Path, DLP.DataPath);
        }
        #endregion
    }
}

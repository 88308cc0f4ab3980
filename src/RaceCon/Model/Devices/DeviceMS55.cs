/*
 * Configures a DeviceMS55MS56Base controller that accepts MS51 A2L files, serializes under the XML
 * type name DeviceMS51L, and is sorted after the ECUs that depend on it. It reuses the MS52 images
 * for its small and device images and takes its ribbon image from DeviceMS51. On project load it
 * moves the A2L file of older projects that still keep it in an MS5.1 folder, then runs the base
 * load checks.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    [XmlType("DeviceMS51L")]
    public class DeviceMS55 : DeviceMS55MS56Base
    {
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS51" } };
        
        public static String getDisplayTypeName() { return App.Properties.Resources.strMS55Name; }

        public DeviceMS55() { }

        public DeviceMS55(string name, string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        /// Ensure that the engine controller is loaded after his dependanting ECUs
        [XmlIgnore, Browsable(false)]
        public override int SortLevel => 4010;

        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseVerifier.LicenseProperties.LicenseMS55)
                    return new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_MS55;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return @"\DeviceDescriptions\MS5.5-ECU";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.ms52_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.ms52_48;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.ms52_48x48;
        }

        /// <summary>
        /// Returns true when either the move below or the base check changed something.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool changes = false;

            #region Rc 1.3.0.82 converter
            // Only projects last written before mRCVersion1_3_0_82 are considered.
            if (versionLastWritten < mRCVersion1_3_0_82)
            {
                var dataPath = ((Box)BoxElement.mBox).ExpandedFilesPath;

                // Adapt eth element, data folders was renamed to A2L folder, convert it here, because of file copy
                if (this.mA2lFilename.Contains(@"\MS5.1\"))
                {
                    // The old folder is computed before mA2lFilename is reassigned, because the
                    // copy changes the path the folder would otherwise be derived from.
                    var oldDataPath = System.IO.Path.Combine(dataPath, RaceCon.Common.IOOperation.GetDirectoryName(mA2lFilename));
                    // The A2L file is copied into the local store and the returned path replaces
                    // the stored one, which marks the project as changed.
                    mA2lFilename = copyFileToLocalStore(dataPath + mA2lFilename, false);
                    changes = true;

                    // delete old folder, to save some space, but only, when emtpy (shared projects)
                    IOOperation.SaveDirectoryDelete(oldDataPath);
                }
            }            
            #endregion

            // The base check always runs after the move, so it sees the updated A2L path.
            if (base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport))
                changes = true;

            return changes;
        }
    }
}

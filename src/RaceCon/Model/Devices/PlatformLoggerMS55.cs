/*
 * Defines the MS5.5 logger, which is serialized under the XML type name DataLoggerMS51Logger. It
 * limits A2L validation to "LPI", uses a fixed sort level of 4000 and checks the MS55 license.
 * When it loads a project written before mRCVersion1_3_0_82, it moves A2L and hex files that sit
 * in an MS5.1Logger folder into the local store and deletes the old folder.
 */
namespace RaceCon.Model.Devices {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Xml.Serialization;

    using App.Properties;

    using log4net;

    using RaceCon.Common;
    using static RaceCon.Core.ProgramArchive.Validation;
    using RaceCon.Licensing;

    /// <summary>
    /// The XML name differs from the class name; elements stored under that name deserialize into
    /// this class.
    /// </summary>
    [XmlType("DataLoggerMS51Logger")]
    public class PlatformLoggerMS55 : PlatformLoggerMS55MS56Base {
        #region static methods
        public static string getDisplayTypeName() {
            return App.Properties.Resources.strMS55LoggerName;
        }
        #endregion

        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>() { "LPI" } };

        #region constructors
        /// <summary>
        /// Name and default address are set by the base constructor.
        /// </summary>
        public PlatformLoggerMS55() {
        }

        public PlatformLoggerMS55(string a2lFile, string hexFile, string eccFile, string seedFilename, string errorTextFile, OutingCounterModes outingCounterMode, Guid devicePartGuid, string pathToStaticFiles)
        : base(DevicePids.PLMS55, a2lFile, hexFile, eccFile, seedFilename, errorTextFile, outingCounterMode, devicePartGuid, pathToStaticFiles) {
        }
        #endregion

        #region implemented abstract members of RCElement
        /// <summary>
        /// Hidden from XML and the property grid because it is a fixed value, not saved state.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel {
            get {
                // Fixed sort key for this element type.
                return 4000;
            }
        }
        #endregion

        #region implemented abstract members of Device
        protected internal override Exception LicenseIssueException {
            get {
                return LicenseVerifier.LicenseProperties.LicenseMS55 ? null : new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
            }
        }
        #endregion

        #region implemented abstract members of RCElement
        protected internal override string getDeviceDescriptionPath() {
            return @"\DeviceDescriptions\MS5.5-Logger";
        }
        #endregion
        /// <summary>
        /// Moves file locations for projects written before mRCVersion1_3_0_82. Returns true when
        /// it changed anything, combined with the base result.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            bool retVal = false;
            if ( versionLastWritten < mRCVersion1_3_0_82 ) { // fixes file-path for MS5.1Logger-files
                string expandedFilePath = ((Box) mBox).ExpandedFilesPath;
                // Runs only when the A2L path contains an MS5.1Logger folder segment. The hex file
                // is moved only if it sits in that folder too.
                if ( mA2lFilename.Contains("\\MS5.1Logger\\") ) { // copy old Logger files to new location
                    // The old directory is taken before the A2L path is replaced, because
                    // afterwards that path points at the new location.
                    string oldDir = Path.Combine(expandedFilePath, IOOperation.GetDirectoryName(mA2lFilename));
                    // Stored paths are relative, so they are joined to the expanded files path by
                    // plain string concatenation before copying. The returned path replaces the
                    // stored one.
                    mA2lFilename = copyFileToLocalStore(expandedFilePath + mA2lFilename, false);
                    retVal = true;
                    if ( mHexFilename.Contains("\\MS5.1Logger\\") ) {
                        mHexFilename = copyFileToLocalStore(expandedFilePath + mHexFilename, false);
                    }

                    // Deletes the old folder only after both copies; the 3 is passed to the delete
                    // helper as it stands.
                    IOOperation.SaveDirectoryDelete(oldDir, 3);
                }
            }

            // The base call is the left operand of ||, so its load checks always run, even when
            // this method already changed something.
            return base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || retVal;
        }
    }
}

//==============================<Software Description>=========================
//! @file DevicePDB.cs
//! @ingroup RaceCon_FunctionLayer
//!         Implementation of a device class for the PDB device controller.
//==============================<Using directives>=============================
using System;
using System.IO;
using System.Xml.Serialization;
using RaceCon.Common;
using ProgramArchive = RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Data class. Device that represents a PDB device controller.
    /// </summary>
    public sealed class DevicePDB : DeviceMS5x
    {
        #region Constants

        ///<summary>Default ethernet IP-address.</summary>
        internal const string DEFAULT_IP = "10.10.0.201";

        /// <summary>
        /// Validation only accepts A2L files whose ECU type is "PDBA", on top of the base options.
        /// </summary>
        private protected override Core.ProgramArchive.Validation.Options MakeValidationOptions() =>
            base.MakeValidationOptions() with { SupportedA2LEcuTypes = new System.Collections.Generic.List<string> { "PDBA" } };
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The default constructor of device.
        /// It is needed for reconstruction from
        /// xml project file.
        /// </summary>
        public DevicePDB()
        {
            // Reconstruction from XML starts with the default address; a serialised address, if
            // present, is expected to overwrite it.
            mIPAddress = DEFAULT_IP;
        }

        /// <summary>
        /// Class constructor for initialization of a device with full
        /// parameter list
        /// </summary>
        /// <param name="name">
        /// The name to set from construction.
        /// </param>
        /// <param name="a2lFilename">
        /// The a2l filename to construct from.
        /// </param>
        /// <param name="hexFile">
        /// The hex filename to construct from.
        /// </param>
        /// <param name="seedFilename">
        /// The filename to take the seed/key functionality from.
        /// </param>
        /// <param name="iniFile">
        /// Name of the INI-file.
        /// </param>
        /// <param name="errorTextFile">
        /// The error text file.
        /// </param>
        /// <param name="devicePartGuid">
        /// The device part guid in case of a split device.
        /// </param>
        public DevicePDB(string name,
            string a2lFilename, string hexFile, string seedFilename, string iniFile,
            string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
            // The full constructor has no address parameter, so every new device starts at
            // DEFAULT_IP.
            mIPAddress = DEFAULT_IP;
        }

        #endregion

        #region Public Methods

        #region Device type naming, icons

        /// <summary>
        /// Gets the device type's display name.
        /// </summary>
        /// <returns>Type's name of device as readable string.</returns>
        public static string getDisplayTypeName()
        {
            return global::App.Properties.Resources.strPDBName;
        }

        #endregion

        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Id of MSI representing this device.
        /// </summary>
        public override DevicePids MsiType => DevicePids.PDB_PSUF1;

        /// <summary>
        /// Returns the license exception, if license is missing.
        /// </summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Checked on each read; a new exception is returned while the PDB licence is
                // missing, and null means the device is licensed.
                if (!LicenseVerifier.LicenseProperties.LicensePDB)
                    return new Common.RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        /// <summary>
        /// Evaluates whether the device is an engine controller or not.
        /// </summary>
        /// <returns>The method returns true if the device is an engine controller otherwise false.</returns>
        public override bool isEngineController() { return false; }

        /// <summary>
        /// Get the device hex id.
        /// </summary>
        /// <returns>Hex Id of device.</returns>
        public override RaceCon.Model.Devices.Device.HexIds getHexId() { return Device.HexIds.HEXID_NONE; }

        /// <summary>
        /// Gets the device description path. The path is relative to the base path in the application folder.
        /// </summary>
        /// <returns>Path to devicedescription for this device type.</returns>
        protected internal override string getDeviceDescriptionPath() => @"\DeviceDescriptions\PDB";

        #endregion
    }
}

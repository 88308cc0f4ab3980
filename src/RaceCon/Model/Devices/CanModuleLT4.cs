/*
 * Models a CAN module device built directly on Ecu rather than on EcuArchiveBased. The public
 * constructor passes PID UK and the name "LT4" to the base, with an empty string in the fifth
 * position. Archive validation starts from the base options and swaps in "MS4.4" as the single
 * accepted A2L ECU type. Firmware updates go through a KWP service, and the licence check returns
 * an exception rather than throwing one when the LT4 flag is off.
 */
using RaceCon.Common;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    /// <exclude />
    public sealed class CanModuleLT4 : Ecu, IDeviceSyncSupport, IDeviceA2LBased
    {
        /// <summary>
        /// A2L ECU types accepted when validating archives for this module.
        /// </summary>
        internal static List<string> getSupportedA2LECUTypes()
        {
            // A new list on each call, so a caller that changes it does not alter later
            // validations.
            return new List<string> { "MS4.4" };
        }
        /// <exclude />
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strLT4Name;
        }

        /// <exclude />
        public CanModuleLT4() : base()
        {
        }

        /// <exclude />
        public CanModuleLT4(string a2lFile, string hexFile, Guid devicePartGuid)
            : base(DevicePids.UK, "LT4", a2lFile, hexFile, string.Empty, devicePartGuid)
        {
        }

        /// <exclude />
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get
            {
                // The SYS_LDL_REV_MEAN value cast to int; XmlIgnore keeps it out of XML
                // serialization and Browsable(false) hides it from property grids.
                return (int)SYS_LDL_REV_MEAN;
            }
        }

        /// <exclude />
        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the LT4 licence flag is set; otherwise the exception message names
                // this device type.
                if (!LicenseVerifier.LicenseProperties.LicenseLT4)
                {
                    return new RcLicenseException(this,
                        string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        /// <exclude />
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.em_lt4_16;
        }

        /// <exclude />
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.em_lt4_48;
        }

        /// <exclude />
        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.em_lt4_48x48;
        }

        /// <exclude />
        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_lt4_32px;
        }

        /// <exclude />
        protected internal override string getDeviceDescriptionPath()
        {
            // Shares the CanModule description folder rather than one named after LT4.
            return @"\DeviceDescriptions\CanModule";
        }

        /// <exclude/>
        public override bool isEngineController()
        {
            return false;
        }

        /// <exclude />
        public override PrintType getPrintType()
        {
            return PrintType.None;
        }

        /// <exclude/>
        public override IFirmwareUpdateService FirmwareUpdateService {
            // Each read of the property builds a different service object.
            get {
                // Firmware is flashed over KWP using the MS3_4 ECU type.
                return new KWPFirmwareUpdateService(this, KWPFwFlash.EcuType.MS3_4);
            }
        }
        /// <summary>
        /// Uses the same list that getSupportedA2LECUTypes returns, so changing that method changes
        /// what validation accepts.
        /// </summary>
        private protected override Validation.Options MakeValidationOptions() {
            return base.MakeValidationOptions() with {
                SupportedA2LEcuTypes = getSupportedA2LECUTypes(),
            };
        }
    }
}

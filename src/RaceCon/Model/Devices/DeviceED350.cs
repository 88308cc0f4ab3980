/*
 * Defines a device type built on the MS6 device that changes its display name, images, license
 * check, validation options and how a new archive is chosen. CreateDevice unpacks the source
 * program archive's admin files into an ED350 subfolder of the target path and hands the extractor
 * to the private constructor, which passes the description's PID and a fresh Guid to the base. The
 * archive name stored on the device is the source file name without its extension. Validation
 * narrows the supported A2L ECU types to a list holding only the display name.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    /// <exclude />
    public class DeviceED350 : DeviceMS6
    {
        /// <exclude />
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strED350Name;
        }

        /// <exclude />
        public static DeviceED350 CreateDevice(string ipAddress, MS6DeviceDescription.ECU ecuDef, string srcPath, string targetPath)
        {
            PaExtractor extractor = new PaExtractor();
            extractor.Extract(srcPath, ecuDef.DataPath, targetPath, @"\ED350", FileTypeCategory.AdminFiles);
            return new DeviceED350(ecuDef, ipAddress, extractor) { ProgramArchive = Path.GetFileNameWithoutExtension(srcPath) };
        }

        private protected override Validation.Options MakeValidationOptions()
        {
            // Copies the base options with a record 'with' expression and replaces only the
            // supported A2L ECU type list; every other option stays as the base set it.
            return base.MakeValidationOptions() with
            {
                SupportedA2LEcuTypes = new System.Collections.Generic.List<string> { getDisplayTypeName() },
            };
        }

        /// <exclude />
        public DeviceED350() : base()
        {
        }

        /// <summary>
        /// Casts the description's PID to DevicePids; each device made this way gets a new Guid.
        /// </summary>
        private DeviceED350(MS6DeviceDescription.ECU ecuDef, string ipAddress, PaExtractor ex) : base((DevicePids)ecuDef.PID, ecuDef, ipAddress, ex, Guid.NewGuid())
        {
        }

        /// <exclude/>
        private protected override string PstLockName
        {
            get
            {
                // The lock name is the localized display name, so it follows whatever string the
                // resources hold.
                return getDisplayTypeName(); // for Pst security
            }
        }

        /// <exclude />
        protected internal override System.Exception LicenseIssueException
        {
            get
            {
                // Returns an exception object instead of throwing it; null means the license
                // allows this device type.
                if (!LicenseVerifier.LicenseProperties.LicenseED350)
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
            return App.Properties.Resources.CustomECU_16;
        }

        /// <exclude />
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.CustomECU_48;
        }

        /// <exclude />
        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.unknown_48x48;
        }

        /// <exclude />
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public override int SortLevel
        {
            get
            {
                return (int)SYS_LDL_REV_MAX;
            }
        }

        /// <exclude />
        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.rcfl_device_unknown_32px;
        }

        /// <exclude/>
        public override void SelectNewProgramArchive()
        {
            // Uses SelectPstArchive with its defaults: preserving the dataset is allowed and no
            // CAN out check is asked for.
            SelectPstArchive();
        }
        /// <exclude/>
        protected internal override string getDeviceDescriptionPath()
        {
            return null;
        }

        /// <exclude/>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // The visitor overload for DeviceED350 is chosen at compile time from the static type
            // of this.
            return visitor.Visit(this);
        }
    }
}

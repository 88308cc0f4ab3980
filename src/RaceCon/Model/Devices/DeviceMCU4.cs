/*
 * Models an MCU4 device on DeviceMS6, created from a program archive plus a device description.
 * CreateDevice takes the description's first ECU definition and resolves the address for the given
 * PID. It extracts the admin files into an "\MCU4" folder under the target path and hands the
 * extractor to a private constructor with a new Guid. Because getDeviceDescriptionPath returns
 * null, archives are chosen through the PST dialog. The display type name serves both as the
 * accepted A2L ECU type and as the PST lock name.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    /// <exclude />
    public class DeviceMCU4 : DeviceMS6
    {
        /// <exclude />
        public static new string getDisplayTypeName()
        {
            return App.Properties.Resources.strMCU4Name;
        }

        /// <exclude />
        public static DeviceMCU4 CreateDevice(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath)
        {
            // First throws InvalidOperationException when the description lists no devices; any
            // further definitions are ignored.
            MS6DeviceDescription.ECU ecuDef = devDesc.Devices.First();
            // Discovery address for the PID is preferred; the description's host IP is the
            // fallback.
            string ip = ecuDef.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;

            PaExtractor extractor = new PaExtractor();
            // The extraction result is not inspected before the device is built from the
            // extractor.
            extractor.Extract(srcPath, ecuDef.DataPath, targetPath, @"\MCU4", FileTypeCategory.AdminFiles);
            // ProgramArchive is set after construction; for "D:\pst\car.pst" it becomes "car".
            return new DeviceMCU4(pid, ecuDef, ip, extractor) { ProgramArchive = Path.GetFileNameWithoutExtension(srcPath) };
        }

        private protected override Validation.Options MakeValidationOptions()
        {
            // Keeps the base options and swaps in the display name as the accepted A2L type, so
            // changing that resource string changes what validates.
            return base.MakeValidationOptions() with
            {
                SupportedA2LEcuTypes = new System.Collections.Generic.List<string> { getDisplayTypeName() },
            };
        }

        /// <exclude />
        public DeviceMCU4() : base()
        {
        }

        /// <exclude />
        private DeviceMCU4(DevicePids pid, MS6DeviceDescription.ECU ecuDef, string ipAddress, PaExtractor ex) : base(pid, ecuDef, ipAddress, ex, Guid.NewGuid())
        {
        }

        /// <exclude/>
        private protected override string PstLockName
        {
            get
            {
                // Same string as the display type name, so both change together.
                return getDisplayTypeName(); // for Pst security
            }
        }

        /// <exclude />
        protected internal override System.Exception LicenseIssueException
        {
            get
            {
                // Null when the MCU4 licence flag is set; otherwise an RcLicenseException naming
                // the type.
                if (!LicenseVerifier.LicenseProperties.LicenseMCU4)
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
            // Small icon varies by location suffix, falling back to "mcu4_16".
            return GetDiscoverImage("mcu4", "_16");
        }

        /// <exclude />
        public override Image getImageSmall3D()
        {
            // Same 48-pixel image as getImageDevice2D; unlike getImageSmall2D it does not vary by
            // location.
            return App.Properties.Resources.mcu4_48;
        }

        /// <exclude />
        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.mcu4_48;
        }

        /// <exclude />
        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.mcu4_32;
        }

        /// <exclude />
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public override int SortLevel
        {
            get
            {
                // Fixed sort position relative to other devices.
                return 7000;
            }
        }

        /// <exclude/>
        public override void SelectNewProgramArchive()
        {
            // Default arguments apply: the dataset may be preserved and no CAN-out consistency
            // check runs.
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
            // The visitor's overload for DeviceMCU4 is chosen at compile time from the static type
            // of this.
            return visitor.Visit(this);
        }
    }
}

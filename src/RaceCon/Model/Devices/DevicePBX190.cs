/*
 * Defines the PBX190 device on top of the PBX90 OEM device and overrides only its display name,
 * creation, PST lock name, license check and images. createDevice unpacks the source archive's PBX
 * files into a PBX190 subfolder of the target path and passes the extractor to the base
 * constructor. The archive name kept on the device is the source file name without its extension.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    /// <exclude/>
    public class DevicePBX190 : DevicePBX90OEM
    {
        /// <exclude />
        public new static string getDisplayTypeName()
        {
            return App.Properties.Resources.strPBX190Name;
        }

        /// <exclude />
        public static DevicePBX190 createDevice(string ipAddress, MS6DeviceDescription.ECU ecuDef, string srcPath, string targetPath)
        {
            var ex = new PaExtractor();
            ex.Extract(srcPath, ecuDef.DataPath, targetPath, @"\PBX190", FileTypeCategory.PBXFiles);
            // The object initializer sets ProgramArchive after the constructor has run, through
            // the inherited property setter.
            return new DevicePBX190(ipAddress, ex, ecuDef) { ProgramArchive = Path.GetFileNameWithoutExtension(srcPath) };
        }

        /// <exclude/>
        public DevicePBX190()
            : base()
        {
        }
        /// <exclude/>
        private DevicePBX190(string ipAddress, PaExtractor ex, MS6DeviceDescription.ECU ecuDef) : base(ipAddress, ex, ecuDef)
        {
        }

        /// <exclude/>
        private protected override string PstLockName => "PBX190A"; // for Pst security

        /// <exclude />
        protected internal override System.Exception LicenseIssueException
        {
            get
            {
                // Returns an exception object for the caller to raise or report; null when
                // LicensePBX190 is set.
                if (!LicenseVerifier.LicenseProperties.LicensePBX190)
                {
                    return new RcLicenseException(this,
                        string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        /// <exclude/>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.PBX190_16x16;
        }

        /// <exclude/>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.PBX190_48x48_3D;
        }

        /// <exclude/>
        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.PBX190_48x48;
        }

        /// <exclude/>
        public override Image getImageRibbonLarge()
        {
            // The ribbon reuses the 48x48 device image.
            return getImageDevice2D();
        }
    }
}

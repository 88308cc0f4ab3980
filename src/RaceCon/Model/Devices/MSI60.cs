using System;
using System.ComponentModel;
using System.Drawing;
using App.Properties;
using RaceCon.Common;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// The MSI60 sensor box: a platform at one of the discover locations that evaluates its
    /// sensors and sends them on, with two sensor supplies of selectable voltage (written to the
    /// box as SENS_5V_10V_1_SELECT and SENS_5V_10V_2_SELECT).
    /// </summary>
    public class MSI60 : PlatformSensorBox
    {
        /// <summary>The voltage of a sensor supply; the value is the one the box's selector takes.</summary>
        public enum PowerSupplyType
        {
            [Description("5 V")]
            V5 = 0,
            [Description("10 V")]
            V10 = 1,
        }

        private PowerSupplyType mPowerSupply1;
        private PowerSupplyType mPowerSupply2;

        public new static string getDisplayTypeName() => Resources.strMSI60Name;

        public MSI60()
        {
        }

        public MSI60(DevicePids location, PaExtractor ex, PowerSupplyType powerSupply1, PowerSupplyType powerSupply2) : base(location, ex)
        {
            mPowerSupply1 = powerSupply1;
            mPowerSupply2 = powerSupply2;
        }

        public PowerSupplyType PowerSupply1
        {
            get => mPowerSupply1;
            set => mPowerSupply1 = value;
        }

        public PowerSupplyType PowerSupply2
        {
            get => mPowerSupply2;
            set => mPowerSupply2 = value;
        }

        protected internal override Exception LicenseIssueException =>
            LicenseVerifier.LicenseProperties.LicenseMSI60 ? null : new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));

        public override Image getImageSmall2D() => Resources.msi60_16;

        public override Image getImageSmall3D() => Resources.msi60_48;

        /// <summary>The image of its location (msi60_c ...), else the plain one.</summary>
        public override Image getImageDevice2D() => GetDiscoverImage("msi60", "_48x48") ?? Resources.msi60_48x48;

        public override Image getImageRibbonLarge() => getImageDevice2D();
    }
}

/*
 * Represents a characteristic taken from an ECU's A2L description and links it to the device that
 * holds it. The address and refresh rate come from the A2L characteristic, with the device
 * building the final address. requestOnlineValue reads the current bytes from the device into the
 * working page of the memory image. Visibility hides some names by prefix on platforms, and hides
 * burst channels on loggers without an ECU, unless a master license is present.
 */
using NORREFEN.A2L;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;


namespace RaceCon.Model.Signals
{
    using DataTypes = RaceCon.A2L.DataTypes;
    using ByteOrders = RaceCon.A2L.ByteOrders;
    public sealed class CharacteristicECU : CharacteristicECUBase, IA2LResource
    {
        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strDisplayTypeCharactECU;
        }

        /// <summary>
        /// Name prefixes that IsNameHidden matches with StartsWith, so any name beginning with one
        /// of them is hidden.
        /// </summary>
        private static readonly string[] HiddenChararcteristicNames = new string[]
        {
                "CfgMat",
                "adjust_",
                "CAN_BUS"
        };

        public CharacteristicECU()
        {
        }

        public CharacteristicECU(string a2LCharacteristicName, FileExtensions fileUsage)
        {
            initFromA2l();
            mA2LName = a2LCharacteristicName;

            BoxElement.LicenseRolesController.InitializeA2LVisibilities(this);
        }

        int IA2LResource.A2LIndex
        {
            get
            {
                return 0;    // characteristics are not in the list, they are searched in the ecc obj 
            }
        }

        [XmlIgnore]
        public override uint Address
        {
            get
            {
                // Yields 0 when there is no device; a missing A2L characteristic passes address 0
                // on to BuildDeviceAddress.
                return getDevice()?.BuildDeviceAddress(getA2LCharacteristic()?.Address ?? 0) ?? 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads the value from the connected device into the working page of the memory image,
        /// so that ValueWP shows it; false when the device is not reached or the read fails.
        /// </summary>
        public bool requestOnlineValue()
        {
            Device device = getDevice();
            var buffer = new byte[getSize()];
            // Short-circuit order matters: the work page is written only after a successful read,
            // and nothing is written when no controller is present.
            if (device?.DeviceController == null || !device.DeviceController.readDataSync(buffer, Address)
                || !device.DeviceMemory.setData(RaceCon.FunctionLayer.BoxModel.DevicePage.WorkPage, Address, buffer))
            {
                return false;
            }
            // Reload follows setData so that ValueWP picks up the new bytes before listeners are
            // told of the change.
            ValueWP.reload();
            changedBoxElementValueNoDB(new BoxElement[] { this });
            return true;
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string UnitGroup
        {
            get { return string.Empty; }
            set { }
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visType = base.getVisibilityType(testHidden);
            // Extra hiding rules apply only to elements the base already shows; a base result of
            // None is returned unchanged.
            if (visType > VisibilityType.None)
            {
                Device device = getDevice();
                if (device is Platform && IsNameHidden(Name))
                {
                    return VisibilityType.None;
                }
                PlatformLogger logger = device as PlatformLogger;
                // On a logger with no ECU, BT60 burst channels stay visible only when that logger
                // is the vehicle's system logger and burst channels are not switched off; without
                // a parent vehicle they are hidden.
                if (logger != null && logger.ECU is null
                    && ChannelECU.IsBT60Burst(mA2LName))
                {
                    Vehicle vehicle = this.getParent<Vehicle>();
                    if (logger != vehicle?.SystemLogger
                        || vehicle?.BurstChannelsVisible() == false)
                    {
                        return VisibilityType.None;
                    }
                }
            }
            return visType;
        }

        [CoverageExclude]
        public override List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<System.Windows.Forms.ToolStripItem> oRet = base.getCMItems(ribbonView);

            getBasicCMItems(BasicBoxElementTasks.Properties, oRet);

            return oRet;
        }

        public override MeasurementStartMode getMode()
        {
            A2LCharacteristic a2lChar = getA2LCharacteristic();
            // A missing A2L characteristic makes the lifted comparison false, so the mode is
            // NotSupported.
            if (a2lChar?.MaxRefreshRate > 0)
            {
                return MeasurementStartMode.StartAutomatic;
            }

            return MeasurementStartMode.NotSupported;
        }

        public override long getMaxRefreshRate()
        {
            return getA2LCharacteristic().MaxRefreshRate;
        }

        public static bool IsNameHidden(string name)
        {
            // With a master license no name is hidden.
            if (LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                return false;
            }
            else
            {
                return HiddenChararcteristicNames.FirstOrDefault(x => name.StartsWith(x)) != null;
            }
        }

        [CoverageExclude]
        protected override PropertyDescriptorCollection prepareProperties()
        {
            PropertyDescriptorCollection props = base.prepareProperties();
            DataTypes dataType = DataType;
            // Walks backwards so that RemoveAt does not shift properties that have not yet been
            // visited.
            for (int i = props.Count - 1; i >= 0; --i)
            {
                PropertyDescriptor desc = props[i];
                string name = props[i].Name;
                switch (name)
                {
                    case "Quantisation":
                        // Quantisation has no meaning for string values (the description has no
                        // bool data type), so the property is hidden.
                        if (Type == A2LCharacteristicType.ASCII)
                        {
                            props.RemoveAt(i);
                        }
                        break;

                }
            }
            return props;
        }

    }
}

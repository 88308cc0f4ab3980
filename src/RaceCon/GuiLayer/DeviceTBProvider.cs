/*
 * Builds the tree of devices shown in the device toolbox. The constructor calls five static
 * factories in a fixed order. Each factory creates a category marked Opened and adds one
 * ToolDataItem for each device the license allows, then the constructor stores all five categories
 * in the inherited mToolDataRoot. Every device uses the same test: a master license, or that
 * device's own LicenseProperties flag. Each item gets a number that matches a position in the two
 * static icon arrays, and getSmallTypeIcons and getLargeTypeIcons return those arrays. License
 * flags are read only while the constructor runs, so a later license change shows up only in a new
 * instance.
 */
using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A ToolDataProvider representin the Device Toolbox.
    /// </summary>
    public sealed class DeviceTBProvider : ToolDataProvider
    {
        /// <summary>
        /// Constructs a new DeviceTBProvider
        /// </summary>
        public DeviceTBProvider()
        {
            // The order of this list fixes the order of the categories in the root: Displays,
            // ECUs, Power control unit, Data logging systems, CAN modules. Each factory runs its
            // license checks right here. A category whose checks all fail is still added, with an
            // empty item list.
            List<ToolDataCategory> lstCategory = new List<ToolDataCategory>
            {
                MakeDisplayCategory(),
                MakeECUCategory(),
                MakePowerControlUnitCategory(),
                MakeLoggerCategory(),
                MakeCANModulesCategory()
            };
            // mToolDataRoot is inherited from ToolDataProvider. It is assigned here and nowhere
            // else in this class, so the items show the license state at the moment of
            // construction.
            mToolDataRoot = new ToolDataRoot
            {
                ToolDataCategories = lstCategory
            };
        }
        /// <summary>
        /// Builds the CAN modules category. It holds at most one entry, the LT4. With neither a
        /// master license nor the LT4 flag, the category comes back with an empty list.
        /// </summary>
        private static ToolDataCategory MakeCANModulesCategory()
        {
            // The master flag is read once into a local and reused in each check below. Every
            // factory in this class follows the same pattern.
            bool isMaster = LicenseProperties.IsMasterLicense;
            ToolDataCategory categoryCanModules =
                new ToolDataCategory("CAN modules", false)
                {
                    ToolDataItems = new List<ToolDataItem>(),
                    Opened = true
                };

            // The rule for every device is: a master license shows it whatever its own flag says;
            // otherwise only its specific flag decides.
            if (isMaster
                || LicenseProperties.LicenseLT4)
            {
                // ToolBoxDevice takes the BoxElements kind, a fresh model instance, the name and
                // description resources, and a header image. LT4 passes null for the image, and so
                // do BT60, PDB and the bypass ECU.
                var lt4 = new ToolBoxDevice(BoxElements.LT4, new CanModuleLT4(),
                    App.Properties.Resources.strLT4Name,
                    App.Properties.Resources.strEMLT4Description,
                    null);
                // The item's label is the device's Name. 19 is the position of em_lt4_16 and
                // em_lt4_48 in mSmallImages and mLargeImages. Every item number in this class
                // lines up with those two arrays in the same way.
                categoryCanModules.ToolDataItems.Add(new ToolDataItem(lt4, lt4.Name, 19));
            }
            return categoryCanModules;
        }

        /// <summary>
        /// Logging systems.
        /// </summary>
        private static ToolDataCategory MakeLoggerCategory()
        {
            bool isMaster = LicenseProperties.IsMasterLicense;
            // Up to eleven devices can be added here, one per license flag: C60, C65, C70, C80,
            // C50, M60, MSI60, BT60, FM40, CG65 and CG3. The list is sorted at the end.
            ToolDataCategory categoryLoggingSystems =
                new ToolDataCategory("Data logging systems", false)
                {
                    ToolDataItems = new List<ToolDataItem>(),
                    Opened = true
                };

            if (isMaster
                || LicenseProperties.LicenseDLP)
            {
                var c60 = new ToolBoxDevice(BoxElements.C60, new PlatformLoggerC60(),
                    App.Properties.Resources.strC60Name,
                    App.Properties.Resources.strC60Description,
                    App.Properties.Resources.c60_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(c60, c60.Name, 13));
            }

            if (isMaster
                || LicenseProperties.LicenseC65)
            {
                // C65 uses the C60 header image and icon number 13 (c60_16), and takes the generic
                // strNoDevDesc description. C70 and C80 below also use strNoDevDesc.
                var c65 = new ToolBoxDevice(BoxElements.C65, new PlatformLoggerC65(),
                    App.Properties.Resources.strC65Name,
                    App.Properties.Resources.strNoDevDesc,
                    App.Properties.Resources.c60_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(c65, c65.Name, 13));
            }

            if (isMaster
                || LicenseProperties.LicenseC70)
            {
                // C70 and C80 both use the C50 header image, but C70 takes icon 14 (c50_16) while
                // C80 takes 13 (c60_16).
                var c70 = new ToolBoxDevice(BoxElements.C70, new PlatformLoggerC70(),
                    App.Properties.Resources.strC70Name,
                    App.Properties.Resources.strNoDevDesc,
                    App.Properties.Resources.c50_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(c70, c70.Name, 14));
            }

            if (isMaster
                || LicenseProperties.LicenseC80)
            {
                var c80 = new ToolBoxDevice(BoxElements.C80, new PlatformLoggerC80(),
                    App.Properties.Resources.strC80Name,
                    App.Properties.Resources.strNoDevDesc,
                    App.Properties.Resources.c50_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(c80, c80.Name, 13));
            }

            if (isMaster
                || LicenseProperties.LicenseC50)
            {
                var c50 = new ToolBoxDevice(BoxElements.C50, new PlatformLoggerC50(),
                    App.Properties.Resources.strC50Name,
                    App.Properties.Resources.strC50Description,
                    App.Properties.Resources.c50_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(c50, c50.Name, 14));
            }

            if (isMaster
                || LicenseProperties.LicenseM60)
            {
                var M60 = new ToolBoxDevice(BoxElements.M60, new Model.Devices.M60(),
                    App.Properties.Resources.strM60Name,
                    App.Properties.Resources.strM60Description,
                    App.Properties.Resources.m60_hdr);
                // 15 selects m60_16 and m60_48, and 16 below selects the msi60 icons.
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(M60, M60.Name, 15));
            }

            if (isMaster
                || LicenseProperties.LicenseMSI60)
            {
                var MSI60 = new ToolBoxDevice(BoxElements.MSI60, new Model.Devices.MSI60(),
                    App.Properties.Resources.strMSI60Name,
                    App.Properties.Resources.strMSI60NoDescription,
                    App.Properties.Resources.msi60_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(MSI60, MSI60.Name, 16));
            }

            if (isMaster
                || LicenseProperties.LicenseBT60)
            {
                var bt60 = new ToolBoxDevice(BoxElements.BT60, new DeviceBT60(), 
                    App.Properties.Resources.strBT60Name,
                    App.Properties.Resources.strBT60Description,
                    null);
                // 17 is the position of bt55_16 and bt55_48, which is the icon BT60 uses.
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(bt60, bt60.Name, 17));
            }

            if (isMaster
                || LicenseProperties.LicenseFM40)
            {
                // FM40 is registered with BoxElements.Telemetry. It uses Telemetrie_48x48 as its
                // header image, and that same picture sits at position 18 of mLargeImages.
                var FM40 = new ToolBoxDevice(BoxElements.Telemetry, new TelemetryFM40(),
                    App.Properties.Resources.strFM40Name,
                    App.Properties.Resources.strTelemetryDescription,
                    App.Properties.Resources.Telemetrie_48x48);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(FM40, FM40.Name, 18));
            }

            if (isMaster
                || LicenseProperties.LicenseCG65)
            {
                var cg65 = new ToolBoxDevice(BoxElements.CG65, new DeviceCG65(),
                    App.Properties.Resources.strCG65Name,
                    App.Properties.Resources.strCG65Description,
                    App.Properties.Resources.cg65_48x48_3D);
                // 24 and 31 are the cg65 and CG3 positions in both icon arrays.
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(cg65, cg65.Name, 24));
            }

            if (isMaster
                || LicenseProperties.LicenseCG3)
            {
                var cg3 = new ToolBoxDevice(BoxElements.CG3, new DeviceCG3(),
                    App.Properties.Resources.strCG3Name,
                    App.Properties.Resources.strCG3Desc,
                    App.Properties.Resources.CG3_hdr);
                categoryLoggingSystems.ToolDataItems.Add(new ToolDataItem(cg3, cg3.Name, 31));
            }

            // List<T>.Sort uses ToolDataItem's default comparison, so the final order comes from
            // that comparison and not from the order of the blocks above. Where a new block is
            // placed in this method does not change where its device appears.
            categoryLoggingSystems.ToolDataItems.Sort();
            return categoryLoggingSystems;
        }

        /// <summary>
        /// Builds the power control unit category with up to two entries, PBX90 and then PBX190.
        /// Unlike the logger and display lists, this list is not sorted, so it is returned in
        /// insertion order.
        /// </summary>
        private static ToolDataCategory MakePowerControlUnitCategory()
        {
            bool isMaster = LicenseProperties.IsMasterLicense;
            ToolDataCategory categoryMathModules =
                new ToolDataCategory("Power control unit", false)
                {
                    ToolDataItems = new List<ToolDataItem>(),
                    Opened = true
                };

            // PBX90 is gated by the OEM flag and built from DevicePBX90OEM. Its icon number 20 is
            // PBX90_16x16 and PBX90_48x48_3D.
            if (isMaster
                || LicenseProperties.LicensePBX90OEM)
            {
                var PBX90 = new ToolBoxDevice(BoxElements.PBX90, new DevicePBX90OEM(),
                    App.Properties.Resources.strPBX90Name,
                    App.Properties.Resources.strPBX90OEM,
                    App.Properties.Resources.PBX90_48x48_3D);
                categoryMathModules.ToolDataItems.Add(new ToolDataItem(PBX90, PBX90.Name, 20));
            }
            
            
            if (isMaster
                || LicenseProperties.LicensePBX190)
            {
                var PBX190 = new ToolBoxDevice(BoxElements.PBX190, new DevicePBX190(),
                    App.Properties.Resources.strPBX190Name,
                    App.Properties.Resources.strPBX190,
                    App.Properties.Resources.PBX190_48x48_3D);
                // 23 is the PBX190 position in both icon arrays.
                categoryMathModules.ToolDataItems.Add(new ToolDataItem(PBX190, PBX190.Name, 23));
            }

            return categoryMathModules;
        }

        /// <summary>
        /// Creates the category with the ECU entries.
        /// </summary>
        private static ToolDataCategory MakeECUCategory()
        {
            // Up to 26 ECU entries can be added. The list is never sorted, so they appear in the
            // order of these blocks, from MS3 Sport down to the sim device.
            bool isMaster = LicenseProperties.IsMasterLicense;
            ToolDataCategory categoryECUs =
                new ToolDataCategory("ECUs", false)
                {
                    ToolDataItems = new List<ToolDataItem>(),
                    Opened = true
                };

            if (isMaster
                || LicenseProperties.LicenseMS3Sport)
            {
                var MS3SPORT = new ToolBoxDevice(BoxElements.MS3Sport, new DeviceMS3Sport(),
                    App.Properties.Resources.strMS3SportName,
                    App.Properties.Resources.strMS3SportDescription,
                    App.Properties.Resources.ms3_sport_hdr);
                // 2 and 3 select the ms31 and ms40 icons for MS3 Sport and MS4 Sport.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS3SPORT, MS3SPORT.Name, 2));
            }

            if (isMaster
                || LicenseProperties.LicenseMS4Sport)
            {
                var MS4SPORT = new ToolBoxDevice(BoxElements.MS4Sport, new DeviceMS4Sport(),
                    App.Properties.Resources.strMS4SportName,
                    App.Properties.Resources.strMS4SportDescription,
                    App.Properties.Resources.ms4_sport_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS4SPORT, MS4SPORT.Name, 3));
            }

            if (isMaster
                || LicenseProperties.LicenseMS46)
            {
                // MS4.6 sits between MS4 Sport and MS15 Sport in the list and uses icon 25.
                var ms46 = new ToolBoxDevice(BoxElements.MS46, new DeviceMS46(),
                        App.Properties.Resources.strMS46Name,
                        App.Properties.Resources.strMS46Description,
                    App.Properties.Resources.MS4_6_48x48_3D);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(ms46, ms46.Name, 25));
            }

            if (isMaster
                || LicenseProperties.LicenseMS15Sport)
            {
                var MS15SPORT = new ToolBoxDevice(BoxElements.MS15Sport, new DeviceMS15Sport(),
                    App.Properties.Resources.strMS15SportName,
                    App.Properties.Resources.strMS15SportDescription,
                    App.Properties.Resources.ms15sport_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS15SPORT, MS15SPORT.Name, 4));
            }

            if (isMaster
                || LicenseProperties.LicenseMS15)
            {
                var MS15 = new ToolBoxDevice(BoxElements.MS15, new DeviceMS15(),
                    App.Properties.Resources.strMS151Name,
                    App.Properties.Resources.strMS15Description,
                    App.Properties.Resources.ms15_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS15, MS15.Name, 5));
            }

            // This block builds a second entry with BoxElements.MS15 and a new DeviceMS15. It
            // differs from the entry above only in its name and description resources. Under a
            // master license both are added, giving two items of the same kind that share icon 5.
            if (isMaster
                || LicenseProperties.LicenseMS15_2)
            {
                var MS15 = new ToolBoxDevice(BoxElements.MS15, new DeviceMS15(),
                    App.Properties.Resources.strMS152Name,
                    App.Properties.Resources.strMS15_2Description,
                    App.Properties.Resources.ms15_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS15, MS15.Name, 5));
            }

            if (isMaster
                || LicenseProperties.LicenseMS50)
            {
                var MS50 = new ToolBoxDevice(BoxElements.MS50, new DeviceMS50(),
                    App.Properties.Resources.strMS50Name,
                    App.Properties.Resources.strMS50Description,
                    App.Properties.Resources.ms5_hdr);
                // 6 is the ms5 icon. MS58 and PDB further down use the same number.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS50, MS50.Name, 6));
            }

            if (isMaster
                || LicenseProperties.LicenseMS51)
            {
                var MS51 = new ToolBoxDevice(BoxElements.MS51, new DeviceMS51(),
                    App.Properties.Resources.strMS51Name,
                    App.Properties.Resources.strMS51Description,
                    App.Properties.Resources.ms51_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS51, MS51.Name, 7));
            }

            if (isMaster
                || LicenseProperties.LicenseMS52)
            {
                var MS52 = new ToolBoxDevice(BoxElements.MS52, new DeviceMS52(),
                    App.Properties.Resources.strMS52Name,
                    App.Properties.Resources.strMS52Description,
                    App.Properties.Resources.ms52_hdr);
                // 7 and 8 select the ms51 and ms52 icons.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS52, MS52.Name, 8));
            }

            if (isMaster
                || LicenseProperties.LicenseMS55)
            {
                // MS55 uses the MS52 header image but icon 9 (ms56). MS56 and MS6 also use icon 9,
                // so these three entries share one icon.
                var MS55 = new ToolBoxDevice(BoxElements.MS55, new DeviceMS55(),
                    App.Properties.Resources.strMS55Name,
                    App.Properties.Resources.strMS55Description,
                    App.Properties.Resources.ms52_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS55, MS55.Name, 9));
            }

            if (isMaster
                || LicenseProperties.LicenseMS56)
            {
                var MS56 = new ToolBoxDevice(BoxElements.MS56, new DeviceMS56(),
                    App.Properties.Resources.strMS56Name,
                    App.Properties.Resources.strMS56Description,
                    App.Properties.Resources.ms56_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS56, MS56.Name, 9));
            }

            if (isMaster
                    || LicenseProperties.LicenseMS6)
            {
                var MS6 = new ToolBoxDevice(BoxElements.MS6, new DeviceMS6(),
                        App.Properties.Resources.strMS6Name,
                        App.Properties.Resources.strMS6Description,
                        App.Properties.Resources.ms56_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS6, MS6.Name, 9));
            }

            if (isMaster
                || LicenseProperties.LicenseMS7)
            {
                var MS7 = new ToolBoxDevice(BoxElements.MS7, new DeviceMS7(),
                    App.Properties.Resources.strMS7Name,
                    App.Properties.Resources.strMS7Description,
                    App.Properties.Resources.ms7_4_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS7, MS7.Name, 22));
            }

            if (isMaster
                || LicenseProperties.LicenseMS58)
            {
                // The local is named MS5 but holds the MS58 device. It shares the ms5_hdr header
                // image and icon 6 with MS50.
                var MS5 = new ToolBoxDevice(BoxElements.MS58, new DeviceMS58(),
                    App.Properties.Resources.strMS58Name,
                    App.Properties.Resources.strMS58Description,
                    App.Properties.Resources.ms5_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS5, MS5.Name, 6));
            }

            if (isMaster
                || LicenseProperties.LicenseMS24)
            {
                var MS24 = new ToolBoxDevice(BoxElements.MS24, new DeviceMS24(),
                    App.Properties.Resources.strMS24Name,
                    App.Properties.Resources.strMS24Description,
                    App.Properties.Resources.ms24_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS24, MS24.Name, 10));
            }

            if (isMaster
                || LicenseProperties.LicenseMS24IP)
            {
                // MS24IP reuses the MS24 description and header image, and VCU below uses the same
                // header. MS24, MS24IP and VCU all take icon 10.
                var MS24IP = new ToolBoxDevice(BoxElements.MS24IP, new DeviceMS24IP(),
                    App.Properties.Resources.strMS24IPName,
                    App.Properties.Resources.strMS24Description,
                    App.Properties.Resources.ms24_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS24IP, MS24IP.Name, 10));
            }

            if (isMaster
                || LicenseProperties.LicenseVCU)
            {
                var VCU = new ToolBoxDevice(BoxElements.VCU, new DeviceVCU(),
                    App.Properties.Resources.strVCUName,
                    App.Properties.Resources.strVCUDescription,
                    App.Properties.Resources.ms24_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(VCU, VCU.Name, 10));
            }

            if (isMaster
                || LicenseProperties.LicenseMS25Sport)
            {
                var MS25SPORT = new ToolBoxDevice(BoxElements.MS25Sport, new DeviceMS25Sport(),
                    App.Properties.Resources.strMS25SportName,
                    App.Properties.Resources.strMS25SportDescription,
                    App.Properties.Resources.MS25SPORT_48x48_3D);
                // 21 is the MS25SPORT position in both icon arrays.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MS25SPORT, MS25SPORT.Name, 21));
            }
            
            if (isMaster
                || LicenseProperties.LicensePDB)
            {
                // PDB is registered as BoxElements.PDBDevice with no header image and uses the
                // MS50 icon number 6.
                var PDB = new ToolBoxDevice(BoxElements.PDBDevice, new DevicePDB(),
                    App.Properties.Resources.strPDBName,
                    App.Properties.Resources.strPDBDescription,
                    null);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(PDB, PDB.Name, 6));
            }
            
            if (isMaster
                || LicenseProperties.LicensePSU_F1)
            {
                var PSU_F1 = new ToolBoxDevice(BoxElements.PSU_F1, new DevicePSU_F1(),
                    App.Properties.Resources.strPSUF1Name,
                    App.Properties.Resources.strPSU_F1Description,
                    App.Properties.Resources.psu_f1_hdr);
                // 11 selects the psu_f1 icons. The plain PSU below uses 30, the psu icons.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(PSU_F1, PSU_F1.Name, 11));
            }
            
            if (isMaster
                || LicenseProperties.LicensePSU)
            {
                var PSU = new ToolBoxDevice(BoxElements.PSU, new DevicePSU(),
                    App.Properties.Resources.strPSUName,
                    App.Properties.Resources.strPSUDescription,
                    App.Properties.Resources.psu_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(PSU, PSU.Name, 30));
            }
            
            // The bypass ECU has a null header image and icon 13, which is the C60 logger icon.
            if (isMaster || LicenseProperties.LicenseBypassECU)
            {
                var bypassEcu = new ToolBoxDevice(BoxElements.BypassECU, new BypassECU(),
                    App.Properties.Resources.strBypassECUName,
                    App.Properties.Resources.strBypassECUDescription,
                    null);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(bypassEcu, bypassEcu.Name, 13));
            }

            if (isMaster
                || LicenseProperties.LicenseED350)
            {
                // ED350, CustomEcu and SimDevice all use the CustomECU_hdr header image and icon
                // 12. ED350 takes the generic strNoDevDesc description.
                var ED350 = new ToolBoxDevice(BoxElements.ED350, new DeviceED350(),
                    App.Properties.Resources.strED350Name,
                    App.Properties.Resources.strNoDevDesc,
                    App.Properties.Resources.CustomECU_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(ED350, ED350.Name, 12));
            }
            if (isMaster
                || LicenseProperties.LicenseMCU4)
            {
                var MCU4 = new ToolBoxDevice(BoxElements.MCU4, new DeviceMCU4(),
                    App.Properties.Resources.strMCU4Name,
                    App.Properties.Resources.strMCU4Description,
                    App.Properties.Resources.mcu4_hdr);
                // 29 is the mcu4 position in both icon arrays.
                categoryECUs.ToolDataItems.Add(new ToolDataItem(MCU4, MCU4.Name, 29));
            }

            if (isMaster
                || LicenseProperties.LicenseCustomECU)
            {
                var customECU = new ToolBoxDevice(BoxElements.CustomEcu, new CustomEcu(),
                    App.Properties.Resources.strCustomECUName,
                    App.Properties.Resources.strCustomECUDescription,
                    App.Properties.Resources.CustomECU_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(customECU, customECU.Name, 12));
            }

            if (isMaster
                || LicenseProperties.LicenseSimDevice)
            {
                var simDevice = new ToolBoxDevice(BoxElements.SimDevice, new SimDevice(),
                    App.Properties.Resources.strSimDeviceName,
                    App.Properties.Resources.strSimDeviceDescription,
                    App.Properties.Resources.CustomECU_hdr);
                categoryECUs.ToolDataItems.Add(new ToolDataItem(simDevice, simDevice.Name, 12));
            }

            // Returned unsorted. If no license check passed, the list is empty.
            return categoryECUs;
        }

        private static ToolDataCategory MakeDisplayCategory()
        {
            // Unlike the other factories, this one builds every device into the single local
            // variable device, overwriting it in each block that passes. Each ToolDataItem is
            // created right after the assignment, so each item gets its own ToolBoxDevice.
            var categoryDisplays = new ToolDataCategory("Displays", false)
            {
                ToolDataItems = new List<ToolDataItem>(),
                Opened = true
            };
            // Starts as null and stays null when no display check passes. It is only read inside a
            // block that has just assigned it.
            ToolBoxDevice device = null;
            bool isMaster = LicenseProperties.IsMasterLicense;
            if (isMaster
                || LicenseProperties.LicenseDDU7)
            {
                device = new ToolBoxDevice(BoxElements.DDU7, new PlatformLoggerDDU7(),
                    App.Properties.Resources.strDDU7Name,
                    App.Properties.Resources.strDDU7Description,
                    App.Properties.Resources.ddu7_hdr);
                // 0 selects ddu9_16 in mSmallImages and ddu7_48 in mLargeImages. DDUS2Plus and
                // DDU9 below use the same number, and DDU8 uses 1.
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 0));
            }

            if (isMaster
                || LicenseProperties.LicenseDDU8)
            {
                device = new ToolBoxDevice(BoxElements.DDU8, new PlatformLoggerDDU8(),
                    App.Properties.Resources.strDDU8Name,
                    App.Properties.Resources.strDDU8Description,
                    App.Properties.Resources.ddu8_hdr);
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 1));
            }

            if (isMaster
                || LicenseProperties.LicenseDDUS2Plus)
            {
                // DDUS2Plus and DDU9 both use ddu7_hdr as their header image, the same as DDU7.
                device = new ToolBoxDevice(BoxElements.DDUS2Plus, new DDUS2Plus(),
                    App.Properties.Resources.strDDUS2Plus,
                    App.Properties.Resources.strDDUS2PlusDescription,
                    App.Properties.Resources.ddu7_hdr);
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 0));
            }

            if (isMaster
                || LicenseProperties.LicenseDDU9)
            {
                device = new ToolBoxDevice(BoxElements.DDU9, new DDU9(),
                    App.Properties.Resources.strDDU9Name,
                    App.Properties.Resources.strDDU9Description,
                    App.Properties.Resources.ddu7_hdr);
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 0));
            }

            if (isMaster
                || LicenseProperties.LicenseCASM3)
            {
                device = new ToolBoxDevice(BoxElements.CASM3, new CASM3(),
                    App.Properties.Resources.strCASM3Name,
                    App.Properties.Resources.strCASM3Description,
                    App.Properties.Resources.CASM_3_132x3);
                // The last three displays take icons 27 (CAS_M3), 26 (ddu10) and 28 (ddu11).
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 27));
            }

            if (isMaster
                || LicenseProperties.LicenseDDU10)
            {
                device = new ToolBoxDevice(BoxElements.DDU10, new DDU10(),
                    App.Properties.Resources.strDDU10Name,
                    App.Properties.Resources.strDDU10Description,
                    App.Properties.Resources.ddu10_hdr);
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 26));
            }

            if (isMaster
                || LicenseProperties.LicenseDDU11)
            {
                device = new ToolBoxDevice(BoxElements.DDU11, new DDU11(),
                    App.Properties.Resources.strDDU11Name,
                    App.Properties.Resources.strDDU11Description,
                    App.Properties.Resources.ddu11_hdr);
                categoryDisplays.ToolDataItems.Add(new ToolDataItem(device, device.Name, 28));
            }

            // Sorted like the logger list, so the order of the displays comes from ToolDataItem's
            // default comparison and not from the order of the blocks.
            categoryDisplays.ToolDataItems.Sort();
            return categoryDisplays;
        }

        /// <summary>
        /// Provider name.
        /// </summary>
        public override string Name
        {
            // The label comes from the strProviderDevices resource each time the getter runs.
            get { return App.Properties.Resources.strProviderDevices; }
        }

        /// <summary>
        /// Small icons indexed by item number: position n is the picture for every item created
        /// with number n. As a static readonly field it is filled once per type from the resources
        /// and shared by all instances. It holds 32 images, at indices 0 to 31.
        /// </summary>
        private static readonly System.Drawing.Image[] mSmallImages = new[]
        {
            App.Properties.Resources.ddu9_16,
            App.Properties.Resources.ddu8_16,
            App.Properties.Resources.ms31_16,
            App.Properties.Resources.ms40_16,
            App.Properties.Resources.ms15sport_16,
            App.Properties.Resources.ms15_16,
            App.Properties.Resources.ms5_16,
            App.Properties.Resources.ms51_16,
            App.Properties.Resources.ms52_16,
            App.Properties.Resources.ms56_16,
            App.Properties.Resources.ms24_16,
            App.Properties.Resources.psu_f1_16,
            App.Properties.Resources.CustomECU_16,
            App.Properties.Resources.c60_16,
            App.Properties.Resources.c50_16,
            App.Properties.Resources.m60_16,
            App.Properties.Resources.msi60_16,
            App.Properties.Resources.bt55_16,
            App.Properties.Resources.Telemetrie_16x16,
            App.Properties.Resources.em_lt4_16,
            App.Properties.Resources.PBX90_16x16,
            App.Properties.Resources.MS25SPORT_16x16,
            App.Properties.Resources.ms7_4_16,
            App.Properties.Resources.PBX190_16x16,
            App.Properties.Resources.cg65_16x16,
            App.Properties.Resources.MS4_6_16x16,
            App.Properties.Resources.ddu10_16x16,
            App.Properties.Resources.CAS_M3_16x16,
            App.Properties.Resources.ddu11_16x16,
            App.Properties.Resources.mcu4_16,
            App.Properties.Resources.psu_16,
            App.Properties.Resources.CG3_16
        };

        /// <summary>
        /// Large icons in the same order as mSmallImages, also 32 entries. Both arrays are indexed
        /// by the same item numbers, so they have to keep the same length and order when a device
        /// is added. Entry 0 here is ddu7_48, while the small array starts with ddu9_16.
        /// </summary>
        private static readonly System.Drawing.Image[] mLargeImages = new[]
        {
            App.Properties.Resources.ddu7_48,
            App.Properties.Resources.ddu8_48,
            App.Properties.Resources.ms31_48,
            App.Properties.Resources.ms40_48,
            App.Properties.Resources.ms15sport_48,
            App.Properties.Resources.ms15_48,
            App.Properties.Resources.ms5_48,
            App.Properties.Resources.ms51_48,
            App.Properties.Resources.ms52_48,
            App.Properties.Resources.ms56_48,
            App.Properties.Resources.ms24_48,
            App.Properties.Resources.psu_f1_48,
            App.Properties.Resources.CustomECU_48,
            App.Properties.Resources.c60_48,
            App.Properties.Resources.c50_48,
            App.Properties.Resources.m60_48,
            App.Properties.Resources.msi60_48,
            App.Properties.Resources.bt55_48,
            App.Properties.Resources.Telemetrie_48x48,
            App.Properties.Resources.em_lt4_48,
            App.Properties.Resources.PBX90_48x48_3D,
            App.Properties.Resources.MS25SPORT_48x48_3D,
            App.Properties.Resources.ms7_4_48,
            App.Properties.Resources.PBX190_48x48_3D,
            App.Properties.Resources.cg65_48x48_3D,
            App.Properties.Resources.MS4_6_48x48_3D,
            App.Properties.Resources.ddu10_48x48,
            App.Properties.Resources.CAS_M3_48x48,
            App.Properties.Resources.ddu11_48x48,
            App.Properties.Resources.mcu4_48,
            App.Properties.Resources.psu_48,
            App.Properties.Resources.CG3_48
        };

        /// <summary>
        /// Returns the static array itself, not a copy. A caller that replaces an element changes
        /// the small icons for every instance and every later call.
        /// </summary>
        public override System.Drawing.Image[] getSmallTypeIcons()
        {
            return mSmallImages;
        }
        /// <summary>
        /// Hands out the shared large array in the same way as getSmallTypeIcons, with the same
        /// effect if a caller changes an element.
        /// </summary>
        public override System.Drawing.Image[] getLargeTypeIcons()
        {
            return mLargeImages;
        }
    }
}

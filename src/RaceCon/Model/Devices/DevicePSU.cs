/*
 * DevicePSU models a PSU device whose program archive supplies the A2L, hex and seed files and
 * whose ECU description supplies CAN interfaces. A per-interface CAN bus configuration is built
 * when the device is constructed and rebuilt after every program archive change, so that it always
 * mirrors the ECU's current CAN interfaces. The configuration can be edited through a context-menu
 * dialog and is written as a UTF-8 JSON entry into a zip by CreateDeviceData. Separately, the
 * static GetFlashConfig validates a program archive, unpacks it into a temp location and returns
 * the XCP-on-CAN settings, the code segments to flash and an optional device description and seed
 * file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using RaceCon.A2L;
using RaceCon.Common;
using Ionic.Zip;
using RaceCon.Core;
using RaceCon.Core.FirmwareUpdate;
using RaceCon.FileWriter;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.GuiLayer.Ribbon;
using ProgramArchive = RaceCon.Core.ProgramArchive;

namespace RaceCon.Model.Devices
{
    public sealed class DevicePSU : EcuArchiveBased
    {
        internal const string CANCfgFileName = "can.json"; // must have this exact name and must be encoded as UTF8

        /// <summary>
        /// Null when the ECU has no CAN_IO feature; otherwise it holds one bus configuration per
        /// CAN interface. The CANCfg property, setProgramArchive and CreateDeviceData all share
        /// this field.
        /// </summary>
        private CANCfgType mCANCfg;
        
        /// <summary>
        /// The whole PSU-1.0 struggles with outdated PSU-ECC.dxf and its CAN definition (counting channels starting from 0).
        /// Hence, we can't validate A2L files until the DXF's are rebuilt and configured like Onboard 3.21.7 (Channels starting from 1).
        /// Meanwhile, there are A2L's that are accepted so far. We add a guard to suppress validation errors.
        /// </summary>
        private protected override ProgramArchive.Validation.Options MakeValidationOptions() => 
            base.MakeValidationOptions() with { SupportedA2LEcuTypes = ["PSU1.0"] }; // ECU type as defined in a2l File
                   
        #region Construction
        public DevicePSU()
        {
        }
        internal DevicePSU(string name, string a2lFilename, string hexFile, string seedFilename, Guid devicePartGuid, ECU ecu) :
            base(DevicePids.UK, name, a2lFilename, hexFile, seedFilename, null, devicePartGuid)
        {            
            ECU = ecu;

            // A null ecu or missing CAN_IO leaves the configuration null, which hides the CAN menu
            // entry and omits can.json from the device data.
            mCANCfg = ecu?.Features.CAN_IO != null ? new CANCfgType(ecu.Features.CAN_IO) : null;            
        }
        #endregion

        #region Picturs
        public override System.Drawing.Image getImageSmall2D()
        {            
            return App.Properties.Resources.psu_16;
        }

        public override System.Drawing.Image getImageSmall3D()
        {            
            return App.Properties.Resources.psu_48;    
        }

        public override System.Drawing.Image getImageDevice2D()
        {
            return App.Properties.Resources.psu_48;    
        }

        public override System.Drawing.Image getImageRibbonLarge()
        {            
            return App.Properties.Resources.psu_32;  
        }
        #endregion

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strPSUName;
        }

        public override bool isEngineController()
        {
            return false;
        }

        public override HexIds getHexId()
        {
            return HexIds.HEXID_NONE;
        }

        /// <summary>
        /// Delivers all needed data for configuration of flash job needed by RaceCon and the flash thread.
        /// </summary>
        /// <param name="Device">The device instance</param>
        /// <param name="pst">The program archive file</param>
        /// <param name="SetInfoText">The action used to signal exceptions </param>
        /// <param name="config">The XCP config of the device</param>
        /// <param name="codeSegs">The code segments to be flashed.</param>
        /// <param name="devDesc">The device description per the pst (must always be present)</param>
        /// <param name="wnd">Specifies the appearance of message boxes an open file dialogs (for UI-based use only).</param>
        public static bool GetFlashConfig(IDeviceA2LBased Device, string pst, Action<string, bool> SetInfoText, out XCPConfiguration config,
                                          out IEnumerable<MemorySegment> codeSegs, out MS6DeviceDescription devDesc, ref string seedFile, object wnd = null)
        {
            // The outputs start as null so that an early failure return leaves every output it has
            // not yet reached null; config and codeSegs are assigned before their own checks, so
            // they may be non-null on those later failures.
            devDesc = null;
            config = null;
            codeSegs = null;

            // res is only ever set to false immediately before returning, so true is returned only
            // when every check passes.
            var res = true;
            // Each failure path sets infoTxt before returning so the finally block can report it;
            // an exception thrown before any assignment is not reported here and propagates to the
            // caller.
            string infoTxt = null;

            try
            {
                // A FlashDevice stands in for another device class, so a fresh instance of that
                // class is created and its validation and file type rules are used instead.
                var device = (Device)(Device is FlashDevice flashDev ? Activator.CreateInstance(flashDev.DeviceType) : Device);

                var validation = device.ValidateProgramArchive(wnd as System.Windows.Forms.IWin32Window, pst, false);
                if (!validation.IsValid)
                {
                    infoTxt = validation.Message;
                    return (res = false);
                }

                // For a FlashDevice the allowed file types come from the licence for the device
                // type's archive category; otherwise the device's own file usage, with overrides
                // applied, decides them.
                var acceptableExtensions = Device is FlashDevice ? LicenseVerifier.computeAllowedDataFileTypes(PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(device.GetType())) :
                                                                 new PSTVRulesOverrideController((Device)Device).FileUsageWithOverride;

                // psTempDir receives the path of the temp copy, which is then opened as a zip
                // archive below.
                validation = PaExtractor.CopyProgramArchiveToTempFolder(pst, out var psTempDir, acceptableExtensions);
                if (!validation.IsValid)
                {                    
                    infoTxt = App.Properties.Resources.strProgramA2LHexNotFound;
                    return (res = false);
                }
                // The A2L is held in memory because it is parsed only after the zip is disposed
                // and the temp copy is deleted.
                MemoryStream a2lFile = new MemoryStream();
                IDataFile hexF;
                using (var zip = new SafeZipFile(psTempDir))
                {
                    // Matching is by case-insensitive extension; if several entries match, the
                    // first in entry order wins.
                    ZipEntry FileEntry = zip.Entries.FirstOrDefault(x => { return x.FileName.ToLower().EndsWith(".a2l") || x.FileName.ToLower().EndsWith(".a2v"); });
                    ZipEntry HexEntry = zip.Entries.FirstOrDefault(x => { return x.FileName.ToLower().EndsWith(".hex") || x.FileName.ToLower().EndsWith(".s19"); });
                    if (FileEntry == null || HexEntry == null)
                    {
                        infoTxt = App.Properties.Resources.strProgramA2LHexNotFound;
                        return (res = false);
                    }
                    FileEntry.Extract(a2lFile);

                    using (var hexFile = new MemoryStream())
                    {
                        HexEntry.Extract(hexFile);
                        // The flag selects S-record parsing for .s19 files and Intel hex parsing
                        // otherwise.
                        hexF = DataFileBase.openDataFile(hexFile, HexEntry.FileName.ToLower().EndsWith(".s19"));

                        // Device can be used without seed file
                        if (zip.Entries.FirstOrDefault(x => { return x.FileName.ToLower().EndsWith(".dll"); }) is ZipEntry SeedEntry)
                        {
                            // A caller-supplied path is reused and overwritten by FileMode.Create;
                            // otherwise a new temp file is created and its path is returned
                            // through the ref parameter.
                            if (seedFile == null) seedFile = Path.GetTempFileName();
                            using (var sf = new FileStream(seedFile, FileMode.Create, FileAccess.Write))
                                SeedEntry.Extract(sf);
                        }

                        // The entry name is compared case-insensitively with the configured file
                        // name; if no entry matches, devDesc stays null.
                        if (zip.Entries.FirstOrDefault(x => x.FileName.Equals(RcSettings.Default.DeviceDescriptionFilename, StringComparison.OrdinalIgnoreCase)) is ZipEntry deviceDescriptionEntry)
                        {
                            using (var memDevDescStream = new MemoryStream())
                            {
                                deviceDescriptionEntry.Extract(memDevDescStream);

                                devDesc = MS6DeviceDescription.deserialize(memDevDescStream);
                            }
                        }                    
                    }
                }

                // The delete runs after the zip has been disposed, so the temp copy is no longer
                // held open.
                IOOperation.SaveFileDelete(psTempDir);
                    
                var dp = ValreRexFactory.Create(a2lFile, DeviceConfigurationType.XCP, A2LContent.All32, false);
                // Only the first XCP-on-CAN configuration found in the A2L is used.
                config = dp.DeviceConfigurations.FirstOrDefault(x => x.Media == MediaTypes.XCPonCAN) as XCPConfiguration;
                if (config == null)
                {
                    infoTxt = string.Format(App.Properties.Resources.strProgramIfNotFound, MediaTypes.XCPonCAN);
                    return (res = false);
                }

                // A hex segment is kept only if an A2L CODE segment has exactly the same address
                // and size, so a hex segment at 0x1000 of size 0x200 is dropped when the A2L
                // declares 0x1000 of size 0x400. The query is deferred and is re-evaluated here by
                // Any and again by every caller that enumerates it.
                codeSegs = hexF.MemorySegmentList.Where(x => { return dp.MemorySegments.Values.Any(y => y.PrgType == A2LPrgType.CODE && y.Address == x.Address && y.Size == x.Size); });
                if (!codeSegs.Any())
                {
                    infoTxt = App.Properties.Resources.strProgramSegsNotFound;
                    return (res = false);
                }
                return res;
            }
            finally
            {
                // The true flag marks the message as an error.
                if (!String.IsNullOrEmpty(infoTxt))
                    SetInfoText(infoTxt, true);
            }
        }

        /// <summary>
        /// A null result means the PSU licence is present and nothing blocks use of the device.
        /// </summary>
        protected internal override Exception LicenseIssueException => LicenseVerifier.LicenseProperties.LicensePSU ?  
            null : 
            new RcLicenseException(this, String.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));

        // Gets an explicit parameter to skip check for unique IPs as PSU-1.0 is connected to MSR.001
        public override ValidationResult ValidateProgramArchive(System.Windows.Forms.IWin32Window wnd, string programArchive, bool checkForUniqueIps = true) => base.ValidateProgramArchive(wnd, programArchive, false);

        /// <summary>
        /// A new service instance is created on each access. After an update it saves the active
        /// dataset if requested, then loads the new archive with an empty data path and no CAN-out
        /// check, which also resyncs the CAN configuration.
        /// </summary>
        public override IFirmwareUpdateService FirmwareUpdateService => new XCPFirmwareUpdateService(this, res =>
        {
            if (res.PreserveDataset)
                SaveLastActiveDataset();
            setProgramArchive(res.PstFile, String.Empty, res.MergeCharacteristics, false);
        });

        #region Properties
        public CANCfgType CANCfg
        {
            get => mCANCfg;
            set => SetValue(ref mCANCfg, value);
        }
        #endregion
        #region Context menu
        /// <summary>
        /// The CAN entry is added only when the base returned at least one item and at least one
        /// bus is configured; it is inserted as the first item.
        /// </summary>
        public override List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var ret = base.getCMItems(ribbonView);
            if (ret.Count > 0)
            {
                if(CANCfg?.BusCfgs.Count > 0)
                {
                    var tsmi = new System.Windows.Forms.ToolStripMenuItem()
                    {
                        Text = App.Properties.Resources.strCanBusCfg + "...",
                        Image = App.Properties.Resources.can_bus                        
                    };
                    tsmi.Click += (o, e) =>
                    {
                        // The dialog title joins the device name with the menu text.
                        var dlg = new CANBusCfgDlg(this, Name + " " + tsmi.Text);
                        dlg.ShowDialog(TaskDialog.MainFormHandle);
                    };
                    ret.Insert(0, tsmi);
                }
            }
            return ret;
        }
        #endregion
        #region Help methods
        /// <summary>
        /// Sets PST file and corresponding data path (updates DeviceDescription)
        /// </summary>
        /// <param name="pstFile">Program archive</param>
        /// <param name="dataPath">Name of the folder where experiment data is stored</param>
        /// <param name="checkCanOutConsistency">States whether CAN out channels of the device shall be check for consistency with CAN in channels</param>
        /// <returns>True if PST file was updated otherwise false</returns>
        internal override bool setProgramArchive(string programArchive, string dataPath, bool mergeCharacteristics, bool checkCanOutConsistency)
        {
            var oldIfs = ECU?.Features.CAN_IO?.CANInterfaces ?? [];
            // CAN interfaces are taken from new DeviceDescription inside the PST file ...
            var res = base.setProgramArchive(programArchive, dataPath, mergeCharacteristics, checkCanOutConsistency);
            // ... and must now be kept in sync with the CAN configuration.            
            var newIfs = ECU?.Features.CAN_IO?.CANInterfaces ?? [];            
            // Bus configurations are matched to interfaces by number. Existing buses keep their
            // settings, new interface numbers get defaults, and buses whose number has vanished
            // are removed. For example, old buses 1 and 2 with new interfaces 2 and 3 keep bus 2
            // unchanged, add bus 3 and drop bus 1. If no interfaces are left, the whole
            // configuration becomes null.
            void SyncCANInterfaces()
            {
                if(!newIfs.Any())
                {
                    mCANCfg = null;
                    return;
                }
                // this covers also initialization in case it was null before
                mCANCfg ??= new();
                // Working on a copy avoids modifying BusCfgs while deciding what to drop; every
                // entry still in the copy after the loop has no matching interface.
                var obsoleteIfs = new List<CANCfgType.BusCfg>(mCANCfg.BusCfgs);
                foreach (var If in newIfs)
                {
                    // If an interface number repeats, the bus added on its first occurrence is
                    // found the second time, so only one configuration exists per number.
                    var currBus = mCANCfg.BusCfgs.FirstOrDefault(x => x.num == If.Num);
                    if (currBus != null)
                    {
                        obsoleteIfs.Remove(currBus);
                        continue;                        
                    }
                    mCANCfg.BusCfgs.Add(new CANCfgType.BusCfg(ECU?.Features.CAN_IO.FDRates, If));
                }
                foreach (var obsBus in obsoleteIfs)
                    mCANCfg.BusCfgs.Remove(obsBus);
            }
            SyncCANInterfaces();
            return res;
        }

        /// <summary>
        /// The zip holds can.json only when a CAN configuration exists; otherwise the saved zip has
        /// no entries.
        /// </summary>
        internal MemoryStream CreateDeviceData()
        {
            var res = new MemoryStream();

            using (var zip = new Ionic.Zip.ZipFile { CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression })
            {
                if (mCANCfg != null)
                    zip.AddEntry(CANCfgFileName, Encoding.UTF8.GetBytes(mCANCfg.ToJson(this)));

                zip.Save(res);
            }

            return res;
        }
        #endregion

        #region CAN configuration
        public record CANCfgType
        {
            public CANCfgType() { }
            internal CANCfgType(CANIO CANIo)
            {
                // One bus configuration is created per interface, in the ECU's interface order.
                BusCfgs.AddRange(CANIo.CANInterfaces.Select(x => new CANCfgType.BusCfg(CANIo.FDRates, x)));
            }
            public List<BusCfg> BusCfgs = [];
            #region CAN Bus configuration
            public record BusCfg
            {
                public BusCfg() { }
                /// <summary>
                /// Defaults are 1 Mbit/s nominal and 2 Mbit/s data. Sample point and SJW are taken
                /// from the FD rate entry whose Rate equals that speed, falling back to 75 percent
                /// and 1; a rate entry of 2000000 with SP 80 therefore gives samplepointData 80.
                /// </summary>
                internal BusCfg(IEnumerable<CANIO.FDRate> rates, CANINTERFACE If) 
                {
                    num = If.Num;
                    baudrate = 1000000;
                    var fdRate = rates?.FirstOrDefault(x => x.Rate == baudrate); 
                    samplepoint = fdRate?.SP ?? 75F;
                    sjw = fdRate?.SJW ?? 1;

                    baudrateData = 2000000;
                    fdRate = rates?.FirstOrDefault(x => x.Rate == baudrateData);
                    samplepointData = fdRate?.SP ?? 75F;
                    sjwData = fdRate?.SJW ?? 1;
                }
                [System.Xml.Serialization.XmlAttribute] public int num;
                [System.Xml.Serialization.XmlAttribute] public uint baudrate; // main bus speed in bits per second
                [System.Xml.Serialization.XmlAttribute] public float samplepoint; // in percent for main bus            
                [System.Xml.Serialization.XmlAttribute] public uint sjw;
                [System.Xml.Serialization.XmlAttribute] public uint baudrateData; // data bus speed in bits per second
                [System.Xml.Serialization.XmlAttribute] public float samplepointData; // in percent for data bus
                [System.Xml.Serialization.XmlAttribute] public uint sjwData;
            }
            #endregion
            #region File serialization
            /// <summary>
            /// Builds a JSON object keyed by the interface description, or CAN plus the number when
            /// there is none, for example { "CAN1":{"baudrate":1000000,"samplepoint":75,...} }.
            /// Every public field except num is written unquoted with invariant culture, so
            /// fractional floats always use a dot as the decimal separator.
            /// </summary>
            internal string ToJson(Device device)
            {
                var sb = new StringBuilder();
                foreach (var bus in BusCfgs)
                {
                    // This requires the device's ECU to have CAN_IO features; CreateDeviceData
                    // only calls it when a configuration exists, which setProgramArchive drops
                    // when no interfaces remain.
                    var canIf = device.ECU.Features.CAN_IO.CANInterfaces.FirstOrDefault(x => x.Num == bus.num);
                    var busName = canIf?.Description?.ToString() ?? $"CAN{bus.num}";
                    sb.Append("\"" + busName + "\":{");
                    foreach (var field in bus.GetType().GetFields())
                    {
                        if (field.Name != "num")
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "\"{0}\":{1},", field.Name, field.GetValue(bus)));
                    }
                    // This drops the comma after the last field of the bus object.
                    sb.Remove(sb.Length - 1, 1);
                    sb.Append("},");
                }
                // This drops the comma after the last bus; with no buses the result is "{  }".
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
                return "{ " + sb + " }";
            }
            #endregion
        }
        #endregion
    }
}

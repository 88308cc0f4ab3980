/*
 * Turns a toolbox selection into configured device objects on a vehicle and records their addition
 * as one undoable step. The public addDevice picks a builder by the toolbox element type. Each
 * builder shows a modal dialog or wizard and returns null when the user cancels. Otherwise it
 * builds devices from a program archive or device description, usually unpacking the archive with
 * PaExtractor, limited to the licensed file types, and deleting the unpacked directory once the
 * device holds what it needs. Builders that produce several parts return one main device, put the
 * rest in an out list and give every part one shared fresh GUID. The private static addDevice
 * wraps them all in CmdAddNode commands, pushes the group on CmdStack and only then initializes
 * each device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using App.Properties;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Holds the device-creation paths used when an element from the toolbox is dropped onto a
    /// vehicle; dialogs are owned by TaskDialog.MainFormHandle so each one is modal to the main
    /// form.
    /// </summary>
    public class ControllerBase : BaseViewController
    {
        /// <summary>
        /// Builds one archive-based ECU from the path the user picked. A .PST or .PSV file is
        /// extracted and its part paths copied. Any other file is taken as the A2L description
        /// itself, leaving the hex, seed, ini and error-text paths null. The result is null when no
        /// A2L path comes out, and types not listed in the switch throw.
        /// </summary>
        private static EcuArchiveBased CreateEcuFromArchive( BoxElements deviceType
                                                           , string      name
                                                           , string      dlgPSTPath )
        {
            String A2lEcuFilePath = null;
            String HexFilePath = null;
            String SeedFilePath = null;
            String IniFilePath = null;
            String ErrorTextFilePath = null;
            // GetExtension keeps the dot and ToUpper makes the comparison ignore case, so
            // "D:\cars\engine.pst" yields ".PST" and takes the archive branch.
            String fileExtension = Path.GetExtension(dlgPSTPath).ToUpper();

            // Stays empty unless extraction validates; it then both names the device's archive and
            // decides whether the unpacked directory is deleted further down.
            String progArchive = string.Empty;

            EcuArchiveBased device = null;

            // The license decides which data file types extraction may accept; the same set serves
            // every device type built here.
            FileExtensions licensedFileTypes = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles);
            PaExtractor extractor = new PaExtractor();

            // Stays null for a plain A2L path, so the PSU case below reads it only through
            // null-conditional access.
            ValidationResult validationResult = null;
            if ((fileExtension == ".PST") || (fileExtension == ".PSV"))
            {
                // The part paths are copied from the extractor even when validation fails; only
                // progArchive depends on IsValid.
                validationResult = extractor.Extract(dlgPSTPath, licensedFileTypes);
                A2lEcuFilePath = extractor.A2LFile;
                HexFilePath    = extractor.HexFile;
                SeedFilePath   = extractor.SeedFile;
                IniFilePath    = extractor.IniFile;
                ErrorTextFilePath = extractor.ErrorTextFile;

                // Example: "D:\cars\engine_v2.pst" gives progArchive "engine_v2".
                if (validationResult.IsValid)
                    progArchive = System.IO.Path.GetFileNameWithoutExtension(dlgPSTPath);
            }
            else
            {
                A2lEcuFilePath = dlgPSTPath;
            }

            // Without an A2L file no device can be described, so device stays null and the method
            // returns null.
            if (!String.IsNullOrEmpty(A2lEcuFilePath))
            {
                // One GUID per created device; the multi-part builders below share a GUID across
                // parts instead.
                Guid commonGUID = Guid.NewGuid();

                // Depending on the type of the device, create the appropriate
                // device.
                switch (deviceType)
                {
                    // Constructor signatures differ by type: MS52 and MS24 take no name, MS25Sport
                    // and MS46 also receive the picked path, and PSU takes a device description
                    // instead of the ini and error-text paths.
                    case BoxElements.MS52:
                        device = new DeviceMS52(A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.MS51:
                        device = new DeviceMS51(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.MS50:
                        device = new DeviceMS50(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.MS58:
                        device = new DeviceMS58(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.MS24:
                        device = new DeviceMS24(A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.MS25Sport:
                        device = new DeviceMS25Sport(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, dlgPSTPath, commonGUID);
                        break;
                    case BoxElements.MS46:
                        device = new DeviceMS46(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, dlgPSTPath, commonGUID);
                        break;
                    case BoxElements.PDBDevice:
                        device = new DevicePDB(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.PSU_F1:
                        device = new DevicePSU_F1(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    case BoxElements.PSU:
                        {
                            // For a plain A2L path validationResult is null, so ecuDesc is null
                            // and the PSU gets null as its description; for an archive it gets the
                            // first listed device, or null when the list is empty.
                            var ecuDesc = validationResult?.DeviceDescription;
                            device = new DevicePSU(name, A2lEcuFilePath, HexFilePath, SeedFilePath, commonGUID, ecuDesc?.Devices.FirstOrDefault());
                        }
                        break;
                    case BoxElements.BypassECU:
                        device = new BypassECU(name, A2lEcuFilePath, HexFilePath, SeedFilePath, IniFilePath, ErrorTextFilePath, commonGUID);
                        break;
                    default:
                        // addDevice catches this, logs it as a creation error and returns false.
                        throw new NotImplementedException(deviceType.ToString());
                }
                // Empty string for plain A2L input, the archive's base name otherwise.
                device.ProgramArchive = progArchive;
                // Only the file name is kept, e.g. "engine_v2.pst"; this relies on the device
                // providing at least one slot in FlashConfigFileNames.
                device.FlashConfigFileNames[0] = Path.GetFileName(dlgPSTPath);

                // Only a validated archive leads here, so the directory removed is the extraction
                // target. For a plain A2L file progArchive is empty, and the folder the user's own
                // file lives in is never deleted. Deletion follows construction because the
                // constructor is given the unpacked paths.
                if (!String.IsNullOrEmpty(progArchive))
                {
                    // #5: the unpacked files are no longer needed, so delete them.
                    IOOperation.SaveDirectoryDelete( IOOperation.GetDirectoryName(A2lEcuFilePath)
                                                   , 3
                                                   );
                }
            }
            // Null when no A2L path was found, otherwise the configured device.
            return device;
        }

        #region MS6 Device Creation
        /// <summary>
        /// Called when an ECU device from a PST archive should be added.
        /// </summary>
        private static Device createMS55OrMS56Device( BoxElements        deviceType
                                                    , out List<Device>  additionalDevices) // return the PlatformLogger
        {
            // Assigned first so the caller gets an empty, non-null list on every early return.
            additionalDevices = new List<Device>();

            // MS55 selects the MS55 logger and ECU types and any other value the MS56 types; the
            // PID argument is PLMS55 in both cases.
            using (var wizard = new PlatformLoggerWizard( deviceType
                                                        , (deviceType == BoxElements.MS55) ? typeof(PlatformLoggerMS55) : typeof(PlatformLoggerMS56)
                                                        , (deviceType == BoxElements.MS55) ? typeof(DeviceMS55  ) : typeof(DeviceMS56  )
                                                        , DevicePids.PLMS55
                                                        ))
            {
                // On cancel nothing has been extracted or created.
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var extractor  = new PaExtractor();

                // Shared by the logger and the ECU built below so the two parts stay linked.
                var DeviceGUID = Guid.NewGuid();
                var progArchiveFileTypeCategory = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice( (deviceType == BoxElements.MS55) ? typeof(DeviceMS55  ) : typeof(DeviceMS56  ) );
                // The allowed file types come from the category for the chosen ECU type, and the
                // same set is used for both the logger archive and the ECU archive.
                var allowedFileTypesPla = LicenseVerifier.computeAllowedDataFileTypes(progArchiveFileTypeCategory);

                // Create Platform Logger from given PST
                if (!extractor.Extract(wizard.LoggerPST, allowedFileTypesPla).IsValid)
                    return null;

                PlatformLogger logger = null;
                // Only MS55 and MS56 are routed here by addDevice, so one of the two cases sets
                // logger.
                switch (deviceType)
                {
                    case BoxElements.MS55:
                        logger = new PlatformLoggerMS55(extractor.TplFile
                                                       , extractor.HexFile
                                                       , extractor.EccFile
                                                       , extractor.SeedFile
                                                       , extractor.ErrorTextFile
                                                       , wizard.OutingCounterMode
                                                       , DeviceGUID
                                                       , extractor.PathToStaticFiles );
                        break;

                    case BoxElements.MS56:
                        logger = new PlatformLoggerMS56( extractor.TplFile
                                                       , extractor.HexFile
                                                       , extractor.EccFile
                                                       , extractor.SeedFile
                                                       , extractor.ErrorTextFile
                                                       , wizard.OutingCounterMode
                                                       , DeviceGUID
                                                       , extractor.PathToStaticFiles);
                        break;
                }
                // The logger goes into the out list; the ECU, if built, is the main device
                // returned, so addDevice adds the ECU first and places the logger at the ECU's
                // location.
                additionalDevices.Add(logger);
                // Example: a logger archive "D:\pst\logger_a.pst" gives ProgramArchive "logger_a"
                // and FlashConfigFileNames[0] "logger_a.pst".
                logger.ProgramArchive              = System.IO.Path.GetFileNameWithoutExtension(wizard.LoggerPST);
                logger.FlashConfigFileNames[0]     = Path.GetFileName(wizard.LoggerPST);


                // #5: the unpacked files are no longer needed, so delete them.
                IOOperation.SaveDirectoryDelete( IOOperation.GetDirectoryName(extractor.TplFile)
                                               , 3
                                               );
          
                // The extractor is reused for the ECU archive, so its path properties now describe
                // the second extraction; this is why the logger was built and its unpacked files
                // removed first.
                DeviceMS55MS56Base device = null;
                // Can we find and extract the ECU part
                if (extractor.Extract(wizard.EcuPST, allowedFileTypesPla).IsValid)
                {
                    // Create an ECU (should be MS5.5/MS5.6) from the extracted ECU files.
                    switch (deviceType)
                    {
                        case BoxElements.MS55:
                            device = new DeviceMS55( "MS5.5-ECU"
                                                   , extractor.A2LFile
                                                   , extractor.HexFile
                                                   , extractor.SeedFile
                                                   , extractor.IniFile
                                                   , extractor.ErrorTextFile
                                                   , DeviceGUID );
                            break;
                        case BoxElements.MS56:
                            device = new DeviceMS56( "MS5.6-ECU"
                                                   , extractor.A2LFile
                                                   , extractor.HexFile
                                                   , extractor.SeedFile
                                                   , extractor.IniFile
                                                   , extractor.ErrorTextFile
                                                   , DeviceGUID);
                            break;
                    }
                    // Same naming rule as for the logger, applied to the ECU archive.
                    device.ProgramArchive           = System.IO.Path.GetFileNameWithoutExtension(wizard.EcuPST);
                    device.FlashConfigFileNames[0]  = Path.GetFileName(wizard.EcuPST);

                    // #5: the unpacked files are no longer needed, so delete them.
                    IOOperation.SaveDirectoryDelete( IOOperation.GetDirectoryName(extractor.A2LFile)
                                                   , 3
                                                   );
                }
                // When the ECU archive fails validation this returns null; addDevice then returns
                // false and the logger left in additionalDevices is not added either.
                return device;
            }
        }

        /// <summary>
        /// Builds all parts of a VCU setup from the PPM2 wizard, which offers the VCU logger and
        /// VCU device types. Every description entry of every host becomes one part, built with
        /// that host's IP and archive, the wizard's mode and one GUID shared across all hosts.
        /// </summary>
        private static Device CreateVCUDevice( Vehicle           vehicle
                                             , out List<Device>  additionalDevices)
        {
            additionalDevices = new List<Device>();

            using (var dlg = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(PlatformLoggerVCU), typeof(DeviceVCU) }))
            {
                if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var commonGuid = Guid.NewGuid();
                // Hosts are processed in wizard order, and that order decides which part becomes
                // the main device below.
                foreach (var host in dlg.Hosts)
                {
                    var hostIp = host.Desc.HostIP;

                    // Select is deferred, but AddRange enumerates it at once, so each part is
                    // created during this host's iteration with this host's IP and archive.
                    var devices = host.Desc.Devices.Select(x =>
                                                    {
                                                        var ce = DeviceVCU.CreateDevicePart(hostIp, x, host.Pst, commonGuid, dlg.Mode);
                                                        return ce;
                                                    });
                    additionalDevices.AddRange(devices);
                }
                // The first part whose type ranks below DLP (the logger) becomes the main device. If there
                // is none, the first part is used. With no parts at all, the result is null and
                // the list stays empty.
                var device = additionalDevices.FirstOrDefault(x => x.ECU.DeviceType < MS6DeviceDescription.DEVICETYPE.DLP) ??
                             additionalDevices.FirstOrDefault();
                // Removing the chosen part keeps it from being added twice; with an empty list
                // device is null and Remove changes nothing.
                additionalDevices.Remove(device);
                return device;
            }
        }

        /// <summary>
        /// Creates a CG3 device from the wizard. The function returns the
        /// first device. After the function call ("out"-parameter) the
        /// additionalDevices are filled with all further devices that belong
        /// to the stored archive.
        /// The return value should be added first, the additionalDevices later.
        /// </summary>
        /// <param name="additionalDevices">Output All the sub-devices that should be added.</param>
        /// <returns>The first created device.</returns>
        private Device CreatePPM4Device(Vehicle vehicle, out List<Device> additionalDevices)
        {
            // Assigned first so a cancelled wizard still leaves an empty list.
            additionalDevices = new List<Device>();

            using (var dlg = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(DeviceCG3) }))
            {
                if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var commonGuid = Guid.NewGuid();

                // Only the first host is used; First throws when the wizard yields no host or no
                // DLP entry, and addDevice turns that into a logged error.
                var host   = dlg.Hosts.First();
                var hostIp = host.Desc.HostIP;
                // The first DLP entry is the master and becomes the CG3 main device; BasePath
                // supplies the box's expanded files path.
                var master = host.Desc.Devices.OfType<MS6DeviceDescription.DLP>().First();
                var device = DeviceCG3.Create(hostIp, master, host.Pst, BasePath, dlg.Mode, commonGuid);
                device.ProgramArchive = Path.GetFileNameWithoutExtension(host.Pst);

                // Every other entry becomes a part built by DeviceMS6.CreateDevicePart with the
                // same IP, archive, mode and GUID. Except is a set operation, so entries that
                // compare equal collapse to one.
                additionalDevices.AddRange(host.Desc.Devices.Except(new MS6DeviceDescription.ECU[] { master }).Select(x => DeviceMS6.CreateDevicePart(hostIp, x, host.Pst, commonGuid, dlg.Mode)));
                return device;
            }
        }

        /// <summary>
        /// Creates a MS6 device from the wizard. The function returns the
        /// first device. After the function call ("out"-parameter) the
        /// additionalDevices are filled with all devices that belong to the
        /// stored archive.
        /// The return value should be added first, the additionalDevices later.
        /// </summary>
        /// <param name="additionalDevices">Output All the sub-devices that should be added.</param>
        /// <returns>The first created device.</returns>
        private Device createMS6Devices(out List<Device> additionalDevices)
        {
            // Typed as Ecu and returned as Device; it stays null on cancel and when the
            // description has only DLP entries.
            Ecu ms6Ecu = null;

            additionalDevices = new List<Device>();

            using (MS6Wizard wizard = new MS6Wizard(typeof(DeviceMS6)))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return ms6Ecu;

                // The trace records the archive and how many entries the description holds before
                // any part is built.
                RcLogger.Debug(this,
                    string.Format("> Create MS6 devices from {0}, subDevice count = {1}",
                    wizard.ProgramArchive,
                    wizard.DevDesc.Devices.Length));

                var commonDeviceGUID = Guid.NewGuid();

                var hostIP = wizard.DevDesc.HostIP;
                var path = wizard.ProgramArchive;

                // DLP entries become parts in the out list and use the wizard's outing counter
                // mode. Any other entry replaces ms6Ecu and is created with RaceTrack mode, so
                // with several such entries the last one is returned and the earlier ones are not
                // kept.
                foreach (var deviceDesc in wizard.DevDesc.Devices)
                {
                    switch (deviceDesc.DeviceType)
                    {
                        case MS6DeviceDescription.DEVICETYPE.DLP:
                            additionalDevices.Add(DeviceMS6.CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID, wizard.OutingCounterMode));
                            break;
                        default:
                            ms6Ecu = DeviceMS6.CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID, OutingCounterModes.RaceTrack);
                            break;
                    }
                }

                RcLogger.Debug(this, "< Create MS6 devices");
                return ms6Ecu;
            }
        }

        /// <summary>
        /// Creates a MS7 device from the wizard. The function returns the
        /// first device. After the function call ("out"-parameter) the
        /// additionalDevices are filled with all devices that belong to the
        /// stored archive.
        /// The return value should be added first, the additionalDevices later.
        /// </summary>
        /// <param name="additionalDevices">Output All the sub-devices that should be added.</param>
        /// <returns>The first created device.</returns>
        private Device createMS7Devices(out List<Device> additionalDevices)
        {
            // Same scheme as the MS6 builder, but with MS7Wizard and DeviceMS7 parts; on cancel
            // the null Ecu is returned with an empty list.
            Ecu ms7Ecu = null;

            additionalDevices = new List<Device>();

            using (MS7Wizard wizard = new MS7Wizard())
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return ms7Ecu;

                RcLogger.Debug(this,
                    string.Format("> Create MS7 devices from {0}, subDevice count = {1}",
                    wizard.ProgramArchive,
                    wizard.DevDesc.Devices.Length));

                var commonDeviceGUID = Guid.NewGuid();

                var hostIP = wizard.DevDesc.HostIP;
                var path = wizard.ProgramArchive;

                // DLP entries go to the out list with the wizard's mode; the last non-DLP entry
                // becomes the returned ECU with RaceTrack mode.
                foreach (var deviceDesc in wizard.DevDesc.Devices)
                {
                    switch (deviceDesc.DeviceType)
                    {
                        case MS6DeviceDescription.DEVICETYPE.DLP:
                            additionalDevices.Add(DeviceMS7.CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID, wizard.OutingCounterMode));
                            break;
                        default:
                            ms7Ecu = DeviceMS7.CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID, OutingCounterModes.RaceTrack);
                            break;
                    }
                }

                RcLogger.Debug(this, "< Create MS7 devices");
                return ms7Ecu;
            }
        }
        #endregion

        #region MS24 Device Creation

        /// <summary>
        /// Builds MS24 parts through the MS24 wizard. MS24IP opens it for the IP device type and
        /// any other value for the PPM2 type. A host without a description falls back to the
        /// single-archive path, otherwise each ECU and EngECU entry becomes a part sharing one
        /// GUID.
        /// </summary>
        private Device CreateMS24Devices(Vehicle vehicle, BoxElements ms24Type, out List<Device> additionalDevices, string name)
        {
            additionalDevices = new List<Device>();

            using (var wizard = new MS24DeviceWizard(vehicle, (ms24Type == BoxElements.MS24IP) ? typeof(DeviceMS24IP) : (Type)typeof(DeviceMS24PPM2)))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                // Only the first host is read; First throws on an empty host list and the caller
                // logs that.
                var host = wizard.Hosts.First();
                var path = host.Pst;

                // Without a parsed description the archive is handled like a classic MS24 archive,
                // always as BoxElements.MS24, and the out list stays empty.
                if (host.Desc == null)
                {
                    return CreateEcuFromArchive(BoxElements.MS24, name, path);
                }

                var hostIP = host.Desc.HostIP;

                RcLogger.Debug(this, string.Format("> Create MS24 devices from {0}, subDevice count = {1}", host.Pst, host.Desc.Devices.Length));

                var commonDeviceGUID = Guid.NewGuid();
                foreach (var deviceDesc in host.Desc.Devices)
                {
                    switch (deviceDesc.DeviceType)
                    {
                        // Only ECU and EngECU (master) entries are built. Other entry types are logged as a
                        // warning and skipped.
                        case MS6DeviceDescription.DEVICETYPE.ECU:
                        case MS6DeviceDescription.DEVICETYPE.EngECU:
                            // Both branches are cast to Device so the conditional has one type:
                            // MS24 builds PPM2 parts, any other value, in practice MS24IP, builds
                            // IP parts.
                            additionalDevices.Add((ms24Type == BoxElements.MS24) ? (Device)DeviceMS24PPM2.CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID) 
                                                                                 : (Device)DeviceMS24IP  .CreateDevicePart(hostIP, deviceDesc, path, commonDeviceGUID));
                            break;
                        default:
                            // The entry's device type is formatted into the localized warning, so
                            // the user sees which part was left out.
                            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strNotSupportedDevDescPart, deviceDesc.DeviceType));
                            break;
                    }
                }

                RcLogger.Debug(this, "< Create MS24 devices");
                // The first plain ECU entry becomes the main device; failing that, the first part
                // such as an EngECU; with no supported entries device is null and addDevice
                // returns false.
                var device = additionalDevices.FirstOrDefault(x => x.ECU.DeviceType == MS6DeviceDescription.DEVICETYPE.ECU) ?? 
                             additionalDevices.FirstOrDefault();
                // The main device is taken out so the out list holds only the remaining parts.
                additionalDevices.Remove(device);
                return device;
            }
        }

        /// <summary>
        /// Builds a PBX90 device from the first host's first description entry and archive; First
        /// throws on empty lists and the caller reports it as a creation error.
        /// </summary>
        private Device createPBX90OEMDevice(Vehicle vehicle)
        {
            using (var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(DevicePBX90OEM) }))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var host = wizard.Hosts.First();
                return DevicePBX90OEM.createDevice(host.Desc.HostIP
                                                  , host.Desc.Devices.First()
                                                  , host.Pst
                                                  , BasePath);
            }
        }

        /// <summary>
        /// Follows the same single-host, single-entry pattern as the PBX90 builder, using the ED350
        /// factory and BasePath.
        /// </summary>
        private Device CreateED350Device(Vehicle vehicle)
        {
            var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(DeviceED350) });
            if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                return null;

            var host = wizard.Hosts.First();
            return DeviceED350.CreateDevice(host.Desc.HostIP, host.Desc.Devices.First(), host.Pst, BasePath);
        }

        /// <summary>
        /// Unlike the other single-device builders, the MCU4 factory gets the whole host
        /// description plus the display location chosen in the wizard.
        /// </summary>
        private Device CreateMCU4Device(Vehicle vehicle)
        {
            using (var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(DeviceMCU4) }))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var host = wizard.Hosts.First();
                return DeviceMCU4.CreateDevice(host.Desc
                                              , wizard.DLocation
                                              , host.Pst
                                              , BasePath);
            }
        }

        /// <summary>
        /// Returns the concrete SimDevice type; addDevice stores it as a Device.
        /// </summary>
        private SimDevice CreateSimDevice(Vehicle vehicle)
        {
            using (var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(SimDevice) }))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var host = wizard.Hosts.First();
                return SimDevice.CreateDevice(host.Desc.HostIP, host.Desc.Devices.First(), host.Pst, BasePath);
            }
        }

        /// <summary>
        /// Same single-host, single-entry pattern, passing the host IP, first entry, archive and
        /// BasePath to the PBX190 factory.
        /// </summary>
        private Device CreatePBX190Device(Vehicle vehicle)
        {
            using (var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(DevicePBX190) }))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                var host = wizard.Hosts.First();
                return DevicePBX190.createDevice(host.Desc.HostIP, host.Desc.Devices.First(), host.Pst, BasePath);
            }
        }

        #endregion

        /// <summary>
        /// Generic matching device creation wizard for PPM2
        /// </summary>
        private Device CreatePPM2Logger<T>(Vehicle vehicle, BoxElements deviceType) where T : PlatformLoggerPPM2
        {
            // T only decides which type the wizard offers; the factory is chosen by deviceType, so
            // both must name the same device, as addDevice passes them.
            using (var wizard = new PPM2DeviceWizard(vehicle, new List<Type> { typeof(T) }))
            {
                if (DialogResult.OK != wizard.ShowDialog(TaskDialog.MainFormHandle))
                    return null;

                // Each factory gets the host description, display location, archive, BasePath and
                // wizard mode.
                EcuArchiveBased device = null;
  
                var host = wizard.Hosts.First();
                var displayLocation  = wizard.DLocation;
                var mode = wizard.Mode;
                // Types outside these eight throw NotSupportedException, which addDevice catches
                // and logs.
                switch(deviceType)
                {
                    case BoxElements.C65:
                        device = PlatformLoggerC65.CreateC65(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.C70:
                        device = PlatformLoggerC70.CreateC70(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.C80:
                        device = PlatformLoggerC80.CreateC80(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.DDU9:
                        device = DDU9.Create(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.DDU10:
                        device = DDU10.Create(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.DDU11:
                        device = DDU11.Create(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.CASM3:
                        device = CASM3.Create(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    case BoxElements.CG65:
                        device = DeviceCG65.Create(host.Desc, displayLocation, host.Pst, BasePath, mode);
                        break;
                    default:
                        throw new NotSupportedException(deviceType.ToString());
                }
                // Example: host archive "D:\pst\c80_base.pst" gives ProgramArchive "c80_base".
                device.ProgramArchive = Path.GetFileNameWithoutExtension(host.Pst);
                return device;
            }
        }

        /// <summary>
        /// T selects the dialog's device type while deviceType selects the constructor in
        /// CreateEcuFromArchive; both come from the same toolbox entry.
        /// </summary>
        private Device ShowEcuPstDialog<T>(BoxElements deviceType, string name)
        {
            FileExtensions licensedFileTypes = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles);

            using (PstSelectionDlg dlg = new PstSelectionDlg(typeof(T), name, licensedFileTypes))
            {
                try
                {
                    if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                        return null;

                    // The wait cursor is set only after the user confirms, and the finally block
                    // resets it on cancel, success or exception.
                    Cursor.Current = Cursors.WaitCursor;
                    return CreateEcuFromArchive(deviceType, name, dlg.ProgramArchive);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Builds a DDUS2Plus from one archive. A cancelled dialog or an empty archive path returns
        /// null before anything is extracted, and an invalid archive returns null as well.
        /// </summary>
        private Device CreateDDUS2Plus(string name)
        {
            FileExtensions licensedFileTypes = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles);

            using (PstSelectionDlg dlg = new PstSelectionDlg(typeof(DDUS2Plus), name, licensedFileTypes))
            {
                if ((dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK) || (string.IsNullOrEmpty(dlg.ProgramArchive)))
                    return null;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    PaExtractor extractor = new PaExtractor();
                    if ( ! extractor.Extract(dlg.ProgramArchive, licensedFileTypes).IsValid )
                        return null;
                    // The device reads from the extractor itself, so it is constructed before the
                    // unpacked directory is deleted.
                    var device = new DDUS2Plus(extractor) { ProgramArchive = Path.GetFileNameWithoutExtension(dlg.ProgramArchive) };

                    // #5: the unpacked files are no longer needed, so delete them.
                    IOOperation.SaveDirectoryDelete( IOOperation.GetDirectoryName(extractor.A2LFile)
                                                   , 3
                                                   );
                    return device;
                }
                finally
                {
                    // Runs on every exit from the try, including the early return after failed
                    // validation.
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Builds an ECU from a separately chosen A2L file and optional data file, with no archive
        /// extraction. The dialog offers only the A2L ECU types in supportedA2LEcuTypes. Types
        /// without a case here, and the four listed without a constructor, leave device null, which
        /// addDevice treats as nothing created.
        /// </summary>
        private static Device createEcu<T>( BoxElements        deviceType
                                          , string             name
                                          , List<string>       supportedA2LEcuTypes ) where T : Ecu
        {
            string a2lPath, dataPath;
            using (SetEcuFilesDlg dlg = new SetEcuFilesDlg(typeof(T), name, supportedA2LEcuTypes))
            {
                if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                    return null;
                a2lPath = dlg.A2lFile;
                // File.Exists is false for a missing, null or empty path, so any unusable data
                // file becomes an empty string passed on to the constructors.
                dataPath = (File.Exists(dlg.DataFile) ? dlg.DataFile : string.Empty);
            }
            // A confirmed dialog without an A2L file still yields no device.
            if (string.IsNullOrEmpty(a2lPath))
                return null;

            Device device = null;

            Guid DeviceGUID = Guid.NewGuid();
            switch (deviceType)
            {
                case BoxElements.MS15:
                    device = new DeviceMS15(a2lPath, dataPath, DeviceGUID);
                    break;
                case BoxElements.MS15Sport:
                    device = new DeviceMS15Sport(a2lPath, dataPath, DeviceGUID);
                    break;
                case BoxElements.MS3Sport:
                    device = new DeviceMS3Sport(a2lPath, dataPath, DeviceGUID);
                    break;
                case BoxElements.MS4Sport:
                    device = new DeviceMS4Sport(a2lPath, dataPath, DeviceGUID);
                    break;
                case BoxElements.MS52:
                    // These types take seed, ini and error-text paths when built from an archive;
                    // here only the A2L and data files are known, so those three are null.
                    device = new DeviceMS52(a2lPath, dataPath, null, null, null, DeviceGUID);
                    break;
                case BoxElements.MS24:
                    device = new DeviceMS24(a2lPath, dataPath, null, null, null, DeviceGUID);
                    break;
                case BoxElements.MS51:
                    device = new DeviceMS51(name, a2lPath, dataPath, null, null, null, DeviceGUID);
                    break;
                case BoxElements.MS50:
                    device = new DeviceMS50(name, a2lPath, dataPath, null, null, null, DeviceGUID);
                    break;
                case BoxElements.MS58:
                    device = new DeviceMS58(name, a2lPath, dataPath, null, null, null, DeviceGUID);
                    break;
                case BoxElements.LT4:
                    device = new CanModuleLT4(a2lPath, dataPath, DeviceGUID);
                    break;
                case BoxElements.CustomEcu:
                    device = new CustomEcu(a2lPath, dataPath, DeviceGUID);
                    break;
                // MS55, MS56, MS6 and MS7 are created by their own wizards in addDevice, so here
                // device stays null.
                case BoxElements.MS55:
                case BoxElements.MS56:
                case BoxElements.MS6:
                case BoxElements.MS7:
                    break;
            }

            // Only A2L-based devices record file names. Slot 0 holds the A2L name and slot 1 the
            // data file name, which is empty when no data file exists because GetFileName of an
            // empty string is empty.
            if (device is IDeviceA2LBased ee)
            {
                ee.FlashConfigFileNames[0] = Path.GetFileName(a2lPath);
                ee.FlashConfigFileNames[1] = Path.GetFileName(dataPath);
            }
            return device;
        }

        /// <summary>
        /// Adding a new ECU so the corresponding logger also has do be reinit.
        /// </summary>
        private static bool addDevice(Vehicle vehicle, Device device, IEnumerable<Device> additionalDevices)
        {
            // A null list becomes an empty sequence so the loops below need no null check.
            additionalDevices = additionalDevices ?? Enumerable.Empty<Device>();

            // Do the same like drag and drop
            List<ICmd> cmds = new List<ICmd>
            {
                new CmdAddNode(vehicle, device)
            };
            foreach (Device dev in additionalDevices)
            {
                // Each extra part starts at the main device's screen location, which the caller
                // has already set to the drop point.
                dev.initScreenLocation(device.ScreenLocation);
                cmds.Add(new CmdAddNode(vehicle, dev));
            }
            // When the main device is an engine controller, every platform logger directly under
            // the vehicle appends its own commands, so they go into the same undo step as the add.
            if (device is Ecu ecu && ecu.isEngineController())
            {
                foreach (var logger in vehicle.getDirectBoxElementList<PlatformLogger>())
                {
                    logger.addCommandsOnEcuAdded(cmds, ecu);
                }
            }
            // When the system logger is a Platform without time-master support, any new platform
            // logger that supports it and has logging on gets logging switched off. This change is
            // made directly on the object, not as a command in cmds.
            if (vehicle.SystemLogger is Platform pl && !pl.SupportsTimeMaster)
            {
                var alldevices = new List<Device> { device };
                alldevices.AddRange(additionalDevices);
                foreach (var d in alldevices)
                {
                    if (d is PlatformLogger plLog &&
                        plLog.SupportsTimeMaster &&
                        plLog.EnableLogging)
                    {
                        plLog.EnableLogging = false;
                    }
                }
            }

            // Grouping all commands under one named action lets a single undo remove the main
            // device, its parts and the logger changes together.
            var act = new CmdActionList(cmds, "Add " + device.Name);

            CmdStack.add(act, true);
            // Initialization runs only after the command group has been pushed, first for the main
            // device and then for each part.
            device.initialize();
            if (null != additionalDevices)
            {
                foreach (Device dev in additionalDevices)
                {
                    dev.initialize();
                }
            }

            // Failures reach the caller as exceptions, which the public addDevice turns into
            // false.
            return true;
        }

        /// <summary>
        /// The expanded files path of the box reached through BoxElement.mBox, handed to the
        /// PPM2-style factories.
        /// </summary>
        private string BasePath => ((Box)BoxElement.mBox).ExpandedFilesPath;

        /// <summary>
        /// Add a device of type <paramref name="tbxDevice"/> to the given parent node
        /// of the Outline Tree view.
        /// </summary>
        public bool addDevice( Vehicle         vehicle
                             , ToolBoxDevice   tbxDevice
                             , Point           location )
        {
            // Nothing is shown or created when the temp drive is unavailable; unpacking depends on
            // it.
            if ( !ApplicationPaths.IsTempDriveAvailable() )
                return false;

            // Stays null for single-device types; the static addDevice accepts null.
            List<Device> additionalDevices = null;
            Device device = null;
            // Stays UK unless the sensor-box or the C50, C60, DDU7 and DDU8 logger paths set it.
            var commonPart = DevicePids.UK;
            try
            {
                // Declared before the switch because both the sensor-box section and the logger
                // section assign it.
                FileExtensions licensedFileTypes;
                switch (tbxDevice.Type)
                {
                    case BoxElements.MS15:
                        device = createEcu<DeviceMS15>(tbxDevice.Type, tbxDevice.Name, DeviceMS15.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.MS15Sport:
                        device = createEcu<DeviceMS15Sport>(tbxDevice.Type, tbxDevice.Name, DeviceMS15.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.MS3Sport:
                        device = createEcu<DeviceMS3Sport>(tbxDevice.Type, tbxDevice.Name, DeviceMS3Sport.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.MS4Sport:
                        // MS4Sport is offered the A2L types reported by DeviceMS40, and MS15Sport
                        // those of DeviceMS15.
                        device = createEcu<DeviceMS4Sport>(tbxDevice.Type, tbxDevice.Name, DeviceMS40.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.MS52:
                        device = ShowEcuPstDialog<DeviceMS52>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.MS24:
                        // MS24 and MS24IP share one builder, which may also fill
                        // additionalDevices.
                        device = CreateMS24Devices(vehicle, BoxElements.MS24, out additionalDevices, tbxDevice.Name);
                        break;
                    case BoxElements.MS24IP:
                        device = CreateMS24Devices(vehicle, BoxElements.MS24IP, out additionalDevices, tbxDevice.Name);
                        break;
                    case BoxElements.MS25Sport:
                        device = ShowEcuPstDialog<DeviceMS25Sport>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.MS46:
                        device = ShowEcuPstDialog<DeviceMS46>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.MS51:
                        device = ShowEcuPstDialog<DeviceMS51>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.MS50:
                        device = ShowEcuPstDialog<DeviceMS50>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.MS58:
                        device = ShowEcuPstDialog<DeviceMS58>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.CustomEcu:
                        device = createEcu<CustomEcu>(tbxDevice.Type, tbxDevice.Name, CustomEcu.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.PDBDevice:
                        device = ShowEcuPstDialog<DevicePDB>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.PSU_F1:
                        device = ShowEcuPstDialog<DevicePSU_F1>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.PSU:
                        device = ShowEcuPstDialog<DevicePSU>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.BypassECU:
                        device = ShowEcuPstDialog<BypassECU>(tbxDevice.Type, tbxDevice.Name);
                        break;
                    case BoxElements.LT4:
                        device = createEcu<CanModuleLT4>(tbxDevice.Type, tbxDevice.Name, CanModuleLT4.getSupportedA2LECUTypes());
                        break;
                    case BoxElements.MS6:
                        device = createMS6Devices(out additionalDevices);
                        break;
                    case BoxElements.MS7:
                        device = createMS7Devices(out additionalDevices);
                        break;
                    case BoxElements.MS55:
                    case BoxElements.MS56:
                        // Both variants share one builder, which returns the ECU and puts the
                        // platform logger in additionalDevices.
                        device = createMS55OrMS56Device(tbxDevice.Type, out additionalDevices);
                        break;
                    case BoxElements.ED350:
                        device = CreateED350Device(vehicle);
                        break;
                    case BoxElements.MCU4:
                        device = CreateMCU4Device(vehicle);
                        break;
                    case BoxElements.SimDevice:
                        device = CreateSimDevice(vehicle);
                        break;
                    case BoxElements.C65:
                        device = CreatePPM2Logger<PlatformLoggerC65>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.C70:
                        device = CreatePPM2Logger<PlatformLoggerC70>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.C80:
                        device = CreatePPM2Logger<PlatformLoggerC80>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.CG65:
                        device = CreatePPM2Logger<DeviceCG65>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.DDU9: 
                        device = CreatePPM2Logger<DDU9>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.DDU10: 
                        device = CreatePPM2Logger<DDU10>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.DDU11: 
                        device = CreatePPM2Logger<DDU11>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.CASM3:
                        device = CreatePPM2Logger<CASM3>(vehicle, tbxDevice.Type);
                        break;
                    case BoxElements.VCU:
                        device = CreateVCUDevice(vehicle, out additionalDevices);
                        break;
                    case BoxElements.CG3:
                        device = CreatePPM4Device(vehicle, out additionalDevices);
                        break;
                    case BoxElements.PBX90:
                        device = createPBX90OEMDevice(vehicle);
                        break;
                    case BoxElements.PBX190:
                        device = CreatePBX190Device(vehicle);
                        break;
                    case BoxElements.DDUS2Plus:
                        device = CreateDDUS2Plus(tbxDevice.Name);
                        break;
                    case BoxElements.M60:
                    case BoxElements.MSI60:
                        licensedFileTypes = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles);
                        // The sensor-box wizard gets the toolbox type, the vehicle and the
                        // licensed file types; cancelling returns false straight away.
                        using (PlatformSensorBoxWizard dlg = new PlatformSensorBoxWizard(tbxDevice.Type, vehicle, licensedFileTypes))
                        {
                            if (dlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                                return false;
                            Cursor.Current = Cursors.WaitCursor;

                            PaExtractor extractor = new PaExtractor();
                            // When the archive is invalid, device stays null and the method
                            // returns false further down.
                            if (extractor.Extract(dlg.ArchiveFile, licensedFileTypes).IsValid)
                            {
                                Platform pl = null;
                                // The device location chosen in the wizard becomes commonPart and
                                // is passed to both constructors; MSI60 also gets the two power
                                // supply settings.
                                commonPart = dlg.DeviceLocation;
                                switch (tbxDevice.Type)
                                {
                                    case BoxElements.M60:
                                        pl = new M60(commonPart, extractor);
                                        break;
                                    case BoxElements.MSI60:
                                        pl = new MSI60(commonPart, extractor, dlg.PowerSupply1, dlg.PowerSupply2);
                                        break;
                                }
                                pl.ProgramArchive = Path.GetFileNameWithoutExtension(dlg.ArchiveFile);
                                // The archive file name is recorded only when the platform is
                                // A2L-based.
                                if (pl is IDeviceA2LBased ee)
                                    ee.FlashConfigFileNames[0] = Path.GetFileName(dlg.ArchiveFile);
                                device = pl;

                                // #5: the unpacked files are no longer needed, so delete them.
                                IOOperation.SaveDirectoryDelete( IOOperation.GetDirectoryName(extractor.A2LFile)
                                                               , 3
                                                               );
                            }
                        }
                        break;

                    case BoxElements.C50:
                    case BoxElements.C60:
                    case BoxElements.DDU7:
                    case BoxElements.DDU8:
                        // C50 and C60 both use DevicePids.C50 and DDU7 and DDU8 both use
                        // DevicePids.DDU8. The value goes to the wizard, and of the four
                        // constructors only C60 also receives it.
                        Type loggerType = null;
                        switch (tbxDevice.Type)
                        {
                            case BoxElements.C50:
                                commonPart = DevicePids.C50;
                                loggerType = typeof(PlatformLoggerC50);
                                break;
                            case BoxElements.C60:
                                commonPart = DevicePids.C50;
                                loggerType = typeof(PlatformLoggerC60);
                                break;
                            case BoxElements.DDU7:
                                commonPart = DevicePids.DDU8;
                                loggerType = typeof(PlatformLoggerDDU7);
                                break;
                            case BoxElements.DDU8:
                                commonPart = DevicePids.DDU8;
                                loggerType = typeof(PlatformLoggerDDU8);
                                break;
                        }
                        using (PlatformLoggerWizard dlg = new PlatformLoggerWizard(tbxDevice.Type, loggerType, commonPart))
                        {
                            // Cancelling returns false; the finally block still resets the cursor.
                            if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                                return false;
                            Cursor.Current = Cursors.WaitCursor;

                            licensedFileTypes = LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles);

                            Platform pl;
                            
                            // Create Platform Logger from given PST
                            PaExtractor extractor = new PaExtractor();
                            // An invalid logger archive returns false and nothing is added.
                            if (!extractor.Extract(dlg.LoggerPST, licensedFileTypes).IsValid)
                                return false;
                            String TPLPath            = extractor.TplFile;
                            String HexPath            = extractor.HexFile;
                            String ECCPath            = extractor.EccFile;
                            String SeedPath           = extractor.SeedFile;
                            String ErrorTextPath      = extractor.ErrorTextFile;
                            var outingCounterMode     = dlg.OutingCounterMode;
                            var pathToStaticFiles     = extractor.PathToStaticFiles;
                            // The display switch is used only by the DDU7 and DDU8 constructors.
                            var displayswitch         = dlg.DisplaySwitch;

                            switch (tbxDevice.Type)
                            {
                                case BoxElements.C50:
                                    var c50 = new PlatformLoggerC50(TPLPath, HexPath, ECCPath, SeedPath, ErrorTextPath, outingCounterMode, pathToStaticFiles);
                                    pl = c50;
                                    device = c50;
                                    break;
                                case BoxElements.C60:
                                    var c60 = new PlatformLoggerC60(commonPart, TPLPath, HexPath, ECCPath, SeedPath, ErrorTextPath, outingCounterMode, pathToStaticFiles);
                                    pl = c60;
                                    device = c60;
                                    break;
                                case BoxElements.DDU7:
                                    var ddu7 = new PlatformLoggerDDU7(TPLPath, HexPath, ECCPath, SeedPath, ErrorTextPath, outingCounterMode, displayswitch, pathToStaticFiles);
                                    pl = ddu7;
                                    device = ddu7;
                                    break;
                                case BoxElements.DDU8:
                                    var ddu8 = new PlatformLoggerDDU8(TPLPath, HexPath, ECCPath, SeedPath, ErrorTextPath, outingCounterMode, displayswitch, pathToStaticFiles);
                                    pl = ddu8;
                                    device = ddu8;
                                    break;
                                default:
                                    // Only the four outer cases reach this switch, and each has
                                    // its own case, so this default is never reached from here.
                                    throw new NotSupportedException();
                            }
                            // Example: "D:\pst\ddu8_main.pst" gives ProgramArchive "ddu8_main" and
                            // FlashConfigFileNames[0] "ddu8_main.pst".
                            pl.ProgramArchive = Path.GetFileNameWithoutExtension(dlg.LoggerPST);
                            pl.FlashConfigFileNames[0] = Path.GetFileName(dlg.LoggerPST);

                            // #5: the unpacked files are no longer needed, so delete them.
                            IOOperation.SaveDirectoryDelete(IOOperation.GetDirectoryName(extractor.A2LFile)
                                                           , 3);
                        }
                        break;
                    case BoxElements.BT60:
                        // BT60 can be added only when the vehicle already has a system logger;
                        // otherwise the user is told and nothing is created.
                        if (vehicle.SystemLogger == null)
                        {
                            TaskDialog.MessageBox(Resources.strNoDataLogger, string.Format(Resources.strNoDataLoggerContent, tbxDevice.Type), TaskDialogButtons.Ok, SysIcons.Exclamation);
                            return false;
                        }
                        device = new DeviceBT60();
                        break;
                    case BoxElements.Telemetry:
                        // Telemetry needs at least one available logger device; otherwise the same
                        // message is shown with Telemetry as the type.
                        if (!vehicle.GetAvailableLoggerDevices(false,true).Any())
                        {
                            TaskDialog.MessageBox(Resources.strNoDataLogger,  string.Format(Resources.strNoDataLoggerContent, tbxDevice.Type), TaskDialogButtons.Ok, SysIcons.Exclamation);
                            return false;
                        }
                        using (TelemetryWizard dlg = new TelemetryWizard(vehicle))
                        {
                            if (DialogResult.OK != dlg.ShowDialog(TaskDialog.MainFormHandle))
                                return false;

                            // The wizard builds the telemetry device itself; there is no archive
                            // step here.
                            device = dlg.getNewTelemetry();
                        }
                        break;
                }

                // Null covers cancelled dialogs, failed extraction, builders that produce nothing
                // and toolbox types without a case in the switch.
                if (device == null)
                    return false;

                // The main device gets the drop location; the static addDevice then places every
                // extra part at this same location.
                device.initScreenLocation(location);
                return addDevice(vehicle, device, additionalDevices);
            }
            catch (Exception ex)
            {
                // Any exception from a dialog, an extraction, a First call on an empty list or a
                // constructor ends here. It is logged to the message model with the device's name
                // and to RcLogger with the exception, and the method returns false.
                var msg = string.Format(Resources.strErrCreateDevice, tbxDevice.Name);
                MessageModel.AddLogMessage(LogLevel.Error, msg);
                RcLogger.Error(this, msg, ex);
                return false;
            }
            finally
            {
                // Resets the cursor on every exit, including the early returns after the wait
                // cursor was set in the sensor-box and logger cases.
                Cursor.Current = Cursors.Default;
            }
        }
    }
}

/*
 * Validates either a program archive or a standalone A2L/A2V file and returns a ValidationResult
 * that holds either an error message or, on success, the parsed device description. For an
 * archive, Validate copies it to a temp folder through PaExtractor and opens the copy as a zip. It
 * then checks the device description and, for each described device, passes the entries under that
 * device's data path to CheckPstEntriesForDevice. That method tallies file types and may write
 * A2L, TPL or ECC entries to temp files for deeper checks. Every temp copy is deleted in a finally
 * block, and unexpected exceptions are logged and turned into a generic error. The Options record
 * switches each check on or off; by default a hex and an A2L file are required and the A2L is
 * validated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.Core.ProgramArchive
{
    /// <summary>
    /// Has no fields of its own; the unique-IP checks go through the shared BoxElement.mBox cast to
    /// Box.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Checks run in a fixed order and the first failing result is returned, so later checks
        /// never run once one fails. When existing is given, it is passed to the unique-IP check,
        /// and its IP address is compared with the description's host IP.
        /// </summary>
        public static ValidationResult Validate(Validation.Options options, string programArchive, Ecu existing = null)
        {
            // A2L/A2V files return before the try block, so no temp archive is created for them
            // and none is deleted.
            string fileExtension = Path.GetExtension(programArchive).ToLower();
            if (fileExtension.Equals(".a2l") || fileExtension.Equals(".a2v"))
                return ValidateA2LFile(options, programArchive);
            bool checkForUniqueIPs = options.CheckForUniqueIPs;
            FileExtensions allowedFileExtensions = options.AllowedFileExtensions;
            string pstLockName = options.PstLockName;
            // Starts empty so that the finally block has a defined value to pass even if the copy
            // throws.
            string tempProgramArchive = string.Empty;
            try
            {
                // The copy result carries the parsed device description and a message, and both
                // are reused in the final valid result.
                ValidationResult copyResult = PaExtractor.CopyProgramArchiveToTempFolder(programArchive, out tempProgramArchive, allowedFileExtensions, null);
                if (!copyResult.IsValid)
                    return copyResult;
                using (SafeZipFile zipFile = new SafeZipFile(tempProgramArchive))
                {
                    // Without a device description, all archive entries are checked as one device
                    // with a null definition, so the device-type switch in
                    // CheckPstEntriesForDevice takes its null case, the same as an ECU.
                    if (options.IgnoreDeviceDescription)
                    {
                        ValidationResult entriesResult = Validation.CheckPstEntriesForDevice(options, null, zipFile.Entries);
                        if (!entriesResult.IsValid)
                            return entriesResult;
                        if (checkForUniqueIPs)
                        {
                            // The PID comes only from the options, and the IP falls back to the
                            // standard ECU IP resource when none is set; a null existing counts as
                            // not discoverable.
                            ValidationResult uniqueIpResult = ((Box)BoxElement.mBox).CheckForUniqueIps(options.DevicePidToUseForPPM1UniqueIPsCheck, options.IpAddressToUseForPPM1UniqueIPsCheck ?? Resources.strECUStdIPAdr, existing, existing?.IsDiscoverable ?? false);
                            if (!uniqueIpResult.IsValid)
                                return uniqueIpResult;
                        }
                        // Returns the copy result itself, so its message and description reach the
                        // caller unchanged.
                        return copyResult;
                    }
                    MS6DeviceDescription deviceDescription = copyResult.DeviceDescription;
                    if (deviceDescription == null)
                        return ValidationResult.Error(Resources.strDescInvalid);
                    // Fetched once because it drives both the DLPPartRequired rule and the DCP
                    // check below.
                    MS6DeviceDescription.DLP logger = deviceDescription.getLogger();
                    // Rejects when there are no devices, when a required logger is absent, when a
                    // device with PID 35 exists but no device has ECU type, or when existing has a
                    // parent and the description has neither a discoverable device nor a host IP
                    // equal to existing's IP.
                    if (deviceDescription.Devices?.Count() < 1
                        || options.DLPPartRequired && logger == null
                        || deviceDescription.Devices.Any(x => x.PID == 35) && !deviceDescription.Devices.Any(x => x.DeviceType == MS6DeviceDescription.DEVICETYPE.ECU)
                        || existing?.Parent != null && deviceDescription.GetDiscoverableDevice() == null && deviceDescription.HostIP != existing.IPAddress)
                        return ValidationResult.Error(Resources.strDescInvalid);
                    if (options.CheckDcpCompatibility && logger != null)
                    {
                        ValidationResult dcpResult = Validation.CheckDcpCompatibility(options, logger);
                        if (!dcpResult.IsValid)
                            return dcpResult;
                    }
                    foreach (MS6DeviceDescription.ECU device in deviceDescription.Devices)
                    {
                        // Each device's files live under racecon/<DataPath> inside the zip, so
                        // only that folder's entries are checked for this device.
                        string dataPath = Path.Combine("racecon", device.DataPath);
                        ICollection<Ionic.Zip.ZipEntry> deviceEntries = zipFile.SelectEntries("*.*", dataPath);
                        ValidationResult deviceResult = Validation.CheckPstEntriesForDevice(options, device, deviceEntries);
                        if (!deviceResult.IsValid)
                            return deviceResult;
                        // Runs only when the device declares a lock name; a null PstLockName in
                        // the options then makes any non-empty device lock name fail.
                        if (!string.IsNullOrEmpty(device.PstLockName) && !object.Equals(device.PstLockName, pstLockName))
                        {
                            RcLogger.ErrorFormat(options.ObjectToUseAsErrorSource, Resources.strErrLockName, new object[] { device.PstLockName, pstLockName });
                            // A PBX suite lock name gets its own message; any other mismatch names
                            // the device type from the options.
                            return ValidationResult.Error(object.Equals(device.PstLockName, Resources.strPBXSuite) ? Resources.strPBXSuitePST : string.Format(Resources.strErrPstLock, options.DeviceTypeName));
                        }
                        if (checkForUniqueIPs)
                        {
                            // Every device is checked against the one host IP of the description,
                            // but each with its own PID and discoverable flag.
                            deviceResult = ((Box)BoxElement.mBox).CheckForUniqueIps(device.PID, deviceDescription.HostIP, existing, device.IsDiscoverable);
                            if (!deviceResult.IsValid)
                                return deviceResult;
                        }
                    }
                    return ValidationResult.Valid(copyResult.Message, deviceDescription);
                }
            }
            catch (Exception ex)
            {
                // Covers failures while opening the zip, selecting entries and running the checks,
                // all reported with one generic message.
                RcLogger.Error(options.ObjectToUseAsErrorSource, Resources.strInvalidPST, ex);
                return ValidationResult.Error(Resources.strValidationUnexpectedError);
            }
            finally
            {
                // Runs on every path out of the try block, including the early returns.
                PaExtractor.DeleteTempProgramArchive(tempProgramArchive);
            }
        }

        /// <summary>
        /// A null ecuDef means the whole archive is checked without a device description.
        /// </summary>
        private static ValidationResult CheckPstEntriesForDevice(
            Validation.Options options,
            MS6DeviceDescription.ECU ecuDef,
            ICollection<Ionic.Zip.ZipEntry> entries)
        {
            // An empty device folder is an error before any file-type rule is applied.
            if (entries == null || entries.Count == 0)
                return ValidationResult.Error(Resources.strValidationInvalid);
            bool hasA2LFile = false;
            bool hasTplFile = false;
            bool hasHexFile = false;
            bool hasEccFile = false;
            Ionic.Zip.ZipEntry a2lEntry = null;
            Ionic.Zip.ZipEntry tplEntry = null;
            Ionic.Zip.ZipEntry eccEntry = null;
            // When several entries share a type, the last one wins, because each match overwrites
            // the stored entry.
            foreach (Ionic.Zip.ZipEntry entry in entries)
            {
                if (!string.IsNullOrEmpty(entry.FileName))
                {
                    // .a2v counts as an A2L file and .s19 as a hex file; other extensions are
                    // ignored.
                    switch (Path.GetExtension(entry.FileName).ToLower())
                    {
                        case ".a2l":
                        case ".a2v":
                            a2lEntry = entry;
                            hasA2LFile = true;
                            break;
                        case ".tpl":
                            tplEntry = entry;
                            hasTplFile = true;
                            break;
                        case ".hex":
                        case ".s19":
                            hasHexFile = true;
                            break;
                        case ".ecc":
                            eccEntry = entry;
                            hasEccFile = true;
                            break;
                    }
                    // Matches an entry with this name in any folder of the set, whatever its case,
                    // and fails at the first such entry.
                    if (options.FailIfDeviceDescriptionIsPresent && entry.FileName.ToLower().EndsWith("DeviceDescription.xml", StringComparison.OrdinalIgnoreCase))
                        return ValidationResult.Error(Resources.strValidationDeviceDescriptionNotAllowed);
                }
            }
            // Missing files are checked in the order A2L, hex, ECC, so only the first missing one
            // is reported.
            if (!hasA2LFile && options.FailIfA2LFileIsMissing)
                return ValidationResult.Error(Resources.strValidationA2LFileMissing);
            if (!hasHexFile && options.FailIfHexFileIsMissing)
                return ValidationResult.Error(Resources.strValidationHexFileMissing);
            if (!hasEccFile && options.FailIfEccFileIsMissing)
                return ValidationResult.Error(Resources.strEccFileMissing);
            if (hasEccFile && options.ValidateEccFile)
            {
                // Stays empty if GetTempFileName throws, and File.Exists on an empty path is
                // false, so the finally block then deletes nothing.
                string eccFile = string.Empty;
                try
                {
                    eccFile = Path.GetTempFileName();
                    // The entry is written to disk because ECC.deserialize reads from a file path.
                    Validation.WriteZipEntryToFile(eccEntry, eccFile);
                    ECC ecc = ECC.deserialize(eccFile);
                    if (ecc.GetAWM(12) == null)
                        return ValidationResult.Error(Resources.strValidationPstOutOfDate);
                }
                catch (Exception ex)
                {
                    RcLogger.Error(options.ObjectToUseAsErrorSource, "An error occurred while validating the ECC file within the program archive", ex);
                    return ValidationResult.Error(Resources.strValidationUnexpectedError);
                }
                finally
                {
                    if (System.IO.File.Exists(eccFile))
                    {
                        // A failed delete is only logged and does not change the validation
                        // result.
                        IOOperationResult ioOperationResult = IOOperation.SaveFileDelete(eccFile, 3);
                        if (!ioOperationResult.IsSuccess)
                            RcLogger.Error(options.ObjectToUseAsErrorSource, string.Format(Resources.strTempFileDelFailed, eccFile, ioOperationResult.Message));
                    }
                }
            }
            // A TPL entry goes through the same path as an A2L file, so it must pass the XCP,
            // parse and ECU-type checks of ValidateA2LFile.
            if (hasTplFile && options.ValidateTpl)
            {
                ValidationResult validationResult = Validation.ExtractAndValidateA2L(options, tplEntry);
                if (!validationResult.IsValid)
                    return validationResult;
            }
            // The type is null only when ecuDef is null; device types without a case here get no
            // extra check.
            switch (ecuDef?.DeviceType)
            {
                case null:
                case MS6DeviceDescription.DEVICETYPE.ECU:
                case MS6DeviceDescription.DEVICETYPE.EngECU:
                    if (options.ValidateA2L)
                    {
                        // When ValidateA2L is set but no A2L entry was found, a2lEntry is null
                        // and the failure surfaces through the catch in ExtractAndValidateA2L as
                        // an unexpected error.
                        ValidationResult a2lResult = Validation.ExtractAndValidateA2L(options, a2lEntry);
                        if (!a2lResult.IsValid)
                            return a2lResult;
                    }
                    break;
                case MS6DeviceDescription.DEVICETYPE.DLP:
                    // A DLP device needs a TPL file only when the options ask for it.
                    if (!hasTplFile && options.FailIfTplFileIsMissing)
                        return ValidationResult.Error(Resources.strValidationTplFileMissing);
                    break;
            }
            // Carries no description; Validate builds its own valid result from the copy result.
            return ValidationResult.Valid((MS6DeviceDescription)null);
        }

        /// <summary>
        /// Creates the target folder when it is missing and overwrites any existing file, because
        /// FileMode.Create truncates it.
        /// </summary>
        public static void WriteZipEntryToFile(Ionic.Zip.ZipEntry zipEntry, string filePath)
        {
            string directoryName = IOOperation.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);
            using (FileStream destination = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                zipEntry.OpenReader().CopyTo(destination);
        }

        /// <summary>
        /// Checks run in order: the XCP-on-UDP address check, the A2L parse, then the ECU type; an
        /// empty or null list of supported types accepts any ECU type.
        /// </summary>
        public static ValidationResult ValidateA2LFile(Validation.Options options, string a2lFile)
        {
            // Falls back to the main form handle; if both are null, no dialog can be shown and an
            // unsupported ECU type is rejected.
            IWin32Window owner = options.WindowHandleToUseForDialogs ?? TaskDialog.MainFormHandle;
            if (options.ValidateXCP_ON_UDP_IPs && !Validation.ValidateXCP_ON_UDP_IPs(a2lFile))
                return ValidationResult.Error(Resources.strPBXSuitePST);
            // The new instance is replaced by the out value of the parse.
            A2LModule a2lModule = new A2LModule();
            if (!ValreRexFactory.ValidateA2LFile(a2lFile, out a2lModule))
                return ValidationResult.Error(Resources.strValidationInvalidA2L);
            List<string> ecuTypes = options.SupportedA2LEcuTypes;
            if (ecuTypes == null || ecuTypes.Count < 1)
                return ValidationResult.Valid((MS6DeviceDescription)null);
            string ecu = a2lModule.ModPar.Ecu;
            if (!Validation.isA2LECUTypeSupported(ecu, ecuTypes))
            {
                // Short-circuits, so without a master license the file is rejected without asking;
                // otherwise only a Yes answer in the dialog accepts the unknown ECU type.
                if (!LicenseVerifier.LicenseProperties.IsMasterLicense || owner == null || DialogResult.Yes != TaskDialog.MessageBox(owner, Application.ProductName, string.Format(Resources.strAskUnknownECUMain, ecu), Resources.strAskUnknownECUContent, TaskDialogButtons.YesNo, SysIcons.Question))
                    return ValidationResult.Error(Resources.strValidationInvalid);
            }
            return ValidationResult.Valid((MS6DeviceDescription)null);
        }

        private static bool ValidateXCP_ON_UDP_IPs(string a2lFile)
        {
            using (FileStream file = System.IO.File.OpenRead(a2lFile))
            {
                using (StreamReader streamReader = new StreamReader(file))
                {
                    string input = streamReader.ReadToEnd();
                    Match match = Regex.Match(input, "/begin XCP_ON_UDP_IP[\\s\\S]*?ADDRESS\\s+\"(?<IPAddress>\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3})\"[\\s\\S]*?/end XCP_ON_UDP_IP");
                    IPAddress address;
                    return match.Success && IPAddress.TryParse(match.Groups["IPAddress"].Value, out address);
                }
            }
        }

        /// <summary>
        /// Used for both A2L and TPL entries, and turns any exception, including one from a null
        /// entry, into the generic unexpected-error result.
        /// </summary>
        private static ValidationResult ExtractAndValidateA2L(
            Validation.Options options,
            Ionic.Zip.ZipEntry a2lFileEntry)
        {
            string a2lFile = string.Empty;
            try
            {
                // The temp file is always removed in the finally block, even when ValidateA2LFile
                // returns early.
                a2lFile = Path.GetTempFileName();
                Validation.WriteZipEntryToFile(a2lFileEntry, a2lFile);
                return Validation.ValidateA2LFile(options, a2lFile);
            }
            catch (Exception ex)
            {
                RcLogger.Error(options.ObjectToUseAsErrorSource, "An error occurred while validating a A2L file.", ex);
                return ValidationResult.Error(Resources.strValidationUnexpectedError);
            }
            finally
            {
                if (System.IO.File.Exists(a2lFile))
                {
                    IOOperationResult ioOperationResult = IOOperation.SaveFileDelete(a2lFile, 3);
                    if (!ioOperationResult.IsSuccess)
                        RcLogger.Error(options.ObjectToUseAsErrorSource, string.Format(Resources.strTempFileDelFailed, a2lFile, ioOperationResult.Message));
                }
            }
        }

        /// <summary>
        /// Compares by case-insensitive prefix, so "MS6.4_Race" matches a supported "ms6", and an
        /// empty string in the list matches every type. An empty list returns false, but
        /// ValidateA2LFile returns valid before it calls this with an empty list.
        /// </summary>
        public static bool isA2LECUTypeSupported(
            string a2lECUType,
            List<string> supportedA2LECUTypes)
        {
            foreach (string supportedA2lEcuType in supportedA2LECUTypes)
            {
                if (a2lECUType.StartsWith(supportedA2lEcuType, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public static ValidationResult CheckDcpCompatibility(
            Validation.Options options,
            MS6DeviceDescription.DLP dlpDef)
        {
            // A missing logger section and an empty DCP_Compat value are rejected alike.
            if (string.IsNullOrEmpty(dlpDef.Features.Logger?.DCP_Compat))
            {
                RcLogger.Error(options.ObjectToUseAsErrorSource, Resources.strDCPCompatMissing);
                return ValidationResult.Error(Resources.strDCPCompatMissing);
            }
            MS6DeviceDescription.LOGGER logger = dlpDef.Features.Logger;
            // For DCP levels that support pre-trigger, a PreTriggerMax of exactly 0.0 is taken as
            // not set.
            if (logger.DcpCompat >= MS6DeviceDescription.LOGGER.SupportsPreTrigger && logger.PreTriggerMax == 0.0)
            {
                RcLogger.Error(options.ObjectToUseAsErrorSource, Resources.strPreTriggerMaxMissing);
                return ValidationResult.Error(Resources.strPreTriggerMaxMissing);
            }
            return ValidationResult.Valid((MS6DeviceDescription)null);
        }

        /// <summary>
        /// The cast of ulong.MaxValue sets every bit of FileExtensions, so by default any flag
        /// value is allowed. As a record, it allows callers to change single switches with a with
        /// expression.
        /// </summary>
        public record Options(System.Windows.Forms.IWin32Window WindowHandleToUseForDialogs = null, List<string> SupportedA2LEcuTypes = null, FileExtensions AllowedFileExtensions = (FileExtensions)ulong.MaxValue, string PstLockName = null, string DeviceTypeName = null, string IpAddressToUseForPPM1UniqueIPsCheck = null, byte DevicePidToUseForPPM1UniqueIPsCheck = 0, bool CheckForUniqueIPs = false, bool DLPPartRequired = false, bool CheckDcpCompatibility = false, bool FailIfHexFileIsMissing = true, bool FailIfA2LFileIsMissing = true, bool FailIfTplFileIsMissing = false, bool FailIfEccFileIsMissing = false, bool ValidateEccFile = false, bool IgnoreDeviceDescription = false, bool ValidateA2L = true, bool ValidateTpl = false, bool ValidateXCP_ON_UDP_IPs = false, bool FailIfDeviceDescriptionIsPresent = false, object ObjectToUseAsErrorSource = null);
    }
}

/*
 * Checks and unpacks program archives, which are zip files that may be encrypted, for devices.
 * CopyProgramArchiveToTempFolder checks that the file exists and meets the licence's encryption
 * rules. It then decrypts or copies the file into a temporary file and reads an optional
 * DeviceDescription.xml, whose required and suggested RaceCon versions it enforces. Extract runs
 * that check first and then unpacks the temporary copy. Known file types under
 * "racecon/<dataPath>" go to a description folder, and their paths are kept in the properties. The
 * remaining files of that folder, plus toolbox.xml, go to a data folder. The temporary copy is
 * deleted in every case. An instance holds the paths of its last extraction, and each Extract call
 * clears them first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Class to extract a program archive
    /// </summary>
    public sealed class PaExtractor
    {
        /// <summary>
        /// Folder under the data destination whose old contents Extract deletes before unpacking
        /// again.
        /// </summary>
        public const string StaticFolderName = "CopyToDevice";

        #region static methods

        /// <summary>
        /// Returns which program archive feature category is needed for
        /// a device.
        /// </summary>
        /// <param name="deviceType">Type of the device which the category is needed for</param>
        /// <returns>The program archive feature category for this particular device type</returns>
        public static FileTypeCategory GetProgramArchiveFileTypeCategoryForDevice(Type deviceType)
        {
            // PBX90 OEM devices, including subclasses, get their own category; every other type
            // uses the general program archive category.
            if (typeof(DevicePBX90OEM).IsAssignableFrom(deviceType))
            {
                return FileTypeCategory.ProgramArchivePBX90O;
            }
            return FileTypeCategory.ProgramArchive;
        }

        /// <summary>
        /// The file usage the licence gives a device type: encrypted files only when its program
        /// archive category allows no unencrypted archive or description, unencrypted only when it
        /// allows no encrypted one, else any.
        /// </summary>
        public static FileUsageType GetFileUsageForDevice(Type deviceType)
        {
            FileExtensions allowed = Common.LicenseVerifier.computeAllowedDataFileTypes(GetProgramArchiveFileTypeCategoryForDevice(deviceType));
            bool plain = (allowed & FileExtensions.ProgramArchiveUnencrypted) != 0;
            bool encrypted = (allowed & FileExtensions.ProgramArchiveEncrypted) != 0;
            // Example: allowed with only the encrypted flag gives plain=false and encrypted=true,
            // which are unequal, so the result is ForceEncrypted. Both flags set, or neither set,
            // make the two equal and give Any.
            return plain == encrypted ? FileUsageType.Any : encrypted ? FileUsageType.ForceEncrypted : FileUsageType.ForceUnencrypted;
        }

        /// <summary>
        /// Copies pst to a temporary file and parses pst DeviceDescription
        /// (to validate whether pst can be used and to get additional information).
        /// </summary>
        /// <param name="programArchive">Path to original pst file</param>
        /// <param name="tempProgramArchive">Path to copied, temporary pst file</param>
        /// <param name="fileUsage">Filetypes for archive</param>
        /// <returns>Validity and, if present, DeviceDescription</returns>
        internal static ValidationResult CopyProgramArchiveToTempFolder(string programArchive, out string tempProgramArchive, FileExtensions fileUsage, Version currentRaceConVersion = null)
        {
            // Callers can pass another version to check against; otherwise the running
            // application's product version is used.
            currentRaceConVersion = currentRaceConVersion ?? new Version(System.Windows.Forms.Application.ProductVersion);
            // Early error returns leave the out value empty, so DeleteTempProgramArchive has
            // nothing to delete.
            tempProgramArchive = String.Empty;

            // File exist?
            if (String.IsNullOrEmpty(programArchive) || !File.Exists(programArchive))
            {
                return ValidationResult.Error(App.Properties.Resources.strValidationDoesNotExist);
            }

            // The encryption state decides both the licence checks below and whether the file is
            // decrypted or copied.
            bool isEncrypted = Crypt.Cryptographer.IsEncrypted(programArchive);

            string extension = Path.GetExtension(programArchive).ToLower();
            // Archives (.pst/.psv) are checked against the PST/PSV flags and any other extension
            // against A2L/A2V. Example: a plain .pst with only PSV allowed gives "encryption
            // required". An encrypted one with only PST allowed gives "not allowed". With both
            // flags or neither, the file passes.
            switch (extension)
            {
                case ".pst":
                case ".psv":
                    // Encryption violation?
                    if (!isEncrypted && fileUsage.HasFlag(FileExtensions.PSV) && !fileUsage.HasFlag(FileExtensions.PST))
                    {
                        return ValidationResult.Error(App.Properties.Resources.strValidationEncryptionRequired);
                    }
                    else if (isEncrypted && fileUsage.HasFlag(FileExtensions.PST) && !fileUsage.HasFlag(FileExtensions.PSV))
                    {
                        return ValidationResult.Error(App.Properties.Resources.strValidationEncryptionNotAllowed);
                    }
                    break;
                default:
                    // Encryption violation?
                    if (!isEncrypted && fileUsage.HasFlag(FileExtensions.A2V) && !fileUsage.HasFlag(FileExtensions.A2L))
                    {
                        return ValidationResult.Error(App.Properties.Resources.strValidationEncryptionRequired);
                    }
                    else if (isEncrypted && fileUsage.HasFlag(FileExtensions.A2L) && !fileUsage.HasFlag(FileExtensions.A2V))
                    {
                        return ValidationResult.Error(App.Properties.Resources.strValidationEncryptionNotAllowed);
                    }
                    break;
            }

            // Create temporary copy of file
            tempProgramArchive = Path.GetTempFileName();
            if (isEncrypted)
            {
                // Decryption writes the plain archive into the temporary file; if it fails, the
                // user gets only a generic error and the detail goes to the log.
                if (!Crypt.Cryptographer.DecryptFile(programArchive, tempProgramArchive))
                {
                    RcLogger.Error(typeof(PaExtractor), "Unable to decrypt the encrypted program archive \"" + programArchive + "\"");
                    return ValidationResult.Error(App.Properties.Resources.strValidationUnexpectedError);
                }
            }
            else
            {
                // Overwrites: GetTempFileName has already made the (empty) temporary file.
                var result = IOOperation.SaveFileCopy(programArchive, tempProgramArchive, true, retries: 3);
                if (!result.IsSuccess)
                {
                    RcLogger.Error(typeof(PaExtractor), "Unable to copy the program archive \"" + programArchive + "\" into the temporary folder: " + result.Message);
                    return ValidationResult.Error(App.Properties.Resources.strValidationUnexpectedError);
                }
            }

            // Sanity check
            if (!File.Exists(tempProgramArchive))
            {
                RcLogger.ErrorFormat(typeof(PaExtractor), "File {0} does not exist!", tempProgramArchive);
                return ValidationResult.Error(App.Properties.Resources.strValidationUnexpectedError);
            }

            // Check for DeviceDescription
            try
            {
                // If the copy is not a readable zip, the exception ends in the catch below as an
                // invalid description.
                using (var zip = new SafeZipFile(tempProgramArchive))
                {
                    // An archive without a description is valid, and no DeviceDescription comes
                    // back with it.
                    ZipEntry zipEntry = zip["DeviceDescription.xml"];
                    if (zipEntry == null)
                    {
                        return ValidationResult.Valid();
                    }

                    // Read the DeviceDescription
                    using (MemoryStream retDevDescStream = new MemoryStream())
                    {
                        zipEntry.Extract(retDevDescStream);
                        // The stream is rewound after writing, or deserialization would start at
                        // its end.
                        retDevDescStream.Position = 0;
                        var deviceDescription = MS6DeviceDescription.deserialize(retDevDescStream);

                        // Version Checks
                        if(!String.IsNullOrEmpty(deviceDescription.RequiredRaceConVersion))
                        {
                            // Minimum required version of RaceCon
                            if (Version.TryParse(deviceDescription.RequiredRaceConVersion, out var reqVersion))
                            {
                                if(reqVersion.Revision > 0 || reqVersion.Build > 0)
                                {
                                    return ValidationResult.Error(deviceDescription.RequiredRaceConVersion + " is not a valid RequiredRaceConVersion. RequiredRaceConVersion can have up to 2 numbers (major and minor). Build and patch must be 0.");
                                }

                                if (currentRaceConVersion < reqVersion)
                                {
                                    return ValidationResult.Error("Selected PST requires RaceCon " + deviceDescription.RequiredRaceConVersion + " and later. Please use a different PST.");
                                }
                            }
                            else
                            {
                                return ValidationResult.Error(deviceDescription.RequiredRaceConVersion + " is not a valid RequiredRaceConVersion");
                            }
                        }

                        // Suggested version
                        if (!String.IsNullOrEmpty(deviceDescription.SuggestedRaceConVersion))
                        {
                            // A suggested version without its warning text is an error, even when
                            // the running version meets it.
                            if (String.IsNullOrEmpty(deviceDescription.SuggestedRaceConVersionWarningMessage))
                            {
                                return ValidationResult.Error("SuggestedRaceConVersionWarningMessage is not set (separate XML node under DeviceDescription). Please set it.");
                            }
                            else if (Version.TryParse(deviceDescription.SuggestedRaceConVersion, out var suggVersion))
                            {
                                // A current version at or above the suggested one falls through to
                                // the plain Valid result below.
                                if (currentRaceConVersion < suggVersion)
                                {
                                    // A lower suggested version still returns Valid, with the
                                    // warning beside the device description.
                                    return ValidationResult.Valid(deviceDescription.SuggestedRaceConVersionWarningMessage, deviceDescription);
                                }
                            }
                            else
                            {
                                return ValidationResult.Error(deviceDescription.SuggestedRaceConVersion + " is not a valid SuggestedRaceConVersion");
                            }
                        }

                        return ValidationResult.Valid(deviceDescription);
                    }
                }
            }
            catch (Exception ex)
            {
                string errmsg = App.Properties.Resources.strDescInvalid;
                RcLogger.Error(typeof(PaExtractor), errmsg, ex);
                return ValidationResult.Error(errmsg);
            }
        }

        /// <summary>
        /// Deletes a temporary program archive
        /// </summary>
        /// <param name="tempProgramArchive"></param>
        internal static void DeleteTempProgramArchive(string tempProgramArchive)
        {
            // Delete temporary pst
            if (!String.IsNullOrEmpty(tempProgramArchive))
            {
                // A failed delete is only logged; the method never reports it to the caller.
                var result = IOOperation.SaveFileDelete(tempProgramArchive, retries: 3);
                if (!result.IsSuccess)
                {
                    RcLogger.Error(typeof(PaExtractor), "An error occurred while deleting the temporary program archive \"" + tempProgramArchive + "\": " + result.Message);
                }
            }
        }

        /// <summary>
        /// Checks the target first, then extracts and overwrites existing files. It returns the
        /// full path, including any folders still in the entry's name.
        /// </summary>
        private static string ExtractZipEntry(Ionic.Zip.ZipEntry entry, string basePath)
        {
            EnsureEntryInsideFolder(basePath, entry.FileName);
            entry.Extract(basePath, ExtractExistingFileAction.OverwriteSilently);
            return Path.Combine(basePath, entry.FileName);
        }

        /// <summary>
        /// The base path gets one trailing separator so that "C:\out" does not match
        /// "C:\outside\x". Example: base "C:\out" and entry "..\x.dll" resolve to "C:\x.dll", which
        /// fails the prefix test and throws. An empty base means the current directory.
        /// </summary>
        private static void EnsureEntryInsideFolder(string basePath, string entryName)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string entryFull = Path.GetFullPath(Path.Combine(baseFull, entryName ?? string.Empty));
            // Paths are compared without regard to case.
            if (!entryFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Archive entry \"" + entryName + "\" points outside of the extraction folder.");
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// These paths come from the last Extract and are empty when the archive had no such file;
        /// if several entries share an extension, the last one extracted is kept.
        /// </summary>
        public string A2LFile
        {
            get { return a2LFile; }
        }

        public string HexFile
        {
            get { return hexFile; }
        }

        public string SeedFile
        {
            get { return seedFile; }
        }

        public string IniFile
        {
            get { return iniFile; }
        }

        public string ErrorTextFile
        {
            get { return errorTextFile; }
        }

        public string TplFile
        {
            get { return tplFile; }
        }

        public string EccFile
        {
            get { return eccFile; }
        }

        public string ToolboxXml
        {
            get { return toolboxXml; }
        }

        /// <summary>
        /// Set by Extract to the CopyToDevice folder under the data destination.
        /// </summary>
        public string PathToStaticFiles
        {
            get;
            private set;
        }

        #endregion

        #region public methods
        /// <summary>
        /// extract the content
        /// </summary>
        /// <param name="programArchive"></param>
        /// <param name="fileUsage"></param>
        /// <returns></returns>
        internal ValidationResult Extract(string programArchive, FileExtensions fileUsage)
        {
            // With empty target and device paths, Extract unpacks into a fresh temporary
            // directory.
            return Extract(programArchive, string.Empty, string.Empty, string.Empty, fileUsage);
        }

        /// <summary>
        /// extract the content
        /// </summary>
        /// <param name="programArchive"></param>
        /// <param name="dataPath"></param>
        /// <returns></returns>
        internal ValidationResult Extract(string programArchive, string dataPath, FileExtensions fileUsage)
        {
            return Extract(programArchive, dataPath, string.Empty, string.Empty, fileUsage);
        }

        /// <summary>
        /// Extracts a program archive into the given folder.
        /// </summary>
        /// <param name="programArchive">Path to archive</param>
        /// <param name="dataPath">Subpath inside the archive</param>
        /// <param name="targetPath">Base folder to extract to</param>
        /// <param name="devicePath">Sub-Path(from starting backslash) to extract to (\MS6, \MS7, \PPM2)</param>
        /// <param name="category">Validation settings</param>
        /// <returns></returns>
        internal ValidationResult Extract(string programArchive, string dataPath, string targetPath, string devicePath, FileTypeCategory category = FileTypeCategory.ProgramArchive)
        {
            // The licence turns the category into the allowed file extensions, which the
            // validation step then checks.
            return Extract(programArchive, dataPath, targetPath, devicePath, Common.LicenseVerifier.computeAllowedDataFileTypes(category));
        }

        private ValidationResult Extract(string programArchive, string dataPath, string targetPath, string devicePath, FileExtensions fileUsage)
        {
            // Path to temporary copy
            string tempProgramArchive = null;
            try
            {
                // Reset output files
                ResetFiles();

                // extract to temp path if no target was set or the target path if a target was selected
                bool extractToTempPath = string.IsNullOrEmpty(targetPath);

                // Get validation result with possible copied file path (and resulting DevideDescription)
                var valResult = CopyProgramArchiveToTempFolder(programArchive, out tempProgramArchive, fileUsage);
                if (!valResult.IsValid)
                {
                    return valResult;
                }

                using (var zip = new SafeZipFile(tempProgramArchive))
                {
                    //
                    // Extract program related data
                    //

                    // Source path from program archive
                    string sourcePath = Path.Combine("racecon", dataPath);
                    var entries = zip.SelectEntries("*.*", sourcePath);

                    // Target path (extracted folder)
                    string destination = extractToTempPath ? ApplicationPaths.GetTemporaryDirectory() : Path.Combine(targetPath + @"\DeviceDescriptions" + devicePath, dataPath);
                    if (!Directory.Exists(destination))
                    {
                        Directory.CreateDirectory(destination);
                    }

                    // Get the needed files and write output paths
                    foreach (ZipEntry item in entries)
                    {
                        // Remove path if extracted to target path
                        if (!extractToTempPath)
                        {
                            // With a target, folders are stripped before extraction so the files
                            // land flat in destination. In temp mode the archive's folders stay
                            // until after extraction.
                            item.FileName = Path.GetFileName(item.FileName);
                        }

                        // Extension
                        string extension = Path.GetExtension(item.FileName ?? string.Empty).ToLower();
                        switch (extension)
                        {
                            case ".a2l":
                            case ".a2v":
                                a2LFile = ExtractZipEntry(item, destination);
                                break;
                            case ".hex":
                            case ".s19":
                                hexFile = ExtractZipEntry(item, destination);
                                break;
                            case ".dll":
                                seedFile = ExtractZipEntry(item, destination);
                                break;
                            case ".ini":
                                iniFile = ExtractZipEntry(item, destination);
                                break;
                            case ".xml":
                                // Only the XML whose name ends with the fault memory file name is
                                // taken; other XML files wait for the second pass.
                                if ((item.FileName ?? string.Empty).EndsWith(App.Properties.Resources.strFaultMemoryInfoXmlFile, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    errorTextFile = ExtractZipEntry(item, destination);
                                }
                                break;
                            case ".tpl":
                                tplFile = ExtractZipEntry(item, destination);
                                break;
                            case ".ecc":
                                eccFile = ExtractZipEntry(item, destination);
                                break;
                            default:
                                break;
                        }

                        // Extracted to temp path? Remove path afterwards
                        if (extractToTempPath)
                        {
                            // After both renames, every first-pass entry has a bare name, so the
                            // prefix test in the second pass no longer matches it.
                            item.FileName = Path.GetFileName(item.FileName);
                        }
                    }

                    //
                    // Extract other files
                    //
                    destination = extractToTempPath ? Path.Combine(destination + devicePath, dataPath) : Path.Combine(targetPath + devicePath, dataPath);

                    // CopyToDevice dir static files
                    PathToStaticFiles = Path.Combine(destination, StaticFolderName);
                    // Deletes the old static files so that files dropped from a newer archive do
                    // not stay behind.
                    IOOperation.SaveDirectoryDelete(PathToStaticFiles, retries: 3);

                    // Extract all other files regardless of extension
                    var folderToExtract = "racecon/" + dataPath + "/";
                    // This time entries are selected from the whole archive, not one folder, so
                    // toolbox.xml is found wherever it lies.
                    entries = zip.SelectEntries("*.*");
                    foreach (ZipEntry item in entries)
                    {
                        string filename = Path.GetFileName(item.FileName);
                        // Toolbox.xml is always located in root
                        // Since RaceCon (V5) expects it in the dataset folder, it has to be moved there.
                        if (filename == "toolbox.xml")
                        {
                            item.FileName = filename;
                            toolboxXml = Path.Combine(destination, filename);
                            item.Extract(destination, ExtractExistingFileAction.OverwriteSilently);
                            continue;
                        }
                        // For other items, root is now RaceCon instead of DataPath
                        if (item.FileName.StartsWith(folderToExtract) && !item.IsDirectory)
                        {
                            // Change file paths (or exception -> file was already extracted)
                            item.FileName = item.FileName.Replace(folderToExtract, string.Empty);
                            EnsureEntryInsideFolder(destination, item.FileName);
                            item.Extract(destination, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }

                    // Remove read-only attributes
                    var files = System.IO.Directory.GetFiles(IOOperation.GetDirectoryName(a2LFile), "*.*", SearchOption.TopDirectoryOnly);
                    foreach (var file in files)
                    {
                        System.IO.File.SetAttributes(file, FileAttributes.Normal);
                    }

                    return ValidationResult.Valid(valResult.DeviceDescription);
                }
            }
            catch (Exception ex)
            {
                string errmsg = string.Format(App.Properties.Resources.strErrorExtractArchive, ex.Message);
                MessageModel.AddLogMessage(LogLevel.Error, errmsg);
                return ValidationResult.Error(errmsg);
            }
            finally
            {
                // Runs on every path, including the early validation return, so the temporary copy
                // never stays.
                DeleteTempProgramArchive(tempProgramArchive);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Clears every output path and the static folder path.
        /// </summary>
        private void ResetFiles()
        {
            a2LFile = string.Empty;
            hexFile = string.Empty;
            seedFile = string.Empty;
            iniFile = string.Empty;
            errorTextFile = string.Empty;
            tplFile = string.Empty;
            eccFile = string.Empty;
            toolboxXml = string.Empty;
            PathToStaticFiles = string.Empty;
        }

        #endregion

        #region private fields

        private string a2LFile = string.Empty;
        private string hexFile = string.Empty;
        private string seedFile = string.Empty;
        private string iniFile = string.Empty;
        private string errorTextFile = string.Empty;
        private string tplFile = string.Empty;
        private string eccFile = string.Empty;
        private string toolboxXml = string.Empty;

        #endregion
    }
}

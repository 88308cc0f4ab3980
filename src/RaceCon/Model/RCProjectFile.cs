/*
 * Keeps a project on disk as an archive, encrypted when written, that is unpacked into a hidden
 * temporary directory named by this instance's Guid. open copies the project file to original.rlp,
 * decrypts or copies it into project.zip, extracts the entries, deserializes projectfile.xml into
 * a Box and checks version, license, math constants and A2L references. Store stamps version data,
 * writes the A2L notice file and the XML into that directory, then zipAndEncrypt rebuilds the
 * archive and encrypts it to the project or export path. zipAndEncrypt uses mOriginalProject set
 * by open and resolves relative names against the current directory that Store points at the
 * unpacked directory. Dispose deletes that directory unless the instance was built from an
 * existing Guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using App.Properties;
using Ionic.Zip;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Core.LicenseRoles;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    public sealed class RCProjectFile : IDisposable
    {
        // The element types of ChildElements, also those whose parameterless constructor is kept for serialization only
        // (non-public); a name that two types share stays out (the one in use comes by its container's XmlInclude).
        internal static readonly System.Xml.Serialization.XmlSerializer Serializer = SafeXmlSerializerFactory.create(typeof(Box),
            typeof(Box).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BoxElement)) && !t.IsAbstract && !t.ContainsGenericParameters &&
                                                      t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                .GroupBy(t => t.Name).Where(g => g.Count() == 1).Select(g => g.Single()).ToArray());
        public const string ImportDir = "import";
        public const string ImageDir = "Images";
        internal const string DLPDir = "DLP";
        internal const string StylePath = "style";
        internal const string PPPluginsDir = "PostProcessingPlugins";
        /// <summary>
        /// Begins with a backslash because it is compared against entry names that zipAndEncrypt
        /// rewrites into "\"-prefixed form.
        /// </summary>
        internal const string DevDescDir = "\\DeviceDescriptions";
        internal const string SystemOverviewImagesDir = "SystemOverviewImages";
        public const string strDefDTMBitmap = @"\SystemOverviewImages\scheme_dtm.png";
        public const string strDefF1Bitmap = @"\SystemOverviewImages\scheme_formula1.png";
        public const string strDefLMPBitmap = @"\SystemOverviewImages\scheme_lmp.png";
        /// <summary>
        /// Relative name: it is read from and written to the unpacked directory, or the current
        /// directory that Store sets to it.
        /// </summary>
        public const string XMLFileName = "projectfile.xml";
        internal const string DataManagerXMLFileName = "dataversions.xml";
        public const string MathConstantsXmlFileName = "MathConstants.xml";
        /// <summary>
        /// Unencrypted temporary archive; open deletes it after extraction and zipAndEncrypt
        /// deletes it after encrypting.
        /// </summary>
        internal const string DecryptedFileName = "project.zip";
        /// <summary>
        /// Copy of the project file taken by open; an in-place save decrypts it again and uses it
        /// as the base archive.
        /// </summary>
        internal const string OriginalFileName = "original.rlp";
        /// <summary>
        /// Holds one A2L file name without extension per line; it decides which A2LPool entries
        /// open extracts.
        /// </summary>
        private const string A2LNoticeFile = "NoticeActiveA2LPoolFiles.txt";
        public const string A2LPoolDir = "A2LPool";
        /// <summary>
        /// Entries under this folder are not extracted on open; in-place saves keep them because
        /// they start from the original archive.
        /// </summary>
        internal const string DataVersionsDir = "DataVersions";
        
        /// <summary>
        /// Set only in open; when it is null or the file is missing, zipAndEncrypt builds a new
        /// archive instead of updating the original.
        /// </summary>
        private string mOriginalProject;
        
        /// <summary>
        /// Returns null when the archive has no notice entry, which the caller reads as "extract
        /// every A2LPool file"; otherwise a set of every line, compared case-sensitively, e.g.
        /// lines "engine" and "gearbox" give {engine, gearbox}.
        /// </summary>
        internal static HashSet<string> getNoticedA2LPoolFilesToExtract(SafeZipFile projectZip)
        {
            var noticeZipEntry = projectZip.Entries.FirstOrDefault(x =>
                x.FileName.Equals(A2LNoticeFile, StringComparison.OrdinalIgnoreCase));
                
            // null and an empty set differ: an empty set makes open skip every A2LPool entry, null
            // skips none.
            if (noticeZipEntry == null)
                return null;
            
            var result = new HashSet<string>();
            
            using (StreamReader reader = new StreamReader(noticeZipEntry.OpenReader()))
            {
                string line = null;
                
                while ((line = reader.ReadLine()) != null)
                {
                    result.Add(line);
                }
                
                return result;
            }
        }

        /// <summary>
        /// Appends exactly one separator to the base so a sibling such as C:\T\ab\x is not taken as
        /// inside C:\T\a. Example: base C:\T\g and entry "../x.txt" resolve to C:\T\x.txt, which
        /// lacks the C:\T\g\ prefix, so the result is false; a rooted entry name replaces the base
        /// in Path.Combine and fails the same way.
        /// </summary>
        private static bool isEntryInsideDirectory(string baseDir, string entryName)
        {
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                              + Path.DirectorySeparatorChar;
            string fullTarget = Path.GetFullPath(Path.Combine(fullBase, entryName));
            return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Removes every archive entry whose name contains a deleted dataset key anywhere in it, so
        /// the match is by substring, not by folder.
        /// </summary>
        private static void RemoveDeletedDatasetsFromArchive(DatasetManager dataManager, ZipFile zipFile)
        {
            var items = new List<ZipEntry>();

            foreach (var datasetKey in dataManager.DeletedDataSetsKeys)
            {
                var strKey = datasetKey.ToString();
                
                // AddRange runs the lazy query now, so all matches are collected before any entry
                // is removed.
                items.AddRange(zipFile.Where(x => x.FileName.Contains(strKey)));
            }

            zipFile.RemoveEntries(items);
        }

        /// <summary>
        /// Cleared only by the Guid constructor, which attaches to a directory this instance
        /// neither creates nor deletes.
        /// </summary>
        private readonly bool mDeleteDirOnDispose = true;
        
        /// <summary>
        /// The setter makes the path absolute so that comparisons with the emergency project path
        /// and writes do not depend on the current directory, which Store changes.
        /// </summary>
        internal string ProjectFilename
        {
            get { return this.mProjectFileName; }
            set { this.mProjectFileName = Path.GetFullPath(value); }
        }
        
        internal readonly Guid Guid;    // expanded files path = staticpath + guid
        private string mProjectFileName;

        /// <summary>
        /// Recomputed on each read from the temporary directory and the Guid, so instances sharing
        /// a Guid share one directory.
        /// </summary>
        internal string ExpandedFilesPath
        {
            get { return Path.Combine(ApplicationPaths.GetTemporaryDirectory(), this.Guid.ToString()); }
        }

        /// <summary>
        /// Creates the unpacked directory and its subfolders as soon as the instance exists.
        /// </summary>
        internal RCProjectFile()
        {
            this.Guid = Guid.NewGuid();
            this.createDirectory(this.ExpandedFilesPath);
        }

        internal RCProjectFile(string filename) : this()
        {
            mProjectFileName = Path.GetFullPath(filename);
        }

        /// <summary>
        /// Neither creates a directory nor sets a file name; open on such an instance returns false
        /// because File.Exists(null) is false.
        /// </summary>
        internal RCProjectFile(Guid guid)
        {
            this.Guid = guid;
            this.mDeleteDirOnDispose = false;
        }

        public void Dispose()
        {
            // Instances attached to an existing Guid leave the directory in place.
            if (!this.mDeleteDirOnDispose) return;
            IOOperation.SaveDirectoryDelete(this.ExpandedFilesPath, 3);
        }

        /// <summary>
        /// Directory.CreateDirectory also succeeds when the folder already exists; only the root
        /// gets the Hidden and System attributes, not the subfolders.
        /// </summary>
        private void createDirectory(string path)
        {
            DirectoryInfo dInfo = Directory.CreateDirectory(path);
            dInfo.CreateSubdirectory(A2LPoolDir);
            dInfo.CreateSubdirectory(DataVersionsDir);
            dInfo.CreateSubdirectory(SystemOverviewImagesDir);
            dInfo.CreateSubdirectory(ImageDir);
            dInfo.Attributes = FileAttributes.Hidden | FileAttributes.System;
        }

        /// <summary>
        /// Reads a project XML into a Box with the shared Serializer. An old attribute name is
        /// mapped onto LapTrigger.UseGpsLaptrigger when its text parses as a bool; other unknown
        /// attributes and unparseable values are ignored.
        /// </summary>
        public static Box DeserializeProjectXml(string fileName)
        {
            Serializer.UnknownAttribute += (_, e) =>
            {
                if (e.Attr.Name != "UseGspLaptrigger") return;
                if (e.ObjectBeingDeserialized is LapTrigger lapTrigger
                    && bool.TryParse(e.Attr.InnerText, out bool useGspLaptrigger))
                {
                    lapTrigger.UseGpsLaptrigger = useGspLaptrigger;
                }
            };

            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // CheckCharacters = false lets the reader accept characters outside the XML
                // character ranges instead of failing.
                var readerSettings = new XmlReaderSettings { CheckCharacters = false };
                using (XmlReader reader = XmlReader.Create(file, readerSettings))
                {
                    RcLogger.Debug(typeof(RCProjectFile), "> Deserializing project");
                    // ReSharper disable once PossibleNullReferenceException
                    Box box = (Box)Serializer.Deserialize(reader);
                    RcLogger.Debug(typeof(RCProjectFile), "< deserializing project");
                    return box;
                }
            }
        }

        /// <summary>
        /// Returns false only when the project file doesn't exist; every other failure deletes the
        /// unpacked directory, restores the previous box Id and rethrows. On success the ref
        /// parameter holds the newly deserialized Box bound to model; the finally block clears the
        /// deserializing state and makes sure whichever box ref holds has a DeserializerPreventer
        /// child.
        /// </summary>
        internal bool open (BoxModel model, object wnd, ref Box box)
        {
            if (!File.Exists(this.mProjectFileName))
                return false;

            // The main form is found by name; when it is not open or doesn't implement IMainView,
            // every progress update is skipped.
            IMainView mainView = Application.OpenForms["MainView"] as IMainView;
            if (mainView != null)
                mainView.UpdateProgramStatusText(string.Format(Resources.strOpeningProject, this.mProjectFileName), LogLevel.Message);

            string expandedPath = this.ExpandedFilesPath;
            // The directory can be missing, for example after a failed open deleted it in the
            // catch block, so it is recreated here.
            if (!Directory.Exists(expandedPath))
            {
                this.createDirectory(expandedPath);
            }

            // The copy outlives open: Store's in-place save reads it back as the base archive.
            this.mOriginalProject = Path.Combine(expandedPath, OriginalFileName);
            IOOperation.SaveFileCopy(this.mProjectFileName, this.mOriginalProject, false, 3);

            sId namedElementPreviousId = box.Id;

            try
            {
                RcLogger.Info(this, "Opening project " + mProjectFileName);
                
                // check if the current file is the emergency file. In that case it is locked
                string emergencyProject = ApplicationPaths.GetEmergencyProjectPath();
                // Opening the emergency project marks that file read-only; zipAndEncrypt clears
                // the flag before overwriting it.
                if (mProjectFileName.Equals(emergencyProject, StringComparison.InvariantCultureIgnoreCase))
                {
                    File.SetAttributes(emergencyProject, FileAttributes.ReadOnly);
                }

                RcLogger.Debug(this, "Decrypt project");
                string decryptedFilePath = Path.Combine(expandedPath, DecryptedFileName);
                
                if (!EncryptDecryptFile.DecryptFile(this.mOriginalProject, decryptedFilePath)) //decrypt file; in case it isn't an encrypted file simply copy it
                    IOOperation.SaveFileCopy(this.mOriginalProject, decryptedFilePath, false, 3);

                RcLogger.Debug(this, "Decrypt project");
                RcLogger.Debug(this, "Extracting project file");
                
                using (SafeZipFile file = new SafeZipFile(decryptedFilePath))
                {
                    var noticedA2LPoolFiles = getNoticedA2LPoolFilesToExtract(file);
                    
                    // The filter is ordinal-insensitive to culture only in the sense of
                    // string.StartsWith defaults, so it is case-sensitive; "DataVersions/…"
                    // entries stay packed and are never written to disk here.
                    var zipItemsToExtract = file.Where(x => !x.FileName.StartsWith(DataVersionsDir));
                    
                    foreach (ZipEntry entry in zipItemsToExtract)
                    {
                        var zipFilename = entry.FileName;
                        
                        // An A2LPool entry is skipped only when a notice set exists and lacks its
                        // base name. Example: notice {engine} extracts "A2LPool/engine.a2l" and
                        // skips "A2LPool/old.a2l"; with no notice entry both are extracted.
                        if (zipFilename.StartsWith(A2LPoolDir) &&
                            noticedA2LPoolFiles?.Contains(Path.GetFileNameWithoutExtension(zipFilename)) == false)
                        {
                            continue;
                        }
                        
                        // Entries whose names resolve outside the unpacked directory, such as
                        // "../x", are logged and left in the archive.
                        if (!isEntryInsideDirectory(expandedPath, zipFilename))
                        {
                            RcLogger.Warn(this, $"Skipping archive entry {zipFilename} outside of the project directory.");
                            continue;
                        }
                        
                        // Overwrites files left by an earlier open of the same directory.
                        entry.Extract(expandedPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }                               

                // clear file locks in extracted project!
                string[] files = Directory.GetFiles(expandedPath, "*.*", SearchOption.AllDirectories);
                // Resets every extracted file, including original.rlp, to Normal so later
                // overwrites and deletes are not blocked by read-only or hidden flags.
                for (int i = files.Length - 1; i >= 0; i--)
                {
                    File.SetAttributes(files[i], FileAttributes.Normal);
                }

                // The unencrypted archive is no longer needed once its entries are on disk.
                IOOperation.SaveFileDelete(decryptedFilePath, 3);
                RcLogger.Debug(this, "Extracting project file");
                // The old box is detached from the model and its Id cleared before the replacement
                // is read; setDeserializingState is switched back off in the finally block.
                box.Model = null;
                box.Id = sId.Empty;
                BoxElement.setDeserializingState(true);
                box = DeserializeProjectXml(Path.Combine(expandedPath, RCProjectFile.XMLFileName));
                // Repairs parent links on the freshly deserialized tree before anything walks it.
                BoxElement.MakeSureParentPointersAreCorrect(box);

                // Store always writes 19, so files it produced pass; a value such as 20 throws and
                // lands in the catch block.
                if (box.DatabaseVersion > 19)
                    throw new Exception ("Database version is not supported");
                model.CheckAndSetProjectFileLicense(wnd);
                                    
                string mathConstantsXml = Path.Combine(expandedPath, MathConstantsXmlFileName);

                // When the project carries no math constants, the application-wide file is read
                // instead; if neither exists, box.MathConstants is left as deserialized.
                if (!File.Exists(mathConstantsXml))
                {
                    RcLogger.Warn(this, "No math constants defined within the project file. Using the file wihtin the application data directory instead.");

                    MessageModel.AddLogMessage(LogLevel.Warning, "Migrating the local math constants into the RaceCon project...");

                    mathConstantsXml = Path.Combine(ApplicationPaths.UnversionedAppDataPath, "RCMathConstants.xml");
                }

                if (File.Exists(mathConstantsXml))
                {
                    RcLogger.Info(this, $"Loading math constants from file {mathConstantsXml}...");

                    Stream stream = null;

                    // A failure here is logged and open carries on without the constants instead
                    // of aborting.
                    try
                    {
                        stream = new FileStream(mathConstantsXml, FileMode.Open, FileAccess.Read);
                        box.MathConstants = ConstantItemCollection.LoadFromStream(stream);
                    }
                    catch (Exception exception)
                    {
                        RcLogger.Error(this, "An error occurred while loading the math constants.", exception);
                    }
                    finally
                    {
                        stream?.Dispose();
                    }
                }
                
                ApplicationVersion projectVersion = new ApplicationVersion(box.VersionLastWritten);
                // Holding exactly Ctrl+Shift+Alt while opening skips the version compatibility
                // check and sets the debug flag; a partial combination such as Ctrl+Shift still
                // runs the check.
                var kmd = Control.ModifierKeys;
                if (kmd != (Keys.Control | Keys.Shift | Keys.Alt))
                {
                    if (!projectVersion.IsCompatible(ApplicationVersion.CurrentApplicationVersion))
                    {
                        throw new ApplicationException(string.Format(Resources.strLoadProjectIncompatibleByVersion, Environment.NewLine, box.VersionLastWritten));
                    }
                    DebugFeatures.ProjectOpenedWithCtrlShiftAlt = false;
                }
                else
                {
                    DebugFeatures.ProjectOpenedWithCtrlShiftAlt = true;
                }

                // cleanup the files that shouldn't be referenced anyway
                IOOperation.SaveFileDelete(Path.Combine(expandedPath, XMLFileName), 3);

                // The model and the static box reference are set before the A2L check and
                // checkProjectLoadState, which both work on this box.
                box.Model = model;
                BoxElement.mBox = box;
                
                // Start checking for A2L file reference consistency.
                RcLogger.Debug(this, "Start checking A2L reference consistency...");
                // Uses the box's own unpacked path, not this instance's.
                string a2LPoolPath = Path.Combine(box.ExpandedFilesPath, A2LPoolDir);
                
                if (Directory.Exists(a2LPoolPath))
                {
                    var devices = box.getBoxElementList<Device>();
                    
                    foreach (var localDevice in devices)
                    {
                        // Devices with no A2L file, or whose file exists in the pool, pass. A
                        // missing file aborts the open for non-master licenses and is only logged
                        // for a master license.
                        if (string.IsNullOrEmpty(localDevice.A2LFile) || 
                            File.Exists(Path.Combine(a2LPoolPath, localDevice.A2LFile))) continue;
                        
                        if (!LicenseVerifier.LicenseProperties.IsMasterLicense)
                        {
                            throw new ApplicationException(
                                string.Format(Resources.strA2LFileForDeviceMissing, localDevice.Name));
                        }
                        
                        MessageModel.AddLogMessage(LogLevel.Error,
                            $"The refenced A2L file {localDevice.A2LFile} for the device {localDevice.Name} could not be found.");
                    }
                }
                RcLogger.Debug(this, "Fisnihed checking A2L reference consistency...");

                RcLogger.Debug(this, "> integrating referenced files");
                // The result of checkProjectLoadState(false) becomes the model's converted flag.
                model.IsConverted = box.checkProjectLoadState(false);
                RcLogger.Debug(this, "< integrating referenced files");

                box.Model = model;

                return true;
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "caught exception", ex);
                IOOperation.SaveDirectoryDelete(expandedPath, 3);

                box.Id = namedElementPreviousId;

                throw;
            }
            finally
            {
                BoxElement.setDeserializingState(false);
                // Adds the preventer once, whether the box is the new one or the old one after a
                // failure.
                if (box.getDirectBoxElement<Box.DeserializerPreventer>() == null)
                {
                    box.ChildElements.Add(new Box.DeserializerPreventer());
                }

                mainView?.SetupProgramStatusBar(0, 0);
                mainView?.ResetProgramStatusText(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With an empty exportFilename the project is saved in place: notice file, dataset
        /// folders, original archive as base, and emergency file cleanup. Otherwise an encrypted
        /// export is built from a new archive at exportFilename. Failures are returned as SaveState
        /// instead of thrown, and the current directory is restored on every path.
        /// </summary>
        internal SaveState Store(IMainView mainView, Box box, string exportFilename, string zipFileComment)
        {
            bool mustEncrypt = !String.IsNullOrEmpty(exportFilename);
            // Saved because the save switches the process's current directory to the unpacked
            // folder.
            string currentDir = Environment.CurrentDirectory;

            try
            {
                string expandedPath = this.ExpandedFilesPath;
                if (!Directory.Exists(expandedPath))
                {
                    return SaveState.Failed(Resources.strSaveProjectErrNecessaryDirectoryMissing);
                }

                // Matches the highest version open accepts; VersionCreated is only filled when it
                // is still empty.
                box.DatabaseVersion = 19;
                box.VersionLastWritten = Application.ProductVersion;
                if (string.IsNullOrEmpty(box.VersionCreated))
                {
                    box.VersionCreated = Application.ProductVersion;
                }
         
                // Roles are persisted and migrated first so the serialized XML carries them.
                BoxElement.LicenseRolesController.PersistUsedRoles();
                LicenseRolesMigration.MigrateProject(box);

                //weird enough but dependent on the following line we store the current visibility roles of the A2L tree to the project

                if (LicenseVerifier.LicenseProperties.ShouldStoreInitialA2LVisibilityInProject)
                {
                    box.LicenseVisibilityRolesA2L = LicenseVerifier.LicenseProperties.LicenseVisibilityRolesA2L;
                    box.LicenseDataVisibilityRolesA2L = LicenseVerifier.LicenseProperties.LicenseDataVisibilityRolesA2L;
                }

                mainView?.SetupProgramStatusBar(100, 0);

                RcLogger.Debug(this, "> Saving project to " + mProjectFileName);
                // The values are file paths relative to the unpacked folder with a leading
                // backslash; zipAndEncrypt prefixes them with "." and compares them against
                // rewritten entry names.
                Dictionary<string, string> referencedFiles = box.saveAndGetReferencedFiles(expandedPath);
                Vehicle theVehicle = box.getDirectBoxElement<Vehicle>();
                IOOperationResult status;

                // Only in-place saves write the notice file; export archives lack it, so opening
                // them extracts every A2LPool entry present.
                if (!mustEncrypt)
                {
                    HashSet<string> noticedFilesAdded = new HashSet<string>();
                    string noticeFilePath = Path.Combine(expandedPath, A2LNoticeFile);

                    using (StreamWriter writer = new StreamWriter(noticeFilePath))
                    {
                        var devices = theVehicle.getBoxElementList<Device>();
                    
                        foreach (var d in devices)
                        {
                            var a2lWithoutExtension = Path.GetFileNameWithoutExtension(d.A2LFile);
                            
                            // Names are deduplicated by base name: devices using "engine.a2l" and
                            // "engine.a2v" produce the single line "engine", and devices without
                            // an A2L file add nothing.
                            if(string.IsNullOrEmpty(a2lWithoutExtension) || noticedFilesAdded.Contains(a2lWithoutExtension))
                                continue;
                            
                            noticedFilesAdded.Add(a2lWithoutExtension);
                            writer.WriteLine(a2lWithoutExtension);
                            
                            RcLogger.Debug(this, $"Added key {a2lWithoutExtension} to A2LPool notice file.");
                        }                        
                    }
                }

                try
                {
                    if (mustEncrypt)
                    {
                        IOOperation.SaveFileMove(XMLFileName, "ProjectFilenameOrg.xml", 3);
                    }
                
                    // From here the relative names used in the rest of the save (XMLFileName, the
                    // notice file, MathConstants.xml, DataVersions and the "."-prefixed referenced
                    // paths) resolve inside the unpacked folder.
                    Environment.CurrentDirectory = expandedPath;

                    // FileMode.Create truncates any XML left from the previous save.
                    using (FileStream writer = new FileStream(XMLFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        mainView?.SetupProgramStatusBar(100, 10);
                        mainView?.SetupProgramStatusBar(100, 50);
                        
                        Serializer.Serialize(writer, box);
                    }

                    mainView?.SetupProgramStatusBar(100, 60);

                    // The dataset manager is passed only for in-place saves, so exports never
                    // include DataVersions.
                    status = this.zipAndEncrypt(
                            expandedPath,
                            referencedFiles,
                            mustEncrypt ? null : theVehicle.getDirectBoxElement<DatasetManager>(),
                            exportFilename, zipFileComment);
                }
                catch (Exception ex)
                {
                    RcLogger.Fatal(this, "Failed to store project.", ex);
                    // Errors while writing or packing are turned into a failed state here rather
                    // than reaching the outer handler.
                    return SaveState.Failed(ex.Message);
                }
                finally
                {
                    if (mustEncrypt)
                    {
                        IOOperation.SaveFileMove("ProjectFilenameOrg.xml", XMLFileName, 3);
                    }
                }                
                
                mainView?.SetupProgramStatusBar(100, 99);

                // After a successful in-place save the emergency project is deleted, unless the
                // file just saved is the emergency project itself.
                if (status.IsSuccess && !mustEncrypt)
                {
                    // delete emergency project file
                    string emergencyPath = ApplicationPaths.GetEmergencyProjectPath();

                    if (!mProjectFileName.Equals(emergencyPath, StringComparison.OrdinalIgnoreCase) &&
                        File.Exists(emergencyPath))
                    {
                        IOOperation.SaveFileDelete(emergencyPath, 3);
                    }
                }
                return status.IsSuccess ? SaveState.Success() : SaveState.Failed(status.Message);
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(this, "Failed to store project.", ex);
                return SaveState.Failed(ex.Message);
            }
            finally
            {
                mainView?.SetupProgramStatusBar(0, 0);

                mainView?.ResetProgramStatusText(box, EventArgs.Empty);

                // The old directory is restored only if it still exists, otherwise the unpacked
                // folder stays current.
                if (Directory.Exists(currentDir))
                    Environment.CurrentDirectory = currentDir;

                RcLogger.Debug(this, "< Saving project.");
            }
        }

        /// <summary>
        /// Builds project.zip from the unpacked folder, saves and encrypts it to the project or
        /// export path, and deletes the temporary archive in every case. An in-place save with an
        /// original copy updates that archive and prunes unreferenced entries; otherwise a new
        /// archive is filled. Relies on the current directory being the unpacked folder and throws
        /// on failure, leaving the handling to Store.
        /// </summary>
        private IOOperationResult zipAndEncrypt(string expandedPath, Dictionary<string, string> referencedFiles, DatasetManager dataManager, string exportFilename, string zipFileComment)
        {
            bool mustEncrypt = !String.IsNullOrEmpty(exportFilename);
            string emergencyPath = ApplicationPaths.GetEmergencyProjectPath();
            
            // unlock the zip archive if emergency project file
            if (!mustEncrypt && 
                emergencyPath.Equals(this.mProjectFileName, StringComparison.OrdinalIgnoreCase) && 
                File.Exists(emergencyPath))
            {
                File.SetAttributes(emergencyPath, FileAttributes.Normal);
            }

            string orgZipIn = Path.Combine(expandedPath, DecryptedFileName);
            SafeZipFile zipFile = null;
            
            try
            {
                // True only for in-place saves when the copy made by open exists; it selects
                // between updating and building from scratch throughout the method.
                bool haveOriginalZip = false;

                if (!mustEncrypt && 
                    File.Exists(this.mOriginalProject))
                {
                    if (!EncryptDecryptFile.DecryptFile(this.mOriginalProject, orgZipIn)) //decrypt file; in case that it isn't encrypted simply copy it
                        IOOperation.SaveFileCopy(this.mOriginalProject, orgZipIn, false, 3);
                    
                    haveOriginalZip = true;                    
                    zipFile = new SafeZipFile(orgZipIn);
                }
                else
                {
                    /* delete file if it is already existing. Otherwise the DLL may crash */
                    IOOperation.SaveFileDelete(orgZipIn, 3);
                    zipFile = new SafeZipFile();
                }

                if (!string.IsNullOrEmpty(zipFileComment))
                {
                    // project comment
                    zipFile.Comment = zipFileComment;
                }

                // find all referenced zipFile and add to archive

                foreach (string file in referencedFiles.Values)
                {
                    // Makes the stored path relative to the current directory, e.g.
                    // "\Images\a.png" becomes ".\Images\a.png"; referenced files that don't exist
                    // on disk are skipped without notice.
                    string path = "." + file;
                    if (File.Exists(path))
                    {
                        // A new archive adds each file once. With the original archive, .bin, .ecc
                        // and .dll entries are always replaced, other types are added only when
                        // absent, so an existing entry of another type keeps its old content.
                        if (!haveOriginalZip && !zipFile.ContainsEntry(path))
                            zipFile.AddFile(path);
                        else
                        {
                            switch (Path.GetExtension(path).ToLower())
                            {
                                case ".bin":
                                case ".ecc":
                                case ".dll":
                                    // rebuild required dll
                                    if (zipFile.ContainsEntry(path))
                                        zipFile.RemoveEntry(path);
                                    zipFile.AddFile(path);
                                    break;
                                default:
                                    if (!zipFile.ContainsEntry(path))
                                    {
                                        zipFile.AddFile(path);
                                    }
                                    break;
                            }
                            // Files under the DLP folder are replaced regardless of extension,
                            // even after the switch already handled them.
                            if (path.Contains(DLPDir))
                            {
                                if (zipFile.ContainsEntry(path))
                                    zipFile.RemoveEntry(path);
                                zipFile.AddFile(path);
                            }
                        }
                    }
                }

                // Pruning only applies to the updated original archive, since a new archive holds
                // nothing unreferenced.
                if (haveOriginalZip)
                {
                    // cleanup zip archive all files that are possibly unused
                    List<ZipEntry> lstRemoveableEZip = new List<ZipEntry>();
                    List<string> lstRemoveableA2LEZip = new List<string>();
                    foreach (var ezip in zipFile.Entries)
                    {
                        // Rewrites the entry name into the referenced-file form, e.g.
                        // "Images/logo.png" becomes "\Images\logo.png", so ContainsValue can match
                        // it.
                        string fileName = $@"\{ezip.FileName.Replace('/', '\\')}";
                        if (!referencedFiles.ContainsValue(fileName))
                        {
                            string extension = Path.GetExtension(fileName);

                            // Unreferenced entries under these four folders are removed;
                            // unreferenced entries elsewhere, such as DataVersions or the notice
                            // file, stay.
                            if (fileName.StartsWith(DevDescDir, StringComparison.OrdinalIgnoreCase) ||
                                fileName.StartsWith(@"\SystemOverviewImages", StringComparison.OrdinalIgnoreCase) ||
                                fileName.StartsWith(@"\DLP", StringComparison.OrdinalIgnoreCase) ||
                                fileName.StartsWith(@"\Images", StringComparison.OrdinalIgnoreCase))
                            {
                                if (!referencedFiles.ContainsValue(fileName))
                                {
                                    lstRemoveableEZip.Add(ezip);
                                    continue;
                                }
                            }
                            
                            // In the A2L pool only the five listed extensions are removed when
                            // unreferenced; files with other extensions are kept.
                            if (fileName.StartsWith(@"\A2LPool", StringComparison.OrdinalIgnoreCase))
                            {
                                if (extension.Equals(".a2l", StringComparison.OrdinalIgnoreCase) ||
                                    extension.Equals(".a2v", StringComparison.OrdinalIgnoreCase) ||
                                    extension.Equals(".ecc", StringComparison.OrdinalIgnoreCase) ||
                                    extension.Equals(".ERRORTEXT", StringComparison.OrdinalIgnoreCase) ||
                                    extension.Equals(".tpl", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!referencedFiles.ContainsValue(fileName))
                                    {
                                        // don't iterrate over collection ezip while removing
                                        lstRemoveableA2LEZip.Add(ezip.FileName);
                                    }
                                }                                
                            }                           
                        }
                    }

                    // Removes the first batch before the A2L names are resolved to entries in a
                    // second pass.
                    zipFile.RemoveEntries(lstRemoveableEZip);

                    // remove a2l files
                    if (lstRemoveableA2LEZip.Count > 0)
                    {
                        lstRemoveableEZip.Clear();
                        
                        // Looks the collected A2L names up again in the archive as it stands after
                        // the first removal.
                        foreach (var ezip in zipFile.Entries)
                        {
                            if (lstRemoveableA2LEZip.Contains(ezip.FileName))
                            {
                                lstRemoveableEZip.Add(ezip);
                            }
                        }

                        zipFile.RemoveEntries(lstRemoveableEZip);
                    }
                }

                // refresh project-file-content
                if (haveOriginalZip)
                {
                    // The stale project XML entry is replaced by the one just serialized into the
                    // current directory.
                    if (File.Exists(XMLFileName))
                    {
                        zipFile.RemoveEntry(XMLFileName);
                        zipFile.AddFile(XMLFileName);
                    }
                }
                else
                {
                    // no original zip archive was available. Create a new one...
                    zipFile.AddFile(XMLFileName);
                }
                
                // Add custom math constants
                if (File.Exists(MathConstantsXmlFileName))
                {
                    // Replaces any stored constants with the current file when one exists locally.
                    if (zipFile.ContainsEntry(MathConstantsXmlFileName))
                    {
                        zipFile.RemoveEntry(MathConstantsXmlFileName);
                    }

                    zipFile.AddFile(MathConstantsXmlFileName);
                }

                // Add A2LPool notice file
                if (!mustEncrypt)
                {
                    // In-place saves always carry a fresh notice file, whether the archive is
                    // updated or new.
                    if (haveOriginalZip)
                    {
                        if (zipFile.ContainsEntry(A2LNoticeFile))
                        {
                            zipFile.RemoveEntry(A2LNoticeFile);
                        }
                    }
                    
                    zipFile.AddFile(A2LNoticeFile);
                }

                // dataset manager
                if (zipFile.ContainsEntry(DataManagerXMLFileName))
                    zipFile.RemoveEntry(DataManagerXMLFileName);

                // Datasets are packed only for in-place saves, and only when the folder exists
                // under the current directory.
                if (dataManager != null
                    && Directory.Exists(DataVersionsDir))
                {
                    if (haveOriginalZip)
                    {
                        // Each local dataset folder is added only when the archive lacks its
                        // directory entry. Example: local DataVersions\42 with no
                        // "DataVersions/42/" entry gets added, while a folder already packed is
                        // not refreshed; deleted datasets are then stripped by key.
                        string[] localDataDirectories = Directory.GetDirectories(Path.Combine(expandedPath, DataVersionsDir));
                    
                        foreach (string tmpDataVersionPath in localDataDirectories)
                        {
                            string setId = Path.GetFileName(tmpDataVersionPath);
                            string pathInEzip = $"{DataVersionsDir}/{setId}/";

                            if (!zipFile.EntryFileNames.Contains(pathInEzip))
                            {
                                zipFile.AddDirectory(pathInEzip, $"\\{DataVersionsDir}/{setId}");
                            }
                        }

                        RemoveDeletedDatasetsFromArchive(dataManager, zipFile);                       
                    }
                    else
                    {
                        // A new archive takes the whole dataset folder at once.
                        zipFile.AddDirectory(DataVersionsDir, $"\\{DataVersionsDir}");
                    }
                }

                // The archive is saved and released before the encryption step reads the temporary
                // file.
                zipFile.Save(orgZipIn);
                zipFile.Dispose();

                //encrypt
                string targetFileName = String.IsNullOrEmpty(exportFilename) ? this.mProjectFileName : exportFilename;
                EncryptDecryptFile.EncryptFile(orgZipIn, targetFileName);

                return IOOperationResult.Success;
            }
            catch
            {
                // Releases the archive on failure before the exception goes back to Store.
                zipFile?.Dispose();
                throw;
            }
            finally
            {
                // On export the project XML written for this save is deleted from the current
                // directory.
                if (mustEncrypt)
                {
                    IOOperation.SaveFileDelete(RCProjectFile.XMLFileName, 3);
                }

                // delete temp zip file (which is not encrypted)
                IOOperation.SaveFileDelete(orgZipIn, 3);
            }
        }
    }
}

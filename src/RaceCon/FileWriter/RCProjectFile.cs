/*
 * Packs a project into an encrypted zip archive and unpacks it again through a hidden working
 * directory under the temporary path, named after a GUID. open copies the project file there as
 * original.rlp, decrypts it or uses it as a plain zip, extracts most entries, deserializes the
 * project XML into a Box and then deletes that XML. Store serializes the Box back into the working
 * directory, writes the A2L notice file and calls zipAndEncrypt. zipAndEncrypt rebuilds the
 * archive from original.rlp on a normal save, or from an empty container otherwise, and encrypts
 * it to the project or export file. Dispose deletes the working directory unless the instance was
 * built from an existing GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Ionic.Zip;

using Common.Logging;

using RaceCon.Common;
using RaceCon.Common.GuiLayer;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.ConstantsManagement;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.FileWriter
{
	/// <summary>
	/// Instances own a working directory on disk, so they should be disposed to remove it again.
	/// </summary>
	internal sealed class RCProjectFile : IDisposable
	{
		#region constant fields
		/// <summary>
		/// Only the GUID constructor sets this to false, so such an instance leaves the working
		/// directory derived from its GUID in place on Dispose.
		/// </summary>
		private readonly bool mDeleteDirOnDispose = true;
		internal const string mXMLFileName = "projectfile.xml";
		internal const string mDataManagerXMLFileName = "dataversions.xml";
		internal const string mMathConstantsXmlFileName = "MathConstants.xml";
		private const string mDecryptedFileName = "project.zip";
		/// <summary>
		/// These three settings are read once when the type is first used; later changes to the
		/// settings do not reach them.
		/// </summary>
		private static readonly string mA2LNoticeFile = RcSettings.Default.A2LPoolNoticeFile;
		private static readonly string mA2LPoolDir = RcSettings.Default.A2LPoolDir;
		private static readonly string mDataVersionsDir = RcSettings.Default.DataVersionsDir;
		#endregion

		#region private fields
		/// <summary>
		/// Gets or sets the path to the original (unexpanded) decrypted project file.
		/// </summary>
		private string mOriginalProject;
		/// <summary>
		/// Gets or sets the current filename of the project.
		/// </summary>
		private string mProjectFileName;
		/// <summary>
		/// Gets the unique id of the currently opened project.
		/// </summary>
		private System.Guid mGUID;
		#endregion

		/// <summary>
		/// Returns the lines of the first entry whose name contains the notice file name, one A2L
		/// pool file name without extension per line. Returns null, not an empty set, when no such
		/// entry exists; open treats null as extracting every A2L pool file, whereas an empty set
		/// would skip them all.
		/// </summary>
		internal static HashSet<string> getNoticedA2LPoolFilesToExtract(SafeZipFile projectZip) {
			HashSet<string> noticedA2LFiles = null;

			foreach (var ze in projectZip) {
				if (ze.FileName.Contains(mA2LNoticeFile)) {
					noticedA2LFiles = new HashSet<string>();
					using (MemoryStream ms = new MemoryStream()) {
						ze.Extract(ms);
						ms.Position = 0;
						using (StreamReader reader = new StreamReader(ms)) {
							string line;
							while ((line = reader.ReadLine()) != null) {
								noticedA2LFiles.Add(line);
							}
							// This break leaves the outer foreach, so only the first matching
							// notice entry is read.
							break;
						}
					}
				}
			}

			return noticedA2LFiles;
		}

		/// <summary>
		/// For each deleted dataset key, collects every archive entry whose name contains the key's
		/// decimal text, e.g. key 42 matches 'DataVersions/42/…', and removes them after the loops,
		/// outside the enumeration. A null manager leaves the archive unchanged.
		/// </summary>
		private static void RemoveDeletedDatasetsFromArchive(DatasetManager dataManager, ZipFile zipFile) {
			if (dataManager == null) return;

			List<ZipEntry> entriesToRemove = new List<ZipEntry>();

			foreach (long l in dataManager.DeletedDataSetsKeys) {
				string datasetFolder = l.ToString();
				foreach (var entry in zipFile) {
					if (entry.FileName.Contains(datasetFolder)) {
						entriesToRemove.Add(entry);
					}
				}
			}

			zipFile.RemoveEntries(entriesToRemove);
		}

		/// <summary>
		/// Resolves the entry against the base and checks that the result still lies inside it; the
		/// added trailing separator keeps base 'C:\tmp\a' from accepting 'C:\tmp\ab'. Example:
		/// entry '..\x.txt' resolves to 'C:\tmp\x.txt' and yields false. Case is ignored.
		/// </summary>
		private static bool isWithinDirectory(string baseDirectory, string entryName) {
			string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string targetPath = Path.GetFullPath(Path.Combine(baseDirectory, entryName));
			return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Creates a fresh GUID and working directory but no file name; ProjectFilename must be set
		/// before open or Store can address a file.
		/// </summary>
		internal RCProjectFile()
		{
			mGUID = System.Guid.NewGuid();

			this.createDirectory(ExpandedFilesPath);
		}

		/// <summary>
		/// Creates a new instance that operates on a <see cref="RCProjectFile" />.
		/// </summary>
		/// <param name="filename">The location of the project archive.</param>
		internal RCProjectFile(string filename)
		{
			if (string.IsNullOrEmpty(filename)) {
				throw new ArgumentException("filename may not be empty");
			}
			mGUID = Guid.NewGuid();
			// Kept as a full path so comparisons with the emergency project path use the same
			// form.
			mProjectFileName = Path.GetFullPath(filename);

			this.createDirectory(ExpandedFilesPath);
		}

		/// <summary>
		/// Creates a new instance that represents an existing project file.
		/// </summary>
		/// <param name="guid"></param>
		internal RCProjectFile(System.Guid guid)
		{
			// No directory is created here; ExpandedFilesPath points at the directory derived from
			// the given GUID.
			mGUID = guid;
			mDeleteDirOnDispose = false;
		}

		#region IDisposable implementation
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing,
		/// or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// An empty GUID means there is no working directory to delete.
			if (mGUID == Guid.Empty) return;
			if (!mDeleteDirOnDispose) return;

			string path = ExpandedFilesPath;
			IOOperation.SaveDirectoryDelete(path, 3);
		}

		#endregion

		#region properties
		/// <summary>
		/// Gets the unique id of the currently zipped project.
		/// </summary>
		internal Guid Guid
		{
			get { return mGUID; }
		}

		///<summary>
		///Gets or sets the filename of the project archive.
		///</summary>
		internal string ProjectFilename
		{
			get { return mProjectFileName; }
			set
			{
				if (!string.IsNullOrEmpty(value)) {
					mProjectFileName = System.IO.Path.GetFullPath(value);
				}
			}
		}

		/// <summary>
		/// Returns the full path to a directory where the project is expanded to.
		/// This is a subdirectory below the temporary path.
		/// </summary>
		internal string ExpandedFilesPath
		{
			// The directory name is the GUID, so two instances with the same GUID address the same
			// working directory.
			get { return Path.Combine(ApplicationPaths.GetTemporaryDirectory(), mGUID.ToString()); }
		}

		#endregion // properties

		private void createDirectory(string path)
		{
			// Creates the working directory with the A2L pool, data versions, overview image and
			// image subfolders, then marks only the top folder hidden and system.
			var fi = Directory.CreateDirectory(path);
			fi.CreateSubdirectory(mA2LPoolDir);
			fi.CreateSubdirectory(mDataVersionsDir);
			fi.CreateSubdirectory(RcSettings.Default.SystemOverviewImagesDir);
			fi.CreateSubdirectory(RcSettings.Default.ImageDirectory);

			fi.Attributes = FileAttributes.Hidden | FileAttributes.System;
		}

		#region loading methods
		/// <summary>
		/// Deserializes the project file.
		/// </summary>
		/// <remarks>
		/// Any separate method is required to enable handling of invalid xml charaters.
		/// </remarks>
		public static Box DeserializeProjectXml(string fileName)
		{
			// Maps the attribute 'UseGspLaptrigger' onto LapTrigger.UseGpsLaptrigger so files
			// carrying that name keep their setting; values that do not parse as a boolean are
			// ignored.
			XmlSerializer serializer = SafeXmlSerializerFactory.create(typeof(Box));
			serializer.UnknownAttribute += delegate(object _, XmlAttributeEventArgs e) {
				if (e.Attr.Name == "UseGspLaptrigger") {
					LapTrigger laptrigger = e.ObjectBeingDeserialized as LapTrigger;
					bool parsedBool;
					if (laptrigger != null && Boolean.TryParse(e.Attr.InnerText, out parsedBool)) {
						laptrigger.UseGpsLaptrigger = parsedBool;
					}
				}
			};

			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				// CheckCharacters is off so the reader does not reject characters that are invalid
				// in XML.
				XmlReaderSettings settings = new XmlReaderSettings() { CheckCharacters = false };
				using (XmlReader reader = XmlReader.Create(fs, settings)) {
					RcLogger.Trace(typeof(RCProjectFile), "> Deserializing project");
					Box box = (Box)serializer.Deserialize(reader);
					RcLogger.Trace(typeof(RCProjectFile), "< deserializing project");
					return box;
				}
			}
		}

		/// <summary>
		/// Opens the zip container and reads the not zipped project xml.
		/// In addition <see cref="RCProjectFile" /> creates an expanded
		/// directory for searching and copying the files within the container.
		/// </summary>
		internal bool open(IBoxModel model, ref Box box)
		{
			// A missing project file returns false without touching the disk; every other failure
			// throws.
			if (!File.Exists(mProjectFileName)) {
				return false;
			}

			IMainView mainView = Application.OpenForms["MainView"] as IMainView;
			if (mainView != null) {
				mainView.UpdateProgramStatusText(string.Format(App.Properties.Resources.strOpeningProject, mProjectFileName), LogLevel.Message);
			}

			string directory = this.ExpandedFilesPath;
			if (!Directory.Exists(directory)) {
				this.createDirectory(directory);
			}

			// original.rlp stays in the working directory; zipAndEncrypt rebuilds the archive from
			// it on a normal save, so entries skipped during extraction are kept.
			mOriginalProject = Path.Combine(directory, "original.rlp");
			IOOperation.SaveFileCopy(mProjectFileName, mOriginalProject, false, 3);
			// Kept so the catch block can restore the id after a failed load.
			sId originalBoxId = box.Id;

			try {
				RcLogger.InfoFormat(this, "Opening project {0}", mProjectFileName);

				// Make the emergency project read-only, so the user is able to see the list of available emergency
				// projects in the open project dialog.
				string emergencyProject = ApplicationPaths.GetEmergencyProjectPath();
				if (mProjectFileName.Equals(emergencyProject, StringComparison.InvariantCultureIgnoreCase)) {
					File.SetAttributes(emergencyProject, FileAttributes.ReadOnly);
				}

				RcLogger.Debug(this, "Decrypt project");
				// This local holds the full path of the decrypted zip inside the working directory
				// and hides the class constant of the same name.
				string mDecryptedFileName = Path.Combine(directory, RCProjectFile.mDecryptedFileName);
				// When decryption reports false, the file is copied as it stands and then opened
				// as a zip.
				if (!EncryptDecryptFile.DecryptFile(mOriginalProject, mDecryptedFileName)) {
					IOOperation.SaveFileCopy(mOriginalProject, mDecryptedFileName, false, 3);
				}
				RcLogger.Trace(this, "Decrypt project");

				RcLogger.Debug(this, "Extracting project file");
				using (SafeZipFile zip = new SafeZipFile(mDecryptedFileName)) {
					var noticedA2LPoolFiles = getNoticedA2LPoolFilesToExtract(zip);
					if (noticedA2LPoolFiles == null) {
						RcLogger.InfoFormat(this, "Opened project {0} does not contain a A2LPoolNotice file yet.", mProjectFileName);
					}
					else {
						RcLogger.InfoFormat(this, "Found A2LPoolNoticeFile for opened project {0}", mProjectFileName);
					}

					// DataVersions entries are never extracted here. A2L pool entries are skipped
					// only when a notice file exists and does not list their name without
					// extension, e.g. 'A2LPool/ecu.a2l' is extracted if the notice lists 'ecu'.
					// Entries resolving outside the working directory are skipped.
					foreach (ZipEntry e in zip) {
						string fileName = e.FileName;

						if (fileName.StartsWith("DataVersions")) {
							continue;
						}
						if (noticedA2LPoolFiles != null && fileName.StartsWith("A2LPool") && !noticedA2LPoolFiles.Contains(Path.GetFileNameWithoutExtension(fileName))) {
							RcLogger.DebugFormat(this, "Skipped extracting file {0} at opening project", fileName);
							continue;
						}
						if (!isWithinDirectory(directory, fileName)) {
							RcLogger.Warn(this, string.Format("Skipped extracting file {0} because it points outside the project directory", fileName));
							continue;
						}
						e.Extract(directory, ExtractExistingFileAction.OverwriteSilently);
					}
				}

				// Every extracted file gets Normal attributes, clearing read-only flags carried in
				// the archive so the files can be overwritten or deleted later.
				string[] files = Directory.GetFiles(directory, @"*.*", SearchOption.AllDirectories);
				for (int i = files.Length - 1; i >= 0; i--) {
					File.SetAttributes(files[i], FileAttributes.Normal);
				}

				// delete decrypted file
				IOOperation.SaveFileDelete(mDecryptedFileName, 3);
				RcLogger.Debug(this, "Extracting project file");

				// reset box model
				box.Model = null;
				box.Id = sId.Empty;

				// The deserializing flag stays set until the finally block, so it also covers the
				// checks that follow.
				BoxElement.setDeserializingState(true);
				box = DeserializeProjectXml(Path.Combine(directory, mXMLFileName));
				// Store always writes version 13, so any higher version is rejected.
				if (box.DatabaseVersion > 13) {
					throw new Exception("Database version is not supported");
				}

				// load the math constants
				string mathConstantsFile = Path.Combine(directory, RCProjectFile.mMathConstantsXmlFileName);
				if (!File.Exists(mathConstantsFile)) {
					// if no math constants file is defined within the project file, then take the file in the application data directory, this could be handy during the migration phase
					RcLogger.Warn(this, "No math constants defined within the project file. Using the file wihtin the application data directory instead.");
					MessageModel.AddLogMessage(LogLevel.Warning, "Migrating the local math constants into the RaceCon project...");
					mathConstantsFile = Path.Combine(ApplicationPaths.UnversionedAppDataPath, RcSettings.Default.MathConstantsFilename);
				}
				if (File.Exists(mathConstantsFile)) {
					RcLogger.InfoFormat(this, "Loading math constants from file {0}...", mathConstantsFile);
					Stream stream = null;
					// A failure while loading the constants is only logged; the project still
					// opens.
					try {
						stream = new FileStream(mathConstantsFile, FileMode.Open, FileAccess.Read);
						ConstantItemCollection.LoadFromStream(stream);
					} catch (Exception ex) {
						RcLogger.Error(this, "An error occurred while loading the math constants.", ex);
					} finally {
						if (stream != null) {
							stream.Dispose();
						}
					}
				}

				ApplicationVersion currentBoxVersion = new ApplicationVersion(box.VersionLastWritten);
				// Holding Shift, Ctrl and Alt together at this moment skips the version
				// compatibility check; otherwise an incompatible VersionLastWritten aborts the
				// load.
				if(Control.ModifierKeys != (Keys.Shift | Keys.Control | Keys.Alt) &&
					!currentBoxVersion.IsCompatible(ApplicationVersion.CurrentApplicationVersion)) {
					throw new ApplicationException(
						string.Format(App.Properties.Resources.strLoadProjectIncompatibleByVersion,
						Environment.NewLine, box.VersionLastWritten));
				}

				// delete xml-file
				IOOperation.SaveFileDelete(Path.Combine(directory, mXMLFileName), 3);
				box.Model = model;
				BoxElement.mBox = box;

				RcLogger.Trace(this, "Start checking A2L reference consistency...");
				// A device whose A2L file name is set but absent from the pool aborts the load,
				// unless the license is a master license, in which case only an error message is
				// logged. No check runs when the pool directory is missing.
				string a2lPoolDir = Path.Combine(box.ExpandedFilesPath, RcSettings.Default.A2LPoolDir);
				if(Directory.Exists(a2lPoolDir)) {
					List<Device> deviceElements = box.getBoxElementList<Device>();
					foreach(Device d in deviceElements) {
						if(!string.IsNullOrEmpty(d.A2LFile)
							&& !File.Exists(Path.Combine(a2lPoolDir, d.A2LFile)))
							{
							if(!LicenseVerifier.LicenseProperties.IsMasterLicense) {
								throw new ApplicationException(
									string.Format(App.Properties.Resources.strA2LFileForDeviceMissing, d.Name));
							}

							MessageModel.AddLogMessage(LogLevel.Error, string.Format("The refenced A2L file {0} for the device {1} could not be found.", d.A2LFile, d.Name));
						}
					}
				}
				RcLogger.Trace(this, "Fisnihed checking A2L reference consistency...");

				RcLogger.Trace(this, "> integrating referenced files");
				model.IsConverted = box.checkProjectLoadState(false);
				RcLogger.Trace(this, "< integrating referenced files");

				box.Model = model;

				return true;
			} catch (Exception ex) {
				RcLogger.Error(this, "caught exception", ex);
				// The whole working directory, including original.rlp, is removed, so a later
				// Store on this instance reports the missing directory instead of writing.
				IOOperation.SaveDirectoryDelete(directory, 3);
				// After deserialization 'box' refers to the new object, so the id is restored on
				// that object rather than the one passed in.
				box.Id = originalBoxId;
				throw;
			} finally {
				BoxElement.setDeserializingState(false);
				// Clears the deserializing flag and adds a DeserializerPreventer to whichever box
				// the reference holds, unless one is already a direct child.
				if (box.getDirectBoxElement<Box.DeserializerPreventer>() == null) {
					box.ChildElements.Add(new RaceCon.Model.Box.DeserializerPreventer());
				}
				if (mainView != null) {
					mainView.SetupProgramStatusBar(0, 0);
					mainView.ResetProgramStatusText(null, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region saving method
		/// <summary>
		/// Returns success without writing when the GUID is empty. A non-empty exportFilename
		/// writes to that file instead, omits the A2L notice file and the data versions, and leaves
		/// the emergency project alone. The current directory is switched to the working directory
		/// because the XML and archive entries use relative paths, and is restored at the end.
		/// </summary>
		internal SaveState Store(IMainView mainView, Box box, string exportFilename, string zipFileComment)
		{
			if (mGUID == Guid.Empty) {
				return SaveState.Success();
			}

			bool writeExport = !string.IsNullOrEmpty(exportFilename);
			string directory = Environment.CurrentDirectory;

			try {
				string workingDirectory = ExpandedFilesPath;

				if (!Directory.Exists(workingDirectory)) {
					return SaveState.Failed(App.Properties.Resources.strSaveProjectErrNecessaryDirectoryMissing);
				}

				// Always stamps version 13, the highest version open accepts.
				box.DatabaseVersion = 13;
				box.VersionLastWritten = Application.ProductVersion;
				if (string.IsNullOrEmpty(box.VersionCreated)) {
					box.VersionCreated = Application.ProductVersion;
				}

				if (mainView != null) {
					mainView.SetupProgramStatusBar(100, 0);
				}

				RcLogger.TraceFormat(this, "> Saving project to {0}", mProjectFileName);

				// Copy used ECC and A2L
				Dictionary<string, string> referencedFiles = box.saveAndGetReferencedFiles(workingDirectory);

				IOOperationResult result;
				if (!writeExport) {
					// Write the notice file listing the A2L files referenced by the devices

					HashSet<string> copiedA2lFiles = new HashSet<string>();
					// Lists each distinct A2L file name without extension of the devices under the
					// first child element; 'ecu.a2l', 'ecu.a2l' and 'abs.a2l' give the lines 'ecu'
					// and 'abs'. Empty names are skipped and the set compares case-sensitively.
					// open later extracts only the pool files named here.
					string noticeFilePath = Path.Combine(workingDirectory, mA2LNoticeFile);
					using (StreamWriter writer = new StreamWriter(noticeFilePath)) {
						List<Device> deviceElements = box.ChildElements[0].getBoxElementList<Device>();
						foreach (Device d in deviceElements) {
							string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(d.A2LFile);
							if (!string.IsNullOrEmpty(fileNameWithoutExtension) && !copiedA2lFiles.Contains(fileNameWithoutExtension)) {
								copiedA2lFiles.Add(fileNameWithoutExtension);

								writer.WriteLine(fileNameWithoutExtension);

								RcLogger.DebugFormat(this, "Added key {0} to A2LPool notice file.", fileNameWithoutExtension);
							}
						}
					}
				}

				try {
					if (writeExport) {
						// Keep the project xml aside while exporting
						IOOperation.SaveFileMove(mXMLFileName, "ProjectFilenameOrg.xml", 3);
					}

					// Save project file and write to the archive
					Environment.CurrentDirectory = workingDirectory;
					// FileMode.Create overwrites any XML left from an earlier save.
					using (FileStream fs = new FileStream(mXMLFileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
						if (mainView != null) {
							mainView.SetupProgramStatusBar(100, 10);
						}

						XmlSerializer serializer = SafeXmlSerializerFactory.create(typeof(Box));

						if (mainView != null) {
							mainView.SetupProgramStatusBar(100, 50); //serialize
						}
						serializer.Serialize(fs, box);
					}

					if (mainView != null) {
						mainView.SetupProgramStatusBar(100, 60);
					}
					// Exports pass no dataset manager, so zipAndEncrypt adds no data versions for
					// them.
					DatasetManager dataManager = writeExport ? null : box.ChildElements[0].getDirectBoxElement<DatasetManager>();
					result = this.zipAndEncrypt(workingDirectory, referencedFiles, dataManager, exportFilename, zipFileComment);
				} catch (Exception ex) {
					RcLogger.Fatal(this, "Failed to store project.", ex);
					return SaveState.Failed(ex.Message);
				} finally {
					if (writeExport) {
						// Restore the project xml after exporting
						IOOperation.SaveFileMove("ProjectFilenameOrg.xml", mXMLFileName, 3);
					}
				}

				if (mainView != null) {
					mainView.SetupProgramStatusBar(100, 99);
				}

				if (result.IsSuccess && !writeExport) {
					// Saving a project that crashed on startup?
					// Then probably remove the emergency project as the user already saved it successfully.
					// Even if not, this will be found out on the next program start!
					string emergencyProject = ApplicationPaths.GetEmergencyProjectPath();
					if (!mProjectFileName.Equals(emergencyProject, StringComparison.OrdinalIgnoreCase) && File.Exists(emergencyProject)) {
						IOOperation.SaveFileDelete(emergencyProject, 3);
					}
				}

				return result.IsSuccess ? SaveState.Success() : SaveState.Failed(result.Message);
			} catch (Exception ex) {
				RcLogger.Fatal(this, "Failed to store project.", ex);
				return SaveState.Failed(ex.Message);
			} finally {
				if (mainView != null) {
					mainView.SetupProgramStatusBar(0, 0);
					mainView.ResetProgramStatusText(box, EventArgs.Empty);
				}
				// The previous current directory is restored only if it still exists, since
				// setting a missing directory would throw.
				if (Directory.Exists(directory)) {
					Environment.CurrentDirectory = directory;
				}
				RcLogger.TraceFormat(this, "< Saving project.", mProjectFileName);
			}
		}

		/// <summary>
		/// Zips the project and encrypts the project only call in methond <see cref="Store"/>.
		/// </summary>
		/// <param name="expandedPath">The path to the temporary directory where the project container gets expanded.</param>
		/// <param name="referencedFiles">A2L references.</param>
		/// <param name="exportFilename"></param>
		/// <returns><see cref="IOOperationResult"/></returns>
		private IOOperationResult zipAndEncrypt(
			string expandedPath,
			Dictionary<string,string> referencedFiles,
			DatasetManager dataManager,
			string exportFilename,
			string zipFileComment)
		{
			bool writeExport = !string.IsNullOrEmpty(exportFilename);
			string emergencyProject = ApplicationPaths.GetEmergencyProjectPath();

			// open marks the emergency project read-only; the flag is cleared here so the
			// encrypted result can overwrite it.
			if (!writeExport) {
				if (emergencyProject.Equals(mProjectFileName, StringComparison.OrdinalIgnoreCase) && File.Exists(emergencyProject)) {
					File.SetAttributes(emergencyProject, FileAttributes.Normal);
				}
			}

			string tmpPath = Path.Combine(expandedPath, RCProjectFile.mDecryptedFileName);
			SafeZipFile projectContainer = null;
			try {
				bool isSaveOperation = false;
				// A normal save with an existing original.rlp starts from the decrypted original
				// archive, so entries never extracted at open, such as data versions and unlisted
				// A2L pool files, are carried over. Exports and projects without an original start
				// from an empty container after any stale temporary zip is deleted.
				if (!writeExport && File.Exists(mOriginalProject)) {
					isSaveOperation = true;
					// writeExport is set if this is a export, otherwise the original project hasn't got the right filename!
					if (!EncryptDecryptFile.DecryptFile(mOriginalProject, tmpPath)) {
						IOOperation.SaveFileCopy(mOriginalProject, tmpPath, false, 3);
					}
					projectContainer = new RaceCon.Common.SafeZipFile(tmpPath);
				} else {
					IOOperation.SaveFileDelete(tmpPath, 3);
					projectContainer = new RaceCon.Common.SafeZipFile();
				}
				if (!string.IsNullOrEmpty(zipFileComment)) {
					projectContainer.Comment = zipFileComment;
				}

				// first add all files that were generated for the device communication!
				foreach (var referenceEntry in referencedFiles) {
					// Reference values start with a separator and are relative to the working
					// directory, e.g. '\A2LPool\ecu.a2l' becomes '.\A2LPool\ecu.a2l', resolved
					// against the current directory Store set. Files that do not exist are
					// skipped.
					string relativeFilename = "." + referenceEntry.Value;

					// referenceEntry = GUID : ECC path
					if (!File.Exists(relativeFilename)) {
						continue;
					}

					// Add binary files only once
					if (!isSaveOperation && !projectContainer.ContainsEntry(relativeFilename)) {
						projectContainer.AddFile(relativeFilename);
					} else {
						string fileExtension = Path.GetExtension(relativeFilename).ToLower();
						if (fileExtension == ".bin" || fileExtension == ".ecc" || fileExtension == ".dll") {
							if (projectContainer.ContainsEntry(relativeFilename)) {
								projectContainer.RemoveEntry(relativeFilename);
							}
							projectContainer.AddFile(relativeFilename);
						} else if (!projectContainer.ContainsEntry(relativeFilename)) {
							projectContainer.AddFile(relativeFilename);
						}

						if (relativeFilename.Contains("DLP")) {
							if (projectContainer.ContainsEntry(relativeFilename)) {
								projectContainer.RemoveEntry(relativeFilename);
							}
							projectContainer.AddFile(relativeFilename);
						}
					}
				}

				// Entry names are turned into the reference form, e.g. 'DeviceDescriptions/x.ecc'
				// becomes '\DeviceDescriptions\x.ecc'. Unreferenced entries under
				// DeviceDescriptions, SystemOverviewImages, DLP and Images are removed; under
				// A2LPool only unreferenced files with the listed extensions go. All other
				// entries, such as the XML or data versions, stay.
				if (isSaveOperation) {
					List<ZipEntry> entriesToRemove = new List<ZipEntry>();
					List<string> a2lPoolEntriesToRemove = new List<string>();
					// remove deleted referenced file (referenceEntry might be outdated if A2l references have been exchanged by user
					foreach (var entry in projectContainer.Entries) {
						// what is the filename in the expanded dir?
						string fileName = string.Format("\\{0}", entry.FileName.Replace('/', '\\'));
						if (!referencedFiles.ContainsValue(fileName)) {
							if (fileName.StartsWith(@"\DeviceDescriptions", StringComparison.OrdinalIgnoreCase) || fileName.StartsWith(@"\SystemOverviewImages", StringComparison.OrdinalIgnoreCase) || fileName.StartsWith(@"\DLP", StringComparison.OrdinalIgnoreCase) || fileName.StartsWith(@"\Images", StringComparison.OrdinalIgnoreCase)) {
								if (!referencedFiles.ContainsValue(fileName)) {
									// delete device description 
									entriesToRemove.Add(entry);
									continue;
								}
							} else if (fileName.StartsWith(@"\A2LPool", StringComparison.OrdinalIgnoreCase)) {
								if (Path.GetExtension(fileName).Equals(".a2l", StringComparison.OrdinalIgnoreCase)
									|| Path.GetExtension(fileName).Equals(".a2v", StringComparison.OrdinalIgnoreCase)
									|| Path.GetExtension(fileName).Equals(".ecc", StringComparison.OrdinalIgnoreCase)
									|| Path.GetExtension(fileName).Equals(".errortext", StringComparison.OrdinalIgnoreCase)
									|| Path.GetExtension(fileName).Equals(".tpl", StringComparison.OrdinalIgnoreCase))
								{
									// delete A2L pool if not referenced any more
									if (!referencedFiles.ContainsValue(fileName)) {
										a2lPoolEntriesToRemove.Add(entry.FileName);
										continue;
									}
								}
							}
						}
					}

					projectContainer.RemoveEntries(entriesToRemove);
					// A2L pool entries are collected by name and matched again on a fresh
					// enumeration after the first removal.
					if (a2lPoolEntriesToRemove.Count > 0) {
						entriesToRemove.Clear();
						foreach (var entry in projectContainer.Entries) {
							if (a2lPoolEntriesToRemove.Contains(entry.FileName)) {
								entriesToRemove.Add(entry);
							}
						}
						projectContainer.RemoveEntries(entriesToRemove);
					}
				}

				// On update the XML entry is replaced only if the file exists; a new container
				// always adds it.
				if (isSaveOperation) {
					if (File.Exists(RCProjectFile.mXMLFileName)) {
						projectContainer.RemoveEntry(RCProjectFile.mXMLFileName);
						projectContainer.AddFile(RCProjectFile.mXMLFileName);
					}
				} else {
					projectContainer.AddFile(RCProjectFile.mXMLFileName);
				}

				// add math constants
				if (File.Exists(RCProjectFile.mMathConstantsXmlFileName)) {
					if (projectContainer.ContainsEntry(RCProjectFile.mMathConstantsXmlFileName)) {
						projectContainer.RemoveEntry(RCProjectFile.mMathConstantsXmlFileName);
					}
					projectContainer.AddFile(RCProjectFile.mMathConstantsXmlFileName);
				}

				if (!writeExport) {
					if (isSaveOperation && projectContainer.ContainsEntry(RCProjectFile.mA2LNoticeFile)) {
						projectContainer.RemoveEntry(RCProjectFile.mA2LNoticeFile);
					}
					projectContainer.AddFile(RCProjectFile.mA2LNoticeFile);
				}

				// Add dataversions file - remove first if already existing
				if (projectContainer.ContainsEntry(RCProjectFile.mDataManagerXMLFileName)) {
					projectContainer.RemoveEntry(RCProjectFile.mDataManagerXMLFileName);
				}
				// The directory check is relative to the working directory. On update only dataset
				// folders not yet archived, such as 'DataVersions/42/', are added, then entries of
				// deleted datasets are removed; a new container gets the whole folder.
				if (dataManager != null && Directory.Exists(RCProjectFile.mDataVersionsDir)) {
					if (isSaveOperation) {
						string[] dirEntries = Directory.GetDirectories(Path.Combine(expandedPath, RCProjectFile.mDataVersionsDir));
						foreach (var dirEntry in dirEntries) {
							string fileName = Path.GetFileName(dirEntry);
							string folderPath = string.Format("{0}/{1}/", RCProjectFile.mDataVersionsDir, fileName);
							if (!projectContainer.EntryFileNames.Contains(folderPath)) {
								projectContainer.AddDirectory(folderPath, "\\" + RCProjectFile.mDataVersionsDir + "/" + fileName);
							}
						}
						RemoveDeletedDatasetsFromArchive(dataManager, projectContainer);
					} else {
						projectContainer.AddDirectory(RCProjectFile.mDataVersionsDir, "\\" + RCProjectFile.mDataVersionsDir);
					}
				}

				// The container is saved and disposed before encryption reads tmpPath; the
				// temporary zip is deleted in the finally block whether encryption succeeds or
				// not.
				projectContainer.Save(tmpPath);
				projectContainer.Dispose();

				// Write to the export file if exporting, otherwise to the project file
				string targetPath = string.IsNullOrEmpty(exportFilename) ? mProjectFileName : exportFilename;

				EncryptDecryptFile.EncryptFile(tmpPath, targetPath);
				return IOOperationResult.Success;
			} catch {
				// The container is disposed and the exception passed on; Store turns it into a
				// failed SaveState.
				if (projectContainer != null) {
					projectContainer.Dispose();
				}

				throw;
			} finally {
				// cleanup
				if (writeExport) {
					// For exports the XML written for the export is deleted here.
					IOOperation.SaveFileDelete(RCProjectFile.mXMLFileName, 3);
				}

				IOOperation.SaveFileDelete(tmpPath, 3);
			}
		}
		#endregion
	}
}

/*
 * Downloads a device's configuration to it over a remote file connection. SendConfiguration
 * connects, refreshes the protection status and requires the calibration section to be unlocked,
 * and lets the characteristic service create the configuration. It then calls
 * SendConfigurationFiles, which builds the files plus a manifest of their target names and passes
 * them to uploadFiles. uploadFiles optionally handles the recording directory through
 * HandleMeasuringPartition, deletes the previous configuration files (guided by the manifest from
 * the last download when one exists) and puts the new ones. After the upload the device controller
 * is synchronized, and PPM2 loggers have a sentinel file written before the upload that is deleted
 * only at the end of a successful run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Core.CharacteristicConfigurationService;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.Model;
using RaceCon.Model.Devices;
// ReSharper disable LocalizableElement

namespace RaceCon.Core.RemoteFileConfiguration
{
    /// <summary>
    /// Implements <see cref="IFileConfigurationService"/> by
    /// building configuration files from a sum of <see cref="IConfigurationFileBuilder"/>s
    /// and pushing the resulting files via <see cref="IRemoteFileService"/>.
    /// </summary>
    internal sealed class PlatformFileConfigurationService : IFileConfigurationService
    {
        /// <summary>
        /// Type used as the logging category for every RcLogger call in this class.
        /// </summary>
        private static readonly Type logger = typeof(PlatformFileConfigurationService);
        /// <summary>
        /// Name under which the manifest is stored on the device; each download writes it, and the
        /// next download reads it back to learn which remote files to delete.
        /// </summary>
        internal const string ConfigurationManifestFileName = "RcFiles.txt";

        /// <summary>
        /// Device whose configuration is sent; the remote file service, builders, authority system
        /// and controller used below are all taken from it.
        /// </summary>
        private readonly Platform Device;

        public PlatformFileConfigurationService(Platform device)
        {
            this.Device = device;
        }

        /// <inheritdoc />
        public bool SendConfiguration()
        {
            // Without a remote file service nothing can be sent, so the method fails before the
            // wait cursor is set or a connection is tried.
            IRemoteFileService remoteFileService = Device.RemoteFileService;
            if (remoteFileService == null)
            {
                RcLogger.Error(logger, $"{Device}: No remote file service is configured.");
                return false;
            }

            var authoritySystem = Device.getAuthoritySystem();
            try
            {
                // The outer finally resets the cursor, so every return path below, including a
                // caught exception, restores it.
                Cursor.Current = Cursors.WaitCursor;
                // PBX90OEM devices connect with the parameterless overload; all other devices pass
                // "WinDCP".
                var connectionResult = Device is DevicePBX90OEM
                    ? remoteFileService.Connect()
                    : remoteFileService.Connect("WinDCP");
                if (!connectionResult.IsSuccess)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, connectionResult.ForceError(), Device);
                    return false;
                }

                // Force is reached only after IsSuccess was checked, so it yields the connection
                // and not the error.
                var connection = connectionResult.Force();

                try
                {
                    // The temporary drive and the device controller are both needed later (temp
                    // files for the build and the manifest, the controller for Synchronize); if
                    // either is missing, the download ends without a message.
                    if (!ApplicationPaths.IsTempDriveAvailable() || Device.DeviceController == null)
                    {
                        return false;
                    }

                    // The protection status is refreshed before the lock check, so EcuStatus
                    // reflects the device's current state.
                    if (authoritySystem != null)   // check for finished debug sequence
                    {
                        AuthoritySystem.AuthoritySystemError result = authoritySystem.UpdateProtectionStatus();
                        if (result.IsError)
                        {
                            MessageModel.AddLogMessage(LogLevel.Error, result.ErrorMsg ?? Resources.strUnknown);
                            TaskDialog.MessageBox(TaskDialog.MainFormHandle, Device.getTypeName(), string.Format(Resources.strUpdateProtectionTitle, Device.Name), string.Format(Resources.strUpdateProtectionDesc, Device.Name), TaskDialogButtons.OK, SysIcons.Warning);
                            return false;
                        }
                        // EcuStatus may be null; the == true comparison treats a null status as
                        // unlocked and lets the download continue.
                        if (authoritySystem.EcuStatus?.AreSectionsLocked(ProtSections.CAL) == true)
                        {
                            TaskDialog.MessageBox(TaskDialog.MainFormHandle, Device.getTypeName(), string.Format(Resources.strWriteToDeviceDeniedMain, Device.Name), string.Format(Resources.strUnlockDeviceDesc, ProtSections.CAL), TaskDialogButtons.Abort, SysIcons.Application);
                            return false;
                        }
                    }

                    ICharacteristicConfigurationService cfgService = Device.CharacteristicConfigurationService;
                    // createConfiguration also reports whether this download will format the
                    // measurement partition; that flag is passed through SendConfigurationFiles
                    // and uploadFiles to HandleMeasuringPartition.
                    if (cfgService == null || !cfgService.createConfiguration(out bool downloadWillFormatPartition))
                    {
                        return false;
                    }
                    if (!SendConfigurationFiles(downloadWillFormatPartition, connection))
                    {
                        return false;
                    }
                    // Synchronize runs only after every file was uploaded; a failed upload has
                    // already returned false.
                    if (!Device.DeviceController.Synchronize())
                    {
                        return false;
                    }

                    // uploadFiles put sentinel.xml into the configuration directory before the new
                    // files. It is removed here only after upload and synchronization both
                    // succeeded, so any earlier failure leaves it on the device.
                    if (Device is PlatformLoggerPPM2)
                    {
                        if (!connection.ChangeToConfigurationDirectory())
                        {
                            return false;
                        }
                        List<string> configurationFiles = connection.GetFiles();
                        if (configurationFiles.Contains("sentinel.xml") && !connection.DeleteFile("sentinel.xml"))
                        {
                            RcLogger.Fatal(logger, $"{Device}: Remove of {"sentinel.xml"} file failed!");
                            return false;
                        }
                    }

                    MessageModel.AddLogMessage(LogLevel.Message, String.Format(Resources.strDownloadSuccessful, Device.DeviceController), Device);
                    return true;
                }
                finally
                {
                    // Runs on every exit from the inner block, so the connection is closed before
                    // the outer catch logs an exception.
                    connection?.Dispose();
                }
            }
            catch (Exception exc)
            {
                // Any exception from the steps above ends here as a false result with a logged
                // message, including one thrown by SendConfigurationFiles outside its own try
                // blocks.
                RcLogger.Fatal(logger, $"{Device}: caught exception in createAndDownloadDataVersion", exc);
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strDataDownloadFailedEx, exc.Message), Device);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends all configuration files to the device.
        /// The download-processing parameter is not part of the configuration
        /// itself, but calculated from the signal model before the download.
        /// </summary>
        /// <param name="downloadWillFormatPartition">True, if the download will format the partition.
        ///   This parameter ist not part of the configration, but needed for handling recording
        ///   files before the download.</param>
        /// <param name="connection">Connection to send files to.</param>
        /// <returns>True, if the download was successful.</returns>
        private bool SendConfigurationFiles(bool downloadWillFormatPartition, IRemoteFileService.Connection connection)
        {
            MessageModel.AddLogMessage(LogLevel.Message, Resources.strCreatingConfiguration, Device);
            IConfigurationFileBuilder configurationBuilder = Device.ConfigurationFileBuilder;
            if (configurationBuilder == null)
            {
                RcLogger.Error(logger, $"{Device}: No configuration file builder is configured.");
                return false;
            }

            List<IConfigurationFileBuilder.LocationInfo> locations = new List<IConfigurationFileBuilder.LocationInfo>();
            try
            {
                // onlyForChecksums is false, so builders produce full files and run their
                // processing instead of only reporting checksums.
                configurationBuilder.BuildConfiguration(locations, false);
            }
            catch (Exception exc)
            {
                RcLogger.Error(logger, $"{Device}: Exception while building configuration", exc);
                return false;
            }

            // Only entries with a target name are uploaded; entries whose TargetFile is null, such
            // as checksum-only entries, are dropped. ToDictionary throws on a repeated SourceFile,
            // and that exception reaches SendConfiguration's catch because it is outside the
            // build's try.
            Dictionary<string, string> srcdestNames = locations.Where(x => x.TargetFile != null).ToDictionary(x => x.SourceFile, x => x.TargetFile);

            // Progress goes to the open form named "MainView" if it is an IMainView; otherwise
            // every status update below is skipped through the null checks.
            IMainView mainView = Application.OpenForms[@"MainView"] as IMainView;
            try
            {
                mainView?.UpdateProgramStatusText(string.Format(Resources.strExportingDeviceIntoFileMsg, Device.Name), LogLevel.Message);

                // The manifest is built from locations before it is itself added to the upload, so
                // it never lists its own name.
                string manifestTempFileName = BuildConfigurationManifest(locations);
                // The indexer assignment adds the manifest under its device name, or replaces an
                // entry with the same source path instead of throwing.
                srcdestNames[manifestTempFileName] = ConfigurationManifestFileName;

                MessageModel.AddLogMessage(LogLevel.Message, Resources.strFTPDownloadStarted, Device);

                // Whether this device is the vehicle's system logger only changes the wording of
                // the overwrite dialog in HandleMeasuringPartition.
                bool isSystemLogger = object.Equals(Device.getParent<RaceCon.Model.Vehicles.Vehicle>().SystemLogger, Device);
                // Measurement handling is enabled only for devices whose direct box element is a
                // GroupLogger; this flag becomes uploadFiles' deleteMeasurementFiles parameter.
                bool isPartOfGroupLogger = Device.getDirectBoxElement<GroupLogger>() != null;
                var downloadResult = this.uploadFiles(connection, srcdestNames, isPartOfGroupLogger, mainView, downloadWillFormatPartition, isSystemLogger);
                // The error message is logged only for a failure result, while the method returns
                // true only for a success result.
                if (downloadResult.IsFailure)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, Resources.strFTPDownloadFailed, Device);
                }
                return downloadResult.IsSuccess;
            }
            finally
            {
                // Temporary source files are deleted whether or not the upload succeeded; a delete
                // that fails is only logged as a warning.
                foreach (var x in locations.Where(x => x.SourceFileIsTempFile))
                {
                    IOOperationResult result = IOOperation.SaveFileDelete(x.SourceFile);
                    if (!result.IsSuccess)
                    {
                        RcLogger.Warn(logger, $"{Device} Unable to delete upload artifact {x}: {result.Message}");
                    }
                }

                // The status text and progress bar are reset after every upload attempt, including
                // a failed one.
                mainView?.ResetProgramStatusText(null, EventArgs.Empty);
                mainView?.SetupProgramStatusBar(0, 0);
            }
        }

        /// <summary>
        /// Writes the sorted target names, one per line, into a new temporary file and returns that
        /// file's path. Example: the targets "b.cfg", null and "a.cfg" produce a file with the
        /// lines "a.cfg" and "b.cfg".
        /// </summary>
        private string BuildConfigurationManifest(IList<IConfigurationFileBuilder.LocationInfo> files)
        {
            var targetFiles = files.Select(x => x.TargetFile).Where(x => x != null)
                .OrderBy(x => x);
            var srcFile = ApplicationPaths.GetTemporaryFile();
            File.WriteAllLines(srcFile, targetFiles);
            return srcFile;
        }

        /// <summary>
        /// Creates a list of all downloaded files,
        /// deletes the current datafiles,
        /// prepares the partition for measurement download,
        /// shows a message, if there are measurement files
        /// and upload the new datafiles
        /// </summary>
        /// <param name="connection">Connection established with remote file service </param>
        /// <param name="srcdestNames">file name list</param>
        /// <param name="deleteMeasurementFiles">handle the measurement files before the upload</param>
        /// <param name="statusReporter">reports the progress in the status bar</param>
        /// <param name="downloadWillFormatPartition">the download will format the measurement partition</param>
        /// <param name="isSystemLogger">true, if it is the vehicle's system logger</param>
        /// <returns>whether the upload succeeded</returns>
        public CancelableSuccessFailureResult uploadFiles(IRemoteFileService.Connection connection, IDictionary<string, string> srcdestNames, bool deleteMeasurementFiles, IMainView statusReporter, bool downloadWillFormatPartition, bool isSystemLogger = false)
        {
            // The working directory is captured here and restored in finally, but only if that
            // directory still exists.
            string currentDir = Environment.CurrentDirectory;
            try
            {
                if (deleteMeasurementFiles)
                {
                    statusReporter?.UpdateProgramStatusText(Resources.strPreparingDownload, LogLevel.Message);

                    // Failure and cancellation both stop the upload here, before any configuration
                    // file is touched; the caller treats a cancelled result as non-success.
                    var result = HandleMeasuringPartition(Device, connection, downloadWillFormatPartition, isSystemLogger);
                    if (!result.IsSuccess)
                    {
                        return result;
                    }
                }

                if (statusReporter != null && Device != null)
                {
                    statusReporter.UpdateProgramStatusText(String.Format(Resources.strDownloadingFilesMsg, Device.Name), LogLevel.Message);
                }

                // All later listing, deleting and putting acts on the configuration directory, so
                // failing to enter it aborts the upload.
                if (!connection.ChangeToConfigurationDirectory())
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, Resources.strCfgPartitionChangeFailed, Device);
                    return CancelableSuccessFailureResult.Failure();
                }

                if (Device is PlatformLoggerPPM2)
                {
                    // The sentinel's content is a single zero byte in a temporary file. It is put
                    // as sentinel.xml before any old file is deleted or any new file is uploaded.
                    var tempFilePath = ApplicationPaths.GetTemporaryFile();
                    File.WriteAllBytes(tempFilePath, new byte[1]);
                    if (!connection.PutFile(tempFilePath, "sentinel.xml", 0))
                    {
                        MessageModel.AddLogMessage(LogLevel.Warning, Resources.strErrorWritingSentinelFile, Device);
                        return CancelableSuccessFailureResult.Failure();
                    }
                }

                // The directory is listed once, after the sentinel was put, and both delete
                // branches work from this listing.
                var files = connection.GetFiles();

                var hasValidationFile = files.Contains(ConfigurationManifestFileName);

                // On PBX90OEM devices no remote file is deleted before the new files are put.
                if (!(Device is DevicePBX90OEM))
                {
                    if (hasValidationFile)
                    {
                        var validationFile = ApplicationPaths.GetTemporaryFile();
                        connection.GetFile(ConfigurationManifestFileName, validationFile);
                        // Only manifest entries that exist on the device are deleted, plus the
                        // manifest itself. Example: the manifest lists a.xml and b.xml, and the
                        // directory holds a.xml, c.xml and RcFiles.txt; a.xml and RcFiles.txt are
                        // deleted, and c.xml stays.
                        var filesToDelete = File.ReadAllLines(validationFile).Append(ConfigurationManifestFileName).Where(x => files.Contains(x));
                        foreach (var file in filesToDelete)
                        {
                            if (!connection.DeleteFile(file))
                            {
                                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strUploadFtpErrorUnabletoDeleteRemoteFile, file), Device);
                                return CancelableSuccessFailureResult.Failure();
                            }
                        }
                    }
                    else
                    {
                        // Without a manifest, every file in the directory listing is deleted, and
                        // the first delete that fails aborts the upload with an error.
                        foreach (string file in files)
                        {
                            if (!connection.DeleteFile(file))
                            {
                                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strUploadFtpErrorUnabletoDeleteRemoteFile, file), Device);
                                return CancelableSuccessFailureResult.Failure();
                            }
                        }
                    }
                }

                foreach (KeyValuePair<string, string> file in srcdestNames)
                {
                    // A missing local source file is logged and skipped; the loop continues, and
                    // the method can still return Success.
                    if (!System.IO.File.Exists(file.Key))
                    {
                        RcLogger.Error(logger, $"{Device}: Error in uploadFiles: File for {file.Value} ({file.Key}) does not exist!");
                    }
                    else
                    {
                        // A failed PutFile stops the upload and the method returns Failure.
                        if (!connection.PutFile(file.Key, file.Value, 0))
                        {
                            return CancelableSuccessFailureResult.Failure();
                        }
                    }
                }

                // Custom commands are sent only after every existing source file was put
                // successfully.
                connection.SendCustomCommandsAfterConfigurationUpload();

                return CancelableSuccessFailureResult.Success();
            }
            catch (Exception exc)
            {
                RcLogger.Error(logger, $"{Device}: Exception while downloading file", exc);
                return CancelableSuccessFailureResult.Failure();
            }
            finally
            {
                #region restore current directory
                // The directory is checked first, so a working directory that has since been
                // removed does not cause a throw in finally.
                if (Directory.Exists(currentDir))
                    Environment.CurrentDirectory = currentDir;
                #endregion

            }

        }

        /// <summary>
        /// Handle a logger partition, whether
        /// - the logger files should be deleted and partition formatted
        /// - the logger files should be deleted, but the partition not formatted
        /// - nothing should be deleted, the partition should be left untouched
        /// </summary>
        public static CancelableSuccessFailureResult HandleMeasuringPartition(Device Device, IRemoteFileService.Connection connection, bool downloadWillFormatPartition, bool isSystemLogger)
        {
            // Works in the recording directory; uploadFiles changes to the configuration directory
            // itself once this returns.
            if (!connection.ChangeToRecordingDirectory())
            {
                MessageModel.AddLogMessage(LogLevel.Warning, Resources.strRecordingStorageAccessFailed, Device);
                return CancelableSuccessFailureResult.Failure();
            }
            
            List<string> files = connection.GetFiles();
            // An empty recording directory needs no decision, so no dialog is shown and the stored
            // settings are left untouched.
            if (files.Count == 0)
            {
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strRecordingStorageCleared, Device);
                return CancelableSuccessFailureResult.Success();
            }
            
            // by default the device will delete its measurement files and format it's measurement partition before a download.
            // please ask the user before deleting measurement files
            //if you decide to do not delete the measurement files, you have to care about valid measurement download configurations! 
            // If data from the actual measurement session was left on the device on the old partition layouts, the device may be inoperable!
            DialogResult createPartitionDialogResult;
            // The user is asked while AskOverwriteMeasurements is set or while no answer has been
            // stored yet (OverwriteMeasurements is null); otherwise the stored answer is reused
            // without a dialog.
            if (RcSettings.Default.AskOverwriteMeasurements || RcSettings.Default.OverwriteMeasurements == null)
            {
                string instruction = isSystemLogger ? Resources.strOverwriteDataSystemLoggerMainInstruction : Resources.strOverwriteDataMainInstruction;
                string text = isSystemLogger ? Resources.strOverwriteDataContentSystemLoggerContent : String.Format(Resources.strOverwriteDataContent, Device.Name);
                createPartitionDialogResult = TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName,
                    instruction, text, string.Empty, string.Empty, Resources.strDontAsk, TaskDialogButtons.YesNoCancel,
                    SysIcons.Question, SysIcons.Question);
                if (createPartitionDialogResult == DialogResult.Cancel)
                {
                    return CancelableSuccessFailureResult.Cancelled();
                }
                // The Yes or No answer becomes the stored default. Ticking the "don't ask" box
                // clears AskOverwriteMeasurements, so later downloads use the stored choice
                // silently.
                RcSettings.Default.OverwriteMeasurements = createPartitionDialogResult == DialogResult.Yes;
                RcSettings.Default.AskOverwriteMeasurements = !TaskDialog.VerificationChecked;
            }
            else
            {
                // The cast cannot fail here because the condition above ensured
                // OverwriteMeasurements is not null.
                createPartitionDialogResult = (bool) RcSettings.Default.OverwriteMeasurements
                    ? DialogResult.Yes
                    : DialogResult.No;
            }

            switch (createPartitionDialogResult)
            {
                case DialogResult.Yes:
                    foreach (string file in files)
                    {
                        // The result of DeleteFile is not checked, so a recording file that cannot
                        // be deleted does not stop the download.
                        connection.DeleteFile(file);
                    }
                    break;
                
                case DialogResult.No:
                    // ask if the partition has to be formatted!
                    // In cases where the partition hast to be formatted - you need to delete the files anyway, there is no choice...
                    if (downloadWillFormatPartition)
                    {
                        // When the download will format the partition, the recordings cannot be
                        // kept, so a second Yes/No dialog asks for confirmation, and No cancels
                        // the whole download. When the flag is false, No keeps the recordings and
                        // the download continues.
                        createPartitionDialogResult = TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName,
                            Resources.strFormatMeasPartitionMainInstruction, Resources.strFormatMeasPartitionContent, string.Empty, string.Empty, string.Empty, TaskDialogButtons.YesNo,
                            SysIcons.Question, SysIcons.Question);
                        if (createPartitionDialogResult == DialogResult.No)
                        {
                            return CancelableSuccessFailureResult.Cancelled();
                        }
                    }
                    break;
                
                case DialogResult.Cancel:
                    return CancelableSuccessFailureResult.Cancelled();

                default:
                    // Should never happen
                    throw new NotSupportedException(createPartitionDialogResult.ToString());
            }


            // If we deleted all 
            if (createPartitionDialogResult == DialogResult.Yes)
            {
                // Reached with Yes either after the files were deleted or after formatting was
                // confirmed in the second dialog, because that dialog's answer overwrites
                // createPartitionDialogResult.
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strRecordingStorageCleared, Device);
            }

            return CancelableSuccessFailureResult.Success();
        }
    }
}

/*
 * Pushes a device's generated configuration onto the device over a remote file connection and a
 * remote shell connection. SendConfiguration opens the file connection and then the shell
 * connection inside it. It then has the characteristic service create the configuration.
 * SendConfigurationFiles builds the file list, uploadFiles replaces the remote /upload directory
 * with those files, and temporary source files are deleted afterwards. After a successful upload
 * the device controller is synchronized and a configure_dlp shell command runs. Each failure
 * returns false after logging; the cursor and status bar are reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using App.Properties;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model;
using RaceCon.DeviceLayer;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer;

namespace RaceCon.Core.RemoteFileConfiguration
{
    /// <summary>
    /// Bound to one device; every step reads the services, builders and controller attached to that
    /// device.
    /// </summary>
    sealed class PPM4FileConfigurationService : IFileConfigurationService
    {
        Model.Devices.Device device;
        static readonly Type logger = typeof(PPM4FileConfigurationService);

        public PPM4FileConfigurationService(Model.Devices.Device Device)
        {
            device = Device;
        }

        /// <summary>
        /// True only when both connections open, the temp drive and device controller exist, the
        /// configuration is created, the files upload and the controller synchronizes; the shell
        /// command's own outcome is not checked.
        /// </summary>
        public bool SendConfiguration()
        {
            var fileService = device.RemoteFileService;
            if (fileService == null)
            {
                RcLogger.Error(logger, string.Format("{0}: No remote file service is configured.", device));
                return false;
            }

            var shellService = device.RemoteShellService;
            if (shellService == null)
            {
                RcLogger.Error(logger, string.Format("{0}: No remote shell service is configured.", device));
                return false;
            }

            try
            {
                // The finally block restores the default cursor on every exit, including the early
                // returns inside the using blocks.
                Cursor.Current = Cursors.WaitCursor;

                var connectionResult = fileService.Connect();
                if (!connectionResult.IsSuccess)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, connectionResult.ForceError(), device);
                    return false;
                }

                // Both connections are disposed by the nested using blocks, the shell connection
                // first and then the file connection.
                using (var connection = connectionResult.Force())
                {
                    var shellConnectionResult = shellService.Connect();
                    if (!shellConnectionResult.IsSuccess)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, shellConnectionResult.ForceError(), device);
                        return false;
                    }

                    using (var shellConnection = shellConnectionResult.Force())
                    {
                        if (!ApplicationPaths.IsTempDriveAvailable() || device.DeviceController == null)
                            return false;

                        var charService = device.CharacteristicConfigurationService;
                        // The out flag from createConfiguration tells whether the download will
                        // format a partition; it is forwarded unchanged to uploadFiles.
                        if (charService == null || !charService.createConfiguration(out var downloadWillFormatPartition))
                            return false;

                        if (!SendConfigurationFiles(downloadWillFormatPartition, connection))
                            return false;

                        // Runs only after the upload; if it fails, the uploaded files stay on the
                        // device but configure_dlp is never sent.
                        if (!device.DeviceController.Synchronize())
                            return false;

                        // The command runs only after the files are in place and the controller
                        // has synchronized.
                        shellConnection.RunCommand(new IRemoteShellService.RunCommandParameters("configure_dlp")
                        {
                            Timeout = TimeSpan.FromSeconds(30)
                        });

                        MessageModel.AddLogMessage(LogLevel.Message, String.Format(Resources.strDownloadSuccessful, device.DeviceController), device);

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while connecting, creating, uploading or synchronizing ends
                // here, including one from building the file dictionary in SendConfigurationFiles.
                RcLogger.Fatal(logger, string.Format("{0}: caught exception in createAndDownloadDataVersion", device), ex);
                MessageModel.AddLogMessage(LogLevel.Error, String.Format(Resources.strDataDownloadFailedEx, ex.Message), device);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Builds the file list, uploads the entries that have a target name, and always cleans up
        /// temporary sources and the status bar.
        /// </summary>
        bool SendConfigurationFiles(bool downloadWillFormatPartition, IRemoteFileService.Connection connection)
        {
            MessageModel.AddLogMessage(LogLevel.Message, Resources.strCreatingConfiguration, device);


            var configurationFileBuilder = device.ConfigurationFileBuilder;
            if (configurationFileBuilder == null)
            {
                RcLogger.Error(logger, string.Format("{0}: No configuration file builder is configured.", device));
                return false;
            }

            List<IConfigurationFileBuilder.LocationInfo> files = new List<IConfigurationFileBuilder.LocationInfo>();
            try
            {
                // Passing false asks for the full file set rather than a checksum-only build;
                // RexFileBuilder, for example, adds nothing when the flag is true.
                configurationFileBuilder.BuildConfiguration(files, false);
            }
            catch (Exception ex)
            {
                RcLogger.Error(logger, string.Format("{0}: Exception while building configuration", device), ex);
                return false;
            }

            // Entries without a target are dropped. For example, a source of C:\tmp\car.rex with
            // target car.rex becomes one pair. A duplicate source path makes ToDictionary throw.
            var srcdestNames = files.Where(x => x.TargetFile != null).ToDictionary(x => x.SourceFile, x => x.TargetFile);

            // The main view is found by form name and may be null, so each use below is guarded.
            IMainView view = System.Windows.Forms.Application.OpenForms["MainView"] as IMainView;
            try
            {
                if (view != null)
                    view.UpdateProgramStatusText(string.Format(Resources.strExportingDeviceIntoFileMsg, device.Name), LogLevel.Message);
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strFTPDownloadStarted, device);


                // True when this device is the vehicle's system logger; the flag is passed through
                // to uploadFiles.
                bool isSystemLogger = Object.Equals(
                    device.getParent<Vehicle>().SystemLogger,
                    device);
                var result = uploadFiles(connection, srcdestNames, view, downloadWillFormatPartition, isSystemLogger);
                if (result.IsFailure)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, Resources.strFTPDownloadFailed, device);
                }

                return result.IsSuccess;
            }
            finally
            {
                // Runs whether the upload succeeded or not, so temporary files from the builder
                // are removed either way; a failed delete only logs a warning.
                foreach (var file in files.Where(x => x.SourceFileIsTempFile))
                {
                    var deletionResult = IOOperation.SaveFileDelete(file.SourceFile);

                    if (!deletionResult.IsSuccess)
                    {
                        RcLogger.Warn(
                            logger,
                            $"{device} Unable to delete upload artifact {file}: {deletionResult.Message}");
                    }
                }

                // Restores the status text and empties the progress bar that the upload used.
                if (view != null)
                    view.ResetProgramStatusText(null, EventArgs.Empty);

                if (view != null)
                    view.SetupProgramStatusBar(0, 0);
            }
        }



        /// <summary>
        /// Replaces the contents of /upload with the given files. A missing local file is skipped
        /// with an error, but the first failed PutFile stops the loop and returns Failure.
        /// </summary>
        public CancelableSuccessFailureResult uploadFiles(IRemoteFileService.Connection connection, IDictionary<string, string> srcdestNames, IMainView statusReporter, bool downloadWillFormatPartition, bool isSystemLogger = false)
        {
            // The process working directory is restored afterwards, but only if that directory
            // still exists.
            string oldDir = System.Environment.CurrentDirectory;

            try
            {
                if (statusReporter != null && device != null)
                    statusReporter.UpdateProgramStatusText(string.Format(Resources.strDownloadingFilesMsg, device.Name), LogLevel.Message);

                // A failed directory change aborts before ClearCurrentDirectory deletes anything.
                if (!connection.ChangeDirectory("/upload"))
                    return CancelableSuccessFailureResult.Failure();
                // Every existing entry in /upload is removed first, so nothing from an earlier
                // configuration is left among the new files.
                connection.ClearCurrentDirectory();

                foreach (var source_dest in srcdestNames)
                {
                    if (File.Exists(source_dest.Key) == false)
                    {
                        //not every file has to exist (e.g. ecufiles/customerfiles)
                        RcLogger.Error(logger, string.Format("{0}: Error in uploadFiles: File for {1} ({2}) does not exist!", device, source_dest.Value, source_dest.Key));
                        continue;
                    }

                    // Files already uploaded stay in place when a later one fails, and the cleared
                    // contents are not restored.
                    if (!connection.PutFile(source_dest.Key, source_dest.Value))
                        return CancelableSuccessFailureResult.Failure();
                }

                // Lets the connection type send extra commands once all files are uploaded; for
                // SFTP this does nothing.
                connection.SendCustomCommandsAfterConfigurationUpload();


                return CancelableSuccessFailureResult.Success();
            }
            catch (Exception ex)
            {
                // Exceptions from clearing the directory or from the custom commands also end here
                // as Failure.
                RcLogger.Error(logger, string.Format("{0}: Exception while downloading file", device), ex);
                return CancelableSuccessFailureResult.Failure();
            }
            finally
            {
                if (Directory.Exists(oldDir))
                    System.Environment.CurrentDirectory = oldDir;
            }
        }
    }
}

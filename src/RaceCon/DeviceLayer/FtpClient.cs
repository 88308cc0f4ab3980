/*
 * Uses one FTPApiSocket command provider to move files to and from device partitions addressed as
 * "meas:" and "cfg:". uploadFiles connects and can clear the measurement partition, either after
 * asking the user or by using a stored answer. It then enters cfg: and, for the WinDCP user,
 * deletes the files named in the RcFiles.txt manifest or, without a manifest, every file. After
 * that it uploads each source and destination pair and sends flush commands. downloadFile and
 * removeFile each connect anonymously, enter cfg: and fetch or delete one file. The public methods
 * catch exceptions and report problems through logs and return values.
 */
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.DeviceLayer
{
    public sealed class FtpClient: IDisposable
    {
        /// <summary>
        /// Sent as the user name when asWINDCPUser is set; otherwise the login is "anonymous" with
        /// an empty password.
        /// </summary>
        internal const string mWinDCPUser = "WinDCP";
        /// <summary>
        /// The manifest on cfg: whose lines name device files; uploadFiles reads it to decide which
        /// files a WinDCP sync deletes.
        /// </summary>
        internal const string ConfigurationManifestFileName = "RcFiles.txt";

        /// <summary>
        /// One provider serves the whole lifetime of the client, and each public method calls
        /// Connect on it again before use.
        /// </summary>
        private readonly IFtpCommandProvider mFtp;


        public FtpClient()
        {
            mFtp = new FTPApiSocket();
        }

        /// <summary>
        /// Disposes the provider; the client cannot be used after this.
        /// </summary>
        public void Dispose()
        {
            mFtp.Dispose();
        }

        /// <summary>
        /// Deletes all measurement files in measurement partition
        /// </summary>
        /// <param name="device"></param>
        /// <param name="downloadWillFormatPartition"></param>
        /// <param name="isSystemLogger"></param>
        /// <returns>CancelableSuccessFailureResult</returns>
        private CancelableSuccessFailureResult HandleMeasuringPartition(BoxElement device, bool downloadWillFormatPartition, bool isSystemLogger)
        {
            // If the measurement partition cannot be entered, a warning is logged and Failure is
            // returned without asking the user.
            if(!mFtp.ChangeDirectory("meas:"))
            {
                var logMessage = Resources.strRecordingStorageAccessFailed;
                MessageModel.AddLogMessage(LogLevel.Warning, logMessage, device, false);
                return CancelableSuccessFailureResult.Failure();
            }
            var measFiles = this.mFtp.GetFiles();

            // An empty partition counts as already cleared, so no dialog is shown.
            if(measFiles.Count == 0)
            {
                var logMessage = Resources.strRecordingStorageCleared;
                MessageModel.AddLogMessage(LogLevel.Message, logMessage, device, false);
                return CancelableSuccessFailureResult.Success();
            }

            DialogResult dlgRes;

            // The dialog appears when asking is enabled or no answer is stored yet;
            // OverwriteMeasurements is nullable, and null means no stored answer.
            if(RcSettings.Default.AskOverwriteMeasurements || RcSettings.Default.OverwriteMeasurements == null)
            {
                var instruction = isSystemLogger ? Resources.strOverwriteDataSystemLoggerMainInstruction : Resources.strOverwriteDataMainInstruction;
                var content = isSystemLogger ? Resources.strOverwriteDataContentSystemLoggerContent : string.Format(Resources.strOverwriteDataContent, device.Name);
                dlgRes = TaskDialog.MessageBox(
                  TaskDialog.MainFormHandle,
                  Application.ProductName,
                  instruction,
                  content,
                  verificationText: Resources.strDontAsk,
                  mainIcon: SysIcons.Warning);

                // Cancel returns Cancelled, which uploadFiles passes back to its caller unchanged.
                if(dlgRes == DialogResult.Cancel)
                    return CancelableSuccessFailureResult.Cancelled();

                // The answer is stored, and ticking "don't ask" turns asking off, so later calls
                // take the else branch and reuse this answer.
                RcSettings.Default.OverwriteMeasurements = (dlgRes == DialogResult.Yes);
                RcSettings.Default.AskOverwriteMeasurements = !TaskDialog.VerificationChecked;
            }
            else
            {
                // The cast cannot see null here, because this branch runs only when
                // OverwriteMeasurements has a value.
                dlgRes = (bool)RcSettings.Default.OverwriteMeasurements ? DialogResult.Yes : DialogResult.No;
            }

            switch(dlgRes)
            {
                case DialogResult.Yes:
                    // DeleteFile results are not checked, so a file that fails to delete does not
                    // stop the upload.
                    foreach(var file in measFiles)
                        this.mFtp.DeleteFile(file);
                    break;
                case DialogResult.No:
                    // Keeping the files while the download formats the partition needs a separate
                    // OK/Cancel confirmation; Cancel returns Cancelled.
                    if(downloadWillFormatPartition)
                    {
                        dlgRes = TaskDialog.MessageBox(
                          TaskDialog.MainFormHandle,
                          Application.ProductName,
                          Resources.strFormatMeasPartitionMainInstruction,
                          Resources.strFormatMeasPartitionContent,
                          verificationText: string.Empty,
                          mainIcon: SysIcons.Warning,
                          buttons: TaskDialogButtons.OKCancel);
                        if(dlgRes == DialogResult.Cancel)
                            return CancelableSuccessFailureResult.Cancelled();
                    }
                    break;
                default:
                    // Any other dialog result throws; called from uploadFiles, the exception is
                    // caught there and turned into Failure.
                    throw new NotSupportedException(dlgRes.ToString());
            }

            // After the No branch with OK confirmed, dlgRes holds OK rather than Yes, so the
            // "cleared" message is logged only when files were deleted.
            if(dlgRes == DialogResult.Yes)
            {
                var logMessage = Resources.strRecordingStorageCleared;
                MessageModel.AddLogMessage(LogLevel.Message, logMessage, device, false);
            }
            return CancelableSuccessFailureResult.Success();
        }

        /// <summary>
        /// Upload files via ftp to device.
        /// </summary>
        /// <param name="ftpServerURI">URI to FTP server; devices are hardcoded to a passive FTP mode which requires a custom FTP implementation</param>
        /// <param name="srcdestNames">Dictionary file names ordered by their source (key) and destination (value) paths</param>
        /// <param name="deleteMeasurementFiles">Whether to delete all measurement files before downloading new files to the device</param>
        /// <param name="asWINDCPUser">Performs a partial sync</param>
        /// <param name="statusReporter"></param>
        /// <param name="downloadWillFormatPartition"></param>
        /// <param name="device"></param>
        /// <param name="isSystemLogger"></param>
        /// <returns>Download was successful</returns>
        public CancelableSuccessFailureResult uploadFiles(BoxElement device, string ftpServerURI, IDictionary<string, string> srcdestNames, bool deleteMeasurementFiles, bool asWINDCPUser, IMainView statusReporter, bool downloadWillFormatPartition, bool isSystemLogger = false)
        {
            // The process working directory is saved so that the finally block can restore it
            // however the upload ends.
            var curDir = Environment.CurrentDirectory;
            
            try
            {
                if(!this.mFtp.Connect(ftpServerURI, asWINDCPUser ? mWinDCPUser : "anonymous", ""))
                    return CancelableSuccessFailureResult.Failure();

                // The measurement partition is handled before the cfg: work, and a Cancelled or
                // Failure result stops the upload before any file is sent.
                if(deleteMeasurementFiles)
                {
                    statusReporter?.UpdateProgramStatusText(Resources.strPreparingDownload, LogLevel.Message);

                    var handlingSuccess = HandleMeasuringPartition(device, downloadWillFormatPartition, isSystemLogger);
                    if(!handlingSuccess.IsSuccess)
                        return handlingSuccess;
                }

                // The status text is sent only when both the reporter and the device are present.
                if(statusReporter != null && device != null)
                    statusReporter.UpdateProgramStatusText(string.Format(Resources.strDownloadingFilesMsg, device.Name), LogLevel.Message);

                // All later listing, deletion and upload steps run in the cfg: partition.
                if(!mFtp.ChangeDirectory("cfg:"))
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, Resources.strCfgPartitionChangeFailed, device, false);
                    return CancelableSuccessFailureResult.Failure();
                }

                var dirContents = mFtp.GetFiles();
                // The manifest check is an exact match on a name in the cfg: listing.
                bool rcFilesIsPartOfSync = dirContents.Contains(ConfigurationManifestFileName);
                if(asWINDCPUser) 
                {
                    if(rcFilesIsPartOfSync)
                    {
                        // In case of WINDCP partial sync clean up files that were defined as per file sync list
                        var tmpCfgManifestFilename = ApplicationPaths.GetTemporaryFile();
                        mFtp.GetFile(ConfigurationManifestFileName, tmpCfgManifestFilename);
                        // The manifest lines plus the manifest itself, kept only if present on the
                        // device; for example, a manifest listing a.xml and b.xml on a device
                        // holding a.xml and RcFiles.txt deletes a.xml and RcFiles.txt.
                        var filesDeviceDoesNotRecognize = File.ReadAllLines(tmpCfgManifestFilename).Append(ConfigurationManifestFileName).Where(dirContents.Contains);
                        // The first failed deletion logs an error and stops the upload with
                        // Failure, before any new file is sent.
                        foreach(var file in filesDeviceDoesNotRecognize)
                        {
                            if(!this.mFtp.DeleteFile(file))
                            {
                                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strUploadFtpErrorUnabletoDeleteRemoteFile, file), device, false);
                                return CancelableSuccessFailureResult.Failure();
                            }
                        }
                    }
                    else
                    {
                        // Delete all files == apparently a full sync in case no RcFiles.txt exists yet
                        foreach(var file in dirContents)
                        {
                            if(!this.mFtp.DeleteFile(file))
                            {
                                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strUploadFtpErrorUnabletoDeleteRemoteFile, file), device, false);
                                return CancelableSuccessFailureResult.Failure();
                            }
                        }
                    }
                }

                // A missing local file is logged and skipped, and a failed transfer stops the
                // upload with a failure result.
                foreach(KeyValuePair<string, string> entry in srcdestNames)
                {
                    if(!File.Exists(entry.Key))
                    {
                        RcLogger.Error(typeof(FtpClient), device.Name + ": Error in uploadFiles: File for " + entry.Value + " (" + entry.Key + ") does not exist!");
                        continue;
                    }
                    if(!this.mFtp.PutFile(entry.Key, entry.Value))
                    {
                        RcLogger.Error(typeof(FtpClient), "Error in uploadFiles: Transfer of " + entry.Key + " to " + entry.Value + " failed!");
                        return CancelableSuccessFailureResult.Failure();
                    }
                }

                const string CMD_FLUSH_FILE_SYTEM = "site bfsflush meas:";
                const string CMD_ADD_DIR_HOLES = "site bfsdirattrib meas: +D";
                // The flush commands are sent only if the directory-attribute command succeeds;
                // none of the three results affects the Success returned below.
                if(this.mFtp.SendCmd(CMD_ADD_DIR_HOLES))
                {
                    // Flush twice to make sure all data was written to flash
                    this.mFtp.SendCmd(CMD_FLUSH_FILE_SYTEM);
                    this.mFtp.SendCmd(CMD_FLUSH_FILE_SYTEM);
                }

                return CancelableSuccessFailureResult.Success();
            }
            catch(Exception ex)
            {
                // Any exception, including one thrown by HandleMeasuringPartition, ends the upload
                // with Failure.
                RcLogger.Error(typeof(FtpClient), device.Name + ": Exception while downloading to ftp", ex);
                return CancelableSuccessFailureResult.Failure();
            }
            finally
            {
                // The saved directory is restored only if it still exists, so an exception is not
                // raised inside finally.
                if(Directory.Exists(curDir))
                    Environment.CurrentDirectory = curDir;
            }
        }

        /// <summary>
        /// Download file via ftp from device.
        /// </summary>
        /// <param name="ftpServerURI"></param>
        /// <param name="fileName"></param>
        /// <returns>File name if the file is downloaded successfully, otherwise returns null.</returns>
        public string downloadFile(string ftpServerURI, string fileName)
        {
            // On success the caller receives the path of a local temporary file holding the device
            // file; every failure returns null.
            try
            {
                RcLogger.DebugFormat(this, "> starting FTP download from {0}", ftpServerURI);

                if(!this.mFtp.Connect(ftpServerURI, "anonymous", ""))
                {
                    RcLogger.ErrorFormat(this, Resources.strConnErr, ftpServerURI);
                    return null;
                }

                var nextDir = "cfg:";
                if(!this.mFtp.ChangeDirectory(nextDir))
                {
                    RcLogger.ErrorFormat(this, "Failed to change FTP dir to {0}", nextDir);
                    return null;
                }

                // Path.GetTempFileName creates an empty file on disk before the transfer fills it.
                string tempFileName = Path.GetTempFileName();
                if(!this.mFtp.GetFile(fileName, tempFileName))
                {
                    RcLogger.ErrorFormat(this, "Failed to get CRC file from {0} to local file {1}", fileName, tempFileName);
                    return null;
                }

                return tempFileName;
            }
            catch(Exception ex)
            {
                RcLogger.Error(this, "caught exception", ex);
                return null;
            }
            finally
            {
                // The closing debug entry is written on every path, including the early null
                // returns.
                RcLogger.Debug(this, "< finished FTP download");
            }
        }

        /// <summary>
        /// Removes file via ftp from device.
        /// </summary>
        /// <param name="ftpServerURI">URI to FTP server</param>
        /// <param name="fileName">File that should be deleted on device</param>
        /// <returns>True if the file was removed or is not on the device, otherwise false.</returns>
        public bool removeFile(string ftpServerURI, string fileName)
        {
            // A file missing from cfg: counts as removed, so true means the file is not on the
            // device afterwards.
            try
            {
                RcLogger.DebugFormat(this, "> starting FTP file remove from {0}", ftpServerURI);

                if(!this.mFtp.Connect(ftpServerURI, "anonymous", ""))
                {
                    RcLogger.ErrorFormat(this, Resources.strConnErr, ftpServerURI);
                    return false;
                }

                var nextDir = "cfg:";
                if(!this.mFtp.ChangeDirectory(nextDir))
                {
                    RcLogger.ErrorFormat(this, "Failed to change FTP dir to {0}", nextDir);
                    return false;
                }

                var dirContents = this.mFtp.GetFiles();
                // DeleteFile is attempted only when the exact name appears in the listing;
                // otherwise the method skips straight to returning true.
                if(dirContents.Contains(fileName) && !this.mFtp.DeleteFile(fileName))
                {
                    RcLogger.ErrorFormat(this, "Failed to remove file {0} from device", fileName);
                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                RcLogger.Error(this, "caught exception", ex);
                return false;
            }
            finally
            {
                RcLogger.Debug(this, "< finished FTP file remove");
            }
        }
    }
}

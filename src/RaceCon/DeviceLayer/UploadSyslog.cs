/*
 * Downloads diagnostic logs from an ECU into dstDir and reports the outcome as an
 * UploadErrorState, where null means no error. RunUpload checks licensing first and then takes one
 * of two paths. An SSH shell service fetches one debug-log archive and writes it as a .tar file.
 * Any other shell service saves and erases the crash dump and flushes the syslog; a separate file
 * service then lists and downloads each syslog file, optionally packing them into a timestamped
 * zip. Progress is reported as a percentage through the supplied callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.Model;
using RaceCon.Model.Devices;
using App.Properties;
using RaceCon.Licensing;

namespace RaceCon.DeviceLayer;

public static class UploadSyslog
{
    /// <summary>
    /// Success is encoded as an empty title, so IsSuccess depends only on ErrorTitle; an Error
    /// created with an empty title also counts as success.
    /// </summary>
    public struct UploadErrorState
    {
        public static UploadErrorState Error(string title, string message) => new(title, message);

        public static UploadErrorState Success => new(string.Empty, string.Empty);

        private UploadErrorState(string title, string message)
        {
            // Clears all fields first, so the struct is fully assigned before the two properties
            // are set.
            this = new UploadErrorState();
            ErrorTitle = title;
            ErrorMessage = message;
        }

        public string ErrorTitle { get; }
        public string ErrorMessage { get; }
        public bool IsSuccess => string.IsNullOrEmpty(ErrorTitle);
    }

    /// <summary>
    /// Checks that a path resolves inside baseDir; an empty baseDir means the current directory.
    /// Both paths are made absolute, and the comparison ignores case. The base gets a trailing
    /// separator so that a sibling such as "logs2" does not match base "logs". A remote name like
    /// "../x.txt" resolves to the parent of dstDir and is rejected.
    /// </summary>
    private static bool IsInsideDirectory(string baseDir, string path)
    {
        var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        var fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Connects and reads the debug log into memory with GetDbgLog, then writes it as
    /// Syslog_&lt;ecu&gt;_&lt;date&gt;_&lt;time&gt;.tar. Progress is reported as 0, 20 and 100. A
    /// connect error, a non-null error string or any exception becomes an error state. An empty log
    /// writes no file but still returns null.
    /// </summary>
    static UploadErrorState? UploadSyslogSSH(string ecuName, SshRemoteShellService rsh, string dstDir, Action<int> progressReporter)
    {
        var title = string.Format(Resources.strSLUpErr, ecuName);

        try
        {
            progressReporter(0);
            var connectResult = rsh.Connect();
            if (!connectResult.IsSuccess)
            {
                return UploadErrorState.Error(title, connectResult.ForceError());
            }
            progressReporter(20);

            var connection = (SshRemoteShellService.Connection)connectResult.Force();
            // The connection is disposed when the method leaves, including on the early error
            // return.
            using var _ = connection;
            {
                string? error = null;
                error = connection.GetDbgLog(out byte[] syslogData);
                if (error is not null)
                {
                    return UploadErrorState.Error(
                        title,
                        error
                    );
                }
                if (syslogData.Length > 0)
                {
                    var filePath = Path.Combine(dstDir,
                        $"Syslog_{ecuName}_{DateTime.Now:dd_MM_yy}_{DateTime.Now:HH_mm_ss}.tar");
                    File.WriteAllBytes(filePath, syslogData);
                    MessageModel.AddLogMessage(LogLevel.Message,
                        string.Format(Resources.strSLUpSuccess, 1, dstDir));
                }

                progressReporter(100);
                return null;
            }
        }
        catch (Exception exception)
        {
            return UploadErrorState.Error(title, exception.Message);
        }
    }

    /// <returns>Returns an error state if the upload failed, otherwise null.</returns>
    public static UploadErrorState? RunUpload(object? loggerSource, ProfetEcu profetEcu, IRemoteShellService remoteShellService, IRemoteFileService remoteFileService, Func<bool> isCancellationPending, Action<int> progressReporter, string ecuName, string dstDir, bool createZipFile)
    {
        //Check License
        if (!LicenseVerifier.LicenseProperties.IsMasterLicense)
        {
            // Without a master license, a throwaway instance of the ECU's device type is created
            // only to read LicenseIssueException; a non-null exception ends the upload with its
            // message as the title. Activator.CreateInstance needs a public parameterless
            // constructor on profetEcu.Type.
            var tempDevice = Activator.CreateInstance(profetEcu.Type) as Device;
            if (tempDevice != null)
            {
                var licenseException = tempDevice.LicenseIssueException;
                if (licenseException is not null)
                {
                    return UploadErrorState.Error(licenseException.Message, null);
                }
            }
        }

        // SSH shell services take the single-archive path and never use remoteFileService.
        if (remoteShellService is SshRemoteShellService rsh)
        {
            return UploadSyslogSSH(ecuName, rsh, dstDir, progressReporter);
        }
        var listSysLogFiles = new List<string>();
        var title = string.Format(Resources.strSLUpErr, ecuName);
        var messageDeviceError = "";
        var deviceConnected = false;
        // action names the current step, so the catch below logs where the shell phase failed.
        var action = "connecting to device";
        try
        {
            // Exceptions in this phase are only logged. The outcome depends on deviceConnected, so
            // a failure after connecting still continues to the file download.
            var rshConnectionResult = remoteShellService.Connect();
            if (rshConnectionResult.IsSuccess)
            {
                using var connection = rshConnectionResult.Force();
                deviceConnected = true;

                action = "getting crashdump";
                var crashDumpLines = connection.GetCrashDump();
                // The crash dump is saved as crashdump.txt only when it has lines, and is added to
                // the list so it is zipped with the syslogs.
                if (crashDumpLines.Count > 0)
                {
                    var filePath = Path.Combine(dstDir, "crashdump.txt");
                    using (var stream = new StreamWriter(filePath))
                    {
                        foreach (string crashDumpLine in connection.GetCrashDump())
                        {
                            stream.WriteLine(crashDumpLine);
                        }
                    }

                    listSysLogFiles.Add(filePath);
                }

                // Erase and flush run even when no crash dump was found.
                action = "erasing crashdump";
                connection.EraseCrashDump();

                action = "flushing syslog";
                connection.FlushSysLog();
            }
            else
            {
                messageDeviceError = rshConnectionResult.ForceError();
            }
        }
        catch (Exception exc)
        {
            RcLogger.Error(loggerSource, "An error occurred while " + action, exc);
        }

        // This error is returned only when connecting failed or threw; messageDeviceError stays
        // empty if it threw.
        if (!deviceConnected)
        {
            return UploadErrorState.Error(title, messageDeviceError);
        }

        var fileServiceResult = remoteFileService.Connect();

        if (!fileServiceResult.IsSuccess)
        {
            return UploadErrorState.Error(title, fileServiceResult.ForceError());
        }

        // The file connection is disposed at method end, after the finally block below has sent
        // the quit command.
        using var fileConnection = fileServiceResult.Force();
        try
        {
            // Change directory to syslog
            if (!fileConnection.ChangeToSyslogDirectory())
            {
                return UploadErrorState.Error(title, Resources.strSLUpCommErr);
            }

            // Get files
            var listAvailableFiles = fileConnection.GetFiles();
            for (var i = 0; i < listAvailableFiles.Count; i++)
            {
                var filename = listAvailableFiles[i];
                var pathAndFilename = Path.Combine(dstDir, filename);

                // Download file from device
                if (IsInsideDirectory(dstDir, pathAndFilename) && fileConnection.GetFile(filename, pathAndFilename))
                {
                    listSysLogFiles.Add(pathAndFilename);

                    // Update file time to support sorting by date
                    try
                    {
                        // Remote times are FILETIME values; a value of zero or less leaves the
                        // local timestamp unchanged.
                        var creationTime = fileConnection.GetCreationTime(filename);
                        var lastWriteTime = fileConnection.GetLastWriteTime(filename);

                        if (creationTime > 0)
                            File.SetCreationTime(pathAndFilename, DateTime.FromFileTime(creationTime));
                        if (lastWriteTime > 0)
                            File.SetLastWriteTime(pathAndFilename, DateTime.FromFileTime(lastWriteTime));
                    }
                    catch (Exception exc)
                    {
                        RcLogger.Error(loggerSource,
                            $"An error occurred while updating the file date and time of \"{pathAndFilename}\"", exc);
                    }
                }

                // Progress is the share of files processed: with 4 files it reports 25, 50, 75 and
                // 100. An empty listing never enters the loop, so there is no division by zero.
                progressReporter((i + 1) * 100 / listAvailableFiles.Count);

                // Cancellation returns null after the current file. The finally block still sends
                // quit, and no zip or summary message is produced.
                if (isCancellationPending())
                {
                    return null;
                }
            }
        }
        catch (Exception exc)
        {
            RcLogger.Error(loggerSource, "An error occurred while downloading the syslog file from the device.", exc);
        }
        finally
        {
            fileConnection.SendQuitCmdAndWait();
        }

        // Reports one of three outcomes: no files, loose files, or a zip named like the SSH
        // archive but with a .zip extension.
        if (listSysLogFiles.Count == 0)
        {
            MessageModel.AddLogMessage(LogLevel.Message,
                Resources.strSLUpErrFiles);
        }
        else if (createZipFile == false)
        {
            MessageModel.AddLogMessage(LogLevel.Message,
                string.Format(Resources.strSLUpSuccess, listSysLogFiles.Count, dstDir));
        }
        else
        {
            try
            {
                var sysLogZipName =
                    $"Syslog_{ecuName}_{DateTime.Now:dd_MM_yy}_{DateTime.Now:HH_mm_ss}.zip";

                var zipFile = new SafeZipFile(Path.Combine(dstDir, sysLogZipName));
                zipFile.AddFiles(listSysLogFiles, string.Empty);
                zipFile.Save();
                zipFile.Dispose();

                // Loose copies are deleted only after Save completes; an exception while zipping
                // is logged and the files stay in place.
                foreach (var logFile in listSysLogFiles)
                {
                    IOOperation.SaveFileDelete(logFile);
                }

                MessageModel.AddLogMessage(LogLevel.Message,
                                           string.Format(Resources.strSLUpZipped, sysLogZipName, dstDir));
            }
            catch (Exception exc)
            {
                RcLogger.Error(loggerSource, "Error while zipping the syslog download artifacts.", exc);
            }
        }

        // Null is returned whenever the file phase is reached, even if downloads or zipping failed
        // and were only logged.
        return null;
    }
}

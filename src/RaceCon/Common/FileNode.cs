/*
 * Copies each file in a local source directory whose name matches a pattern to a destination path
 * on the device over the remote file connection. For each match it switches to the destination's
 * partition when the destination names one, creates the destination path and changes into it. It
 * then uploads the file, optionally under a random name that is renamed to the real name
 * afterwards. Any failed step is logged and ends the node with false, and nothing already copied
 * is undone.
 */
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.DeviceLayer.FlashEcu;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace RaceCon.Common
{
    public enum FileAction
    {
        PutFile,
    }

    public class FileNode : FlashingNodeBase
    {
        private readonly FileAction mExecAction;
        private readonly Regex mPutFileRegex;
        private readonly int mTimeout;
        private readonly string mDestination;
        private readonly string mSource;
        private readonly FlashFirmware mFlashFirmware;
        private readonly bool mUseTempName;

        public FileNode(FileAction exec, string pattern, int timeout, string destination, string source, bool useTempName, FlashFirmware flashFirmware, int position)
            : base(position)
        {
            mExecAction = exec;
            mPutFileRegex = new Regex(pattern);
            mTimeout = timeout;
            mDestination = destination;
            mSource = source;
            mUseTempName = useTempName;
            mFlashFirmware = flashFirmware;
        }

        public override bool Execute()
        {
            var connection = mFlashFirmware.FlashProcess.RemoteFileServiceConnection;
            // Directory.GetFiles is not recursive, so only files directly inside mSource are
            // considered.
            foreach (string oldFile in Directory.GetFiles(mSource))
            {
                if (mExecAction == FileAction.PutFile)
                {
                    var fileName = Path.GetFileName(oldFile);

                    if (mPutFileRegex.IsMatch(fileName))
                    {
                        // With mUseTempName the upload lands under a random name, so the real file
                        // name appears on the device only after the whole file has been put and
                        // renamed.
                        var tempDestinationFilePath = mUseTempName ? Path.Combine(mDestination, Path.GetRandomFileName()) : Path.Combine(mDestination, fileName);
                        var sourceFilePath = Path.Combine(mSource, fileName);

                        if (mDestination.Contains(":"))
                        {
                            // The partition is the text before the first separator of either kind,
                            // so "C:/firmware" gives "C:".
                            var destinationPartition = mDestination.Substring(0, mDestination.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }));
                            // The current partition is cut from the connection's current directory
                            // in the same way, using the primary separator when present and
                            // otherwise the alternate one.
                            var currentPartition = connection.CurrentDirectory.Contains(Path.DirectorySeparatorChar.ToString()) ?
                                connection.CurrentDirectory.Substring(0, connection.CurrentDirectory.IndexOf(Path.DirectorySeparatorChar)) :
                                connection.CurrentDirectory.Substring(0, connection.CurrentDirectory.IndexOf(Path.AltDirectorySeparatorChar));
                            // The directory is changed only when the partitions differ, and a
                            // failed change ends the node.
                            if (!destinationPartition.Equals(currentPartition) && !connection.ChangeDirectory(destinationPartition))
                            {
                                RcLogger.ErrorFormat(this, "FTP Error: ChangeDirectory failed. FTP partition to change to: {0}", destinationPartition);
                                return false;
                            }
                        }

                        // Path creation and the change into the destination run again for every
                        // matching file, not once per node.
                        if (!connection.CreatePath(mDestination))
                        {
                            RcLogger.ErrorFormat(this, "FTP Error: CreatePath failed. FTP path tries to create: {0}", mDestination);
                            return false;
                        }

                        // Equality is exact string comparison, so a destination written
                        // differently from the current directory, for example with a trailing
                        // separator, still triggers a change.
                        if (!connection.CurrentDirectory.Equals(mDestination) && !connection.ChangeDirectory(mDestination))
                        {
                            RcLogger.ErrorFormat(this, "FTP Error: ChangeDirectory failed. FTP destination to change to: {0}", mDestination);
                            return false;
                        }

                        if (connection.PutFile(sourceFilePath, tempDestinationFilePath))
                        {
                            if (mUseTempName)
                            {
                                var destinationFilePath = Path.Combine(mDestination, fileName);
                                // A failed rename leaves the upload under its random name and
                                // fails the node.
                                if (!connection.RenameFile(tempDestinationFilePath, destinationFilePath))
                                {
                                    RcLogger.ErrorFormat(this, "Error renaming the file \"{0}\" to \"{1}\" on the device while flashing.", tempDestinationFilePath, destinationFilePath);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            RcLogger.ErrorFormat(this, "Error copying file to device at Flash: {0}", fileName);
                            return false;
                        }
                    }
                }
                else
                {
                    // An unsupported action is only logged, once per source file, and does not
                    // fail the node.
                    RcLogger.ErrorFormat(this, "FTP action {0} is not supported right now. FTP action has been ignored!", mExecAction);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the pattern text the regex was built from, which FilesNode quotes when a
        /// mandatory copy fails.
        /// </summary>
        public string Pattern => mPutFileRegex.ToString();
    }
}

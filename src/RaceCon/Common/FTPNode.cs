/*
 * A flashing step that copies files from a local folder to the device over the FTP connection held
 * by the firmware object it is given. Execute goes through every file in the source folder and
 * picks those whose names match the pattern. For each one it moves the FTP session to the
 * partition named at the start of the destination, creates the destination path, changes into it
 * and uploads the file, optionally under a random name that is then renamed. The first failing
 * step logs an error and returns false. Any action other than PutFile is logged and skipped for
 * each file.
 */
using RaceCon.DeviceLayer.FlashEcu;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;

namespace RaceCon.Common
{
    public class FTPNode : FlashingNodeBase
    {
        /// <summary>
        /// Only FTPAction.PutFile is carried out; any other value logs an error once per source
        /// file and uploads nothing.
        /// </summary>
        private readonly FTPAction mExecAction;
        /// <summary>
        /// Matched against the bare file name, not the full path, with IsMatch, so an unanchored
        /// pattern also matches inside names; for example "\.bin" matches "app.bin.old".
        /// </summary>
        private readonly Regex mPutFileRegex;
        private readonly int mTimeout;
        private readonly string mDestination;
        private readonly string mSource;
        private readonly FlashFTPFirmware mFlashFtpFirmware;
        /// <summary>
        /// When true, the file is uploaded under a name from Path.GetRandomFileName and renamed
        /// only after PutFile succeeds, so the real name exists on the device only for a completed
        /// transfer.
        /// </summary>
        private readonly bool mUseTempName;


        /// <summary>
        /// The regex is built here, so an invalid pattern throws ArgumentException at construction
        /// rather than during Execute.
        /// </summary>
        public FTPNode(FTPAction exec, string pattern, int timeout, string destination, string source, bool useTempName, FlashFTPFirmware flashFtpFirmware, int position) : base(position)
        {
            this.mExecAction = exec;
            this.mPutFileRegex = new Regex(pattern);
            this.mTimeout = timeout;
            this.mDestination = destination;
            this.mSource = source;
            this.mUseTempName = useTempName;
            this.mFlashFtpFirmware = flashFtpFirmware;
        }

        /// <summary>
        /// Executes the content of this FTPNode.
        /// </summary>
        /// <returns>Flash operation was successful</returns>
        public override bool Execute()
        {
            // All directory state used below lives on this shared FTP object, so each
            // ChangeDirectory call alters the starting point for the next file and for any later
            // node using the same firmware object.
            var ftp = this.mFlashFtpFirmware.FtpEcu.Ftp;

            // Directory.GetFiles returns full paths, and an empty folder skips the loop so Execute
            // returns true; a missing folder throws, and this method does not catch it.
            foreach(var file in Directory.GetFiles(this.mSource))
            {
                if(this.mExecAction == FTPAction.PutFile)
                {
                    var filename = Path.GetFileName(file);
                    if(!this.mPutFileRegex.IsMatch(filename))
                        continue;

                    // With a temporary name the destination becomes, for example,
                    // destination\x3k2j.q1w instead of destination\app.bin; the real name is
                    // applied by the rename further down.
                    var destFile = this.mUseTempName ? Path.Combine(this.mDestination, Path.GetRandomFileName()) : Path.Combine(this.mDestination, filename);
                    var sourceFile = Path.Combine(this.mSource, filename);

                    // The destination must contain a directory separator of either kind, otherwise
                    // IndexOfAny returns -1 and Substring throws; for example "a\b" yields the partition "a".
                    var requestedFtpDisk = this.mDestination.Substring(0, this.mDestination.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }));
                    // The current partition is the part of CurrentDirectory before the first
                    // primary separator, or failing that before the first alternate one; for
                    // example "cfg:\fw" gives "cfg:". If neither separator is present, IndexOf
                    // returns -1 and Substring throws.
                    var currentFtpDisk = ftp.CurrentDirectory.Contains(Path.DirectorySeparatorChar.ToString()) ? ftp.CurrentDirectory.Substring(0, ftp.CurrentDirectory.IndexOf(Path.DirectorySeparatorChar)) : ftp.CurrentDirectory.Substring(0, ftp.CurrentDirectory.IndexOf(Path.AltDirectorySeparatorChar));
                    // Short-circuiting means ChangeDirectory is called only when the partitions
                    // differ.
                    if(!requestedFtpDisk.Equals(currentFtpDisk) && !ftp.ChangeDirectory(requestedFtpDisk))
                    {
                        RcLogger.ErrorFormat(this, "FTP Error: ChangeDirectory failed. FTP partition to change to: {0}", requestedFtpDisk);
                        return false;
                    }

                    // CreatePath runs again for every matching file, so its success is needed on
                    // each pass and not just the first.
                    if(!ftp.CreatePath(this.mDestination))
                    {
                        RcLogger.ErrorFormat(this, "FTP Error: CreatePath failed. FTP path tries to create: {0}", this.mDestination);
                        return false;
                    }

                    // This compares the exact strings, so a listing that differs only in the
                    // trailing separator or in letter case still triggers a ChangeDirectory.
                    if(!ftp.CurrentDirectory.Equals(this.mDestination) && !ftp.ChangeDirectory(this.mDestination))
                    {
                        RcLogger.ErrorFormat(this, "FTP Error: ChangeDirectory failed. FTP destination to change to: {0}", this.mDestination);
                        return false;
                    }

                    if(ftp.PutFile(sourceFile, destFile))
                    {
                        if(this.mUseTempName)
                        {
                            var targetFilePath = Path.Combine(this.mDestination, filename);
                            // If the rename fails, the uploaded data stays on the device under the
                            // random name and the step returns false.
                            if(!ftp.RenameFile(destFile, targetFilePath))
                            {
                                RcLogger.ErrorFormat(this, "Error renaming the file \"{0}\" to \"{1}\" on the device while flashing.", destFile, targetFilePath);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        RcLogger.ErrorFormat(this, "Error copying file to device at Flash: {0}", filename);
                        return false;
                    }
                }
                else
                    RcLogger.ErrorFormat(this, "FTP action {0} is not supported right now. FTP action has been ignored!", this.mExecAction);
            }

            // True means every matching file was uploaded and, when needed, renamed; it is also
            // returned when no file matched or the action was not PutFile.
            return true;
        }


        /// <summary>
        /// Pattern returns the source text the regex was built from.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Reviewed."), SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reviewed.")]
        public string Pattern => this.mPutFileRegex.ToString();
    }
}

/*
 * Runs one-shot anonymous FTP operations against a Powerbox device: listing a directory,
 * downloading one or several files, uploading a file and deleting one or several files. Each
 * method first validates its arguments and throws for missing ones. It then creates its own
 * FtpClient, connects with the anonymous credentials, changes into the given directory and
 * performs the operation, so no connection is shared between calls. Failures after validation are
 * caught and reported as false, or as null for listing, rather than thrown, and each client that
 * was created is disconnected in a finally block. Multi-file downloads report progress through a
 * static event, and ShowFtpManager chains a connection dialog into the manager dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace NORREFEN.Data.PowerboxManagement.Ftp
{
    /// <summary>
    /// Zentrale ftp-klasse
    /// </summary>
    public static class FtpFileManagement
    {
        /// <summary>
        /// Standardbenutzer für anonymes login.
        /// </summary>
        public const string AnonymousCredentialsUser = "anonymous";

        /// <summary>
        /// Standardpasswort für anonymes login.
        /// </summary>
        public const string AnonymousCredentialsPassword = "anonymous@anonymous.org";

        /// <summary>
        /// Remote-Verzeichnis mit den Konfigurationsdaten.
        /// </summary>
        public const string ConfigRemoteDirectory = "cfg:";

        /// <summary>
        /// Tritt ein, wenn sich der Fortschritt einer Dateiübertragung geändert hat.
        /// </summary>
        public static event EventHandler<ProgressChangedEventArgs> DownloadFiles_ProgressChanged;

        /// <summary>
        /// Das angegebene Verzeichnis wird ausgelesen
        /// und die enthaltenen Dateien werden zurückgegeben.
        /// </summary>
        /// <param name="host">Remote host.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        public static string[] ListFiles(string host, string dir)
        {
            // Null and empty strings are both rejected with ArgumentNullException; these throws
            // happen before the try block, so they reach the caller instead of becoming a null
            // result.
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }

            // fc stays null until construction succeeds, which the finally block relies on to skip
            // disconnecting a client that never existed.
            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);

                // The listing is converted to a string array; any exception from connecting,
                // changing directory or listing is swallowed and yields null rather than an empty
                // array, so callers must check for null.
                return (string[]) fc.ListFiles().ToArray(typeof (string));
            }
            catch
            {
                return null;
            }
            finally
            {
                // Runs on success and on failure alike, so a client created before an exception is
                // still disconnected.
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Die angegebene Datei wird vom Powerbox-Device heruntergeladen.
        /// </summary>
        /// <param name="host">Powerbox-Device Hostname.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        /// <param name="remoteFile">Remote Datei.</param>
        /// <param name="localFile">Lokale Datei.</param>
        public static bool DownloadFile(string host, string dir, string remoteFile, string localFile)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }
            if (string.IsNullOrEmpty(remoteFile))
            {
                throw new ArgumentNullException("remoteFile");
            }
            if (string.IsNullOrEmpty(localFile))
            {
                throw new ArgumentNullException("localFile");
            }

            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);
                fc.OpenDownload(remoteFile, localFile);
                // DoDownload is called repeatedly until it returns 0, which ends the transfer; the
                // loop body is empty, so the call blocks the calling thread for the whole
                // download.
                while (fc.DoDownload() != 0)
                {
                    // wait ..
                }
                return (true);
            }
            catch
            {
                // Any failure after argument validation, such as a missing remote file or an
                // unwritable local path, is reported as false.
                return (false);
            }
            finally
            {
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Die angegebenen Dateien werden vom Powerbox-Device heruntergeladen.
        /// </summary>
        /// <param name="host">Powerbox-Device Hostname.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        /// <param name="remoteFiles">Remote Dateien.</param>
        /// <param name="localFiles">Lokale Dateien.</param>
        public static bool DownloadFiles(string host, string dir, string[] remoteFiles, string[] localFiles)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }
            if (remoteFiles == null)
            {
                throw new ArgumentNullException("remoteFiles");
            }
            if (localFiles == null)
            {
                throw new ArgumentNullException("localFiles");
            }

            // Remote and local names are paired by index, so both arrays must have the same
            // length; two empty arrays pass, connect, transfer nothing and return true without
            // raising the event.
            if (remoteFiles.Length != localFiles.Length)
            {
                throw new ArgumentOutOfRangeException("localFiles", "Count of remote files and local files doesn´t match.");
            }

            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);
                // All files share one connection; if any download throws, the loop stops, later
                // files are not fetched, files already written stay on disk and the method returns
                // false.
                for (int i = 0; i < remoteFiles.Length; i++)
                {
                    fc.OpenDownload(remoteFiles[i], localFiles[i]);
                    // After each completed file the event fires with null as sender and 100 /
                    // count * i, using the zero-based index: with 4 files it reports 0, 25, 50 and
                    // 75, so no event carries 100.
                    while (fc.DoDownload() != 0)
                    {
                        // wait ..
                    }

                    // Event triggern
                    DownloadFiles_ProgressChanged?.Invoke(null, new ProgressChangedEventArgs((int) (100f / remoteFiles.Length * i)));
                }
                return (true);
            }
            catch
            {
                return (false);
            }
            finally
            {
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Die angegebene Datei wird zum Powerbox-Device transferiert.
        /// </summary>
        /// <param name="host">Powerbox-Device Hostname.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        /// <param name="remoteFile">Remote Datei.</param>
        /// <param name="localFile">Lokale Datei.</param>
        public static bool UploadFile(string host, string dir, string remoteFile, string localFile)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }
            if (string.IsNullOrEmpty(remoteFile))
            {
                throw new ArgumentNullException("remoteFile");
            }
            if (string.IsNullOrEmpty(localFile))
            {
                throw new ArgumentNullException("localFile");
            }

            // The local file is checked before any connection is opened, so a missing source
            // throws FileNotFoundException instead of returning false.
            if (!File.Exists(localFile))
            {
                throw new FileNotFoundException("File not found.", localFile);
            }

            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);
                // OpenUpload takes the local path first and the remote name second, the reverse of
                // OpenDownload's argument order.
                fc.OpenUpload(localFile, remoteFile);
                // Blocks until DoUpload returns 0, in the same way as the download loop.
                while (fc.DoUpload() != 0)
                {
                    // wait ..
                }
                return (true);
            }
            catch
            {
                return (false);
            }
            finally
            {
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Die angegebene Datei wird auf dem Powerbox-Device gelöscht.
        /// </summary>
        /// <param name="host">Powerbox-Device Hostname.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        /// <param name="remoteFile">Remote Datei.</param>
        public static bool DeleteFile(string host, string dir, string remoteFile)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }
            if (string.IsNullOrEmpty(remoteFile))
            {
                throw new ArgumentNullException("remoteFile");
            }

            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);
                fc.RemoveFile(remoteFile);
                return (true);
            }
            catch (Exception excp)
            {
                // An exception whose message is exactly this reply text, compared ordinally
                // including the trailing carriage return, counts as success, so deleting an
                // already absent file returns true; any other message, including one from a failed
                // connect or directory change, returns false.
                if (string.Compare(excp.Message, "550 errno = 0\r", StringComparison.Ordinal) == 0)
                {
                    // if file not found
                    return (true);
                }
                return (false);
            }
            finally
            {
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Die angegebenen Dateien werden auf dem Powerbox-Device gelöscht.
        /// </summary>
        /// <param name="host">Powerbox-Device Hostname.</param>
        /// <param name="dir">Remote Verzeichnis.</param>
        /// <param name="remoteFiles">Remote Dateien.</param>
        public static bool DeleteFiles(string host, string dir, string[] remoteFiles)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException("host");
            }
            if (string.IsNullOrEmpty(dir))
            {
                throw new ArgumentNullException("dir");
            }
            if (remoteFiles == null)
            {
                throw new ArgumentNullException("remoteFiles");
            }

            FtpClient fc = null;
            try
            {
                fc = new FtpClient();
                fc.Connect(host, AnonymousCredentialsUser, AnonymousCredentialsPassword);
                fc.ChangeDir(dir);
                var state = true;
                for (int i = 0; i < remoteFiles.Length; i++)
                {
                    // Each removal has its own try, so one failed delete does not stop the
                    // remaining files from being processed.
                    try
                    {
                        fc.RemoveFile(remoteFiles[i]);
                    }
                    catch (Exception excp)
                    {
                        if (string.Compare(excp.Message, "550 errno = 0\r", StringComparison.Ordinal) == 0)
                        {
                            // if file not found
                        }
                        else
                        {
                            // Only messages other than the not-found reply mark the batch as
                            // failed; the result is true when every file was deleted or already
                            // absent, and also for an empty array.
                            state = false;
                        }
                    }
                }
                return (state);
            }
            catch
            {
                // Reached when connecting or changing directory fails, before any file is
                // attempted.
                return (false);
            }
            finally
            {
                if (fc != null)
                {
                    fc.Disconnect();
                    fc = null;
                }
            }
        }

        /// <summary>
        /// Fragt die Geräteadresse ab und zeigt den FTP-Manager für das Powerbox-Device an.
        /// </summary>
        public static void ShowFtpManager(IWin32Window owner)
        {
            // The address is copied out before the first dialog is disposed; if that dialog closes
            // with anything but OK, the manager is never shown.
            string host = null;
            using (var frm = new FormConnectionDetails())
            {
                if (frm.ShowDialog(owner) != DialogResult.OK)
                {
                    return;
                }
                host = frm.DeviceAddress;
            }

            using (var frm = new FormFtpManager())
            {
                frm.DeviceAddress = host;
                // Shown modally to the same owner, so the call returns only after the manager
                // closes.
                frm.ShowDialog(owner);
            }
        }
    }

    /// <summary>
    /// Gibt die Infos zum aktuellen Fortschritt preis.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="progressPercent">Fortschritt in Prozent.</param>
        public ProgressChangedEventArgs(int progressPercent)
        {
            // The percentage is stored as given, with no range check; the property is get-only, so
            // each instance is fixed after construction.
            ProgressPercent = progressPercent;
        }

        /// <summary>
        /// Fortschritt in Prozent.
        /// </summary>
        public int ProgressPercent { get; }
    }
}

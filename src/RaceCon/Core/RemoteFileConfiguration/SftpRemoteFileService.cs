/*
 * Implements the remote file service over SFTP using SSH.NET. Connect builds connection info for
 * port 22 with keyboard-interactive and password authentication, connects an SftpClient and wraps
 * it in the private Connection class. Connection failures become an error result that carries the
 * exception message. Each Connection operation turns backslashes into forward slashes before
 * calling the client. Most operations log exceptions and return false. The Connection owns the
 * client and disposes it, and the clone and syslog operations throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model.Devices;
using RaceCon.Model;
using System.IO;
using Renci.SshNet.Common;

namespace RaceCon.Core.RemoteFileConfiguration
{
    public class SftpRemoteFileService : IRemoteFileService
    {
        /// <summary>
        /// Host for every connection this service opens; the port is fixed at 22.
        /// </summary>
        private string mIpAddress;

        public SftpRemoteFileService(string IpAddress)
        {
            mIpAddress = IpAddress;
        }

        public RaceCon.Common.Result<IRemoteFileService.Connection, string> Connect()
        {
            // Connects with the default username.
            return Connect("racer");
        }

        public Common.Result<IRemoteFileService.Connection, string> Connect(string username)
        {
            try
            {
                var keyboardAuthenticationMethod = new Renci.SshNet.KeyboardInteractiveAuthenticationMethod(username);
                // Answers every prompt the server sends with the same fixed response.
                keyboardAuthenticationMethod.AuthenticationPrompt += (sender, args) =>
                {
                    foreach (Renci.SshNet.Common.AuthenticationPrompt prompt in args.Prompts)
                    {
                        prompt.Response = "";
                    }
                };
                // Both authentication methods use the same username.
                Renci.SshNet.ConnectionInfo connectionInfo = 
                    new Renci.SshNet.ConnectionInfo(mIpAddress, 22, username, keyboardAuthenticationMethod, new Renci.SshNet.PasswordAuthenticationMethod(username, ""));
                var client = new Renci.SshNet.SftpClient(connectionInfo);
                // Throws on an unreachable host or rejected login; the catch turns that into an
                // error result.
                client.Connect();
                // Returning the Connection relies on an implicit conversion from the success value
                // to the Result type.
                return new Connection(client);
            }
            catch (Exception ex)
            {
                return Common.Result<IRemoteFileService.Connection, string>.Error(ex.Message);
            }
        }


        /// <summary>
        /// Wraps one connected client. The server-side working directory is the state that
        /// ChangeDirectory, GetFiles and ClearCurrentDirectory share.
        /// </summary>
        private class Connection : IRemoteFileService.Connection
        {
            private Renci.SshNet.SftpClient mClient;

            public Connection(Renci.SshNet.SftpClient Client) { mClient = Client; }

            public string CurrentDirectory { get { return mClient.WorkingDirectory; } }

            public void Dispose()
            {
                mClient.Dispose();
            }

            public bool ChangeDirectory(string directory)
            {
                directory = directory.Replace("\\", "/");

                try
                {
                    mClient.ChangeDirectory(directory);
                    // Success also requires the working directory reported afterwards to match the
                    // requested string exactly, so "/upload" matches but a differently spelled
                    // path returns false.
                    return CurrentDirectory == directory;
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not change directory to " + directory, ex);
                    return false;
                }
            }

            bool IRemoteFileService.Connection.CreatePath(string path)
            {
                path = path.Replace("\\", "/");

                try
                {
                    // An existing path counts as success without being touched.
                    if (!mClient.Exists(path))
                    {
                        mClient.CreateDirectory(path);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not create directory " + path, ex);
                    return false;
                }
            }

            List<string> IRemoteFileService.Connection.GetFiles()
            {
                // Unlike most members, this lets client exceptions propagate to the caller.
                return mClient.ListDirectory(CurrentDirectory).Select((entry) => entry.Name).ToList();
            }

            bool IRemoteFileService.Connection.GetFile(string remoteFile, string localFile)
            {
                remoteFile = remoteFile.Replace("\\", "/");

                try
                {
                    // File.Create truncates any existing local file, so a failed download can
                    // leave it empty or partial.
                    using (var stream = File.Create(localFile))
                    {
                        mClient.DownloadFile(remoteFile, stream);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not download file " + remoteFile + " to " + localFile, ex);
                    return false;
                }
            }

            bool IRemoteFileService.Connection.DeleteFile(string fileName)
            {
                fileName = fileName.Replace("\\", "/");

                try
                {
                    mClient.DeleteFile(fileName);
                    return true;
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not delete file " + fileName, ex);
                    return false;
                }
            }

            bool IRemoteFileService.Connection.PutFile(string localFile, string remoteFile, short permissions)
            {
                remoteFile = remoteFile.Replace("\\", "/");

                RcLogger.Debug(this, mClient.ConnectionInfo.Host + ": Put file '" + localFile + "' to '" + remoteFile + "'");

                try
                {
                    using (var stream = File.OpenRead(localFile))
                    {
                        mClient.UploadFile(stream, remoteFile);
                        // A permissions value of 0 skips the change and keeps whatever mode the
                        // server assigned.
                        if (permissions != 0)
                        {
                            mClient.ChangePermissions(remoteFile, permissions);
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not upload file " + localFile + " to " + remoteFile, ex);
                    return false;
                }
            }

            void IRemoteFileService.Connection.SendCustomCommandsAfterConfigurationUpload()
            {
                //not everything further to upload after configuration upload
            }

            /// <summary>
            /// Only disconnects; the client is still released by Dispose.
            /// </summary>
            bool IRemoteFileService.Connection.SendQuitCmdAndWait()
            {
                mClient.Disconnect();
                return true;
            }

            bool IRemoteFileService.Connection.RenameFile(string oldName, string newName)
            {
                oldName = oldName.Replace("\\", "/");
                newName = newName.Replace("\\", "/");

                try
                {
                    mClient.RenameFile(oldName, newName);
                    return true;
                }
                catch(Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not rename file " + oldName + " to " + newName, ex);
                    return false;
                }
            }

            /// <summary>
            /// Uses the last write time because no creation time is read here.
            /// </summary>
            long IRemoteFileService.Connection.GetCreationTime(string remoteFileName)
            {
                return GetLastWriteTime(remoteFileName.Replace("\\", "/"));
            }

            public long GetLastWriteTime(string remoteFileName)
            {
                var lastWriteTime = mClient.GetLastWriteTime(remoteFileName.Replace("\\", "/"));
                // ToFileTime gives Windows file-time ticks of 100 nanoseconds since 1601 UTC.
                return lastWriteTime.ToFileTime();
            }

            bool IRemoteFileService.Connection.ChangeToRecordingDirectory()
            {
                // There is no separate recording directory, so the working directory stays as it
                // is.
                return true;
            }

            void IRemoteFileService.Connection.ClearCurrentDirectory()
            {
                // Deletes only the entries directly inside the current directory; exceptions are
                // not caught here, and in uploadFiles they end as Failure.
                foreach (var entry in mClient.ListDirectory(CurrentDirectory))
                {
                    if (entry.IsDirectory)
                    {
                        // The listing can contain the "." and ".." entries, which name the
                        // directory itself and its parent, so they are skipped.
                        if(entry.Name != "." && entry.Name != "..")
                        {
                            RcLogger.Debug(this, mClient.ConnectionInfo.Host + ": Deleting dir " + entry.FullName);
                            mClient.DeleteDirectory(entry.FullName);
                        }
                    }
                    else
                    {
                        RcLogger.Debug(this, mClient.ConnectionInfo.Host + ": Deleting file " + entry.FullName);
                        mClient.DeleteFile(entry.FullName);
                    }
                }
            }

            public bool ChangeToConfigurationDirectory()
            {
                try
                {
                    // Uses a fixed path and, unlike ChangeDirectory, does not compare the
                    // resulting working directory.
                    mClient.ChangeDirectory("/cfg");
                    return true;
                }
                catch(Exception ex)
                {
                    RcLogger.Error(this, mClient.ConnectionInfo.Host + ": Could not change to configuration directory (/cfg)", ex);
                    return false;
                }
            }

            public bool ChangeToSyslogDirectory()
            {
                // Syslog access is not available on this connection; callers get an
                // InvalidOperationException.
                throw new InvalidOperationException();
            }

            public void CloneExtract(SafeZipFile archive, Action<int, GuiLayer.CloneStatus> progressReportCallback)
            {
                throw new InvalidOperationException();
            }

            public Result<Unit, (string, string)> CloneApply(SafeZipFile archive, GuiLayer.CloneData cloneData, Action<int, GuiLayer.CloneStatus> progressReportCallback)
            {
                throw new NotSupportedException();
            }
        }
    }
}

/*
 * Installs firmware on a device over a remote shell connection and a remote file connection, and
 * reports progress and failures through FlashFirmware instead of throwing. Connect opens only the
 * shell connection, and Run depends on it. If that connection lists supported commands, Run
 * extracts the installer archive from the unpacked package and sends the script and signature
 * streams to coreupdate in a single call. Otherwise Run opens the file connection, empties
 * /upload, reads the free space, and executes a list of extract, upload and shell steps in order.
 * The UnpackPST instance must already be unpacked, because every package path is resolved under
 * its RandDir.
 */
using System;
using ICSharpCode.SharpZipLib.Tar;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Core.RemoteFileConfiguration;

namespace RaceCon.DeviceLayer.FlashEcu
{
    internal class FlashProcessPPM4 : IFlashProcess
    {
        private readonly IRemoteFileService RemoteFileService;
        private readonly IRemoteShellService RemoteShellService;
        /// <summary>
        /// This field is not readonly because Run replaces a null value with the default step list.
        /// </summary>
        private FlashingRoot.FlashingNode FlashingNode;
        private readonly FlashFirmware FlashFirmware;
        private readonly UnpackPST Pst;

        public IRemoteFileService.Connection RemoteFileServiceConnection { get; private set; }

        public IRemoteShellService.Connection RemoteShellServiceConnection { get; private set; }

        internal FlashProcessPPM4(FlashFirmware flashFirmware, UnpackPST pst, IRemoteFileService remoteFileService, IRemoteShellService remoteShellService, FlashingRoot.FlashingNode flashingNode)
        {
            this.RemoteFileService = remoteFileService;
            this.RemoteShellService = remoteShellService;
            this.Pst = pst;
            this.FlashFirmware = flashFirmware;
            this.FlashingNode = flashingNode;
        }

        /// <summary>
        /// The quit command is wrapped in an empty catch so that a failed quit still lets both
        /// connections be disposed. Setting them to null makes a second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.RemoteFileServiceConnection?.SendQuitCmdAndWait();
            }
            catch
            { }
            this.RemoteFileServiceConnection?.Dispose();
            this.RemoteFileServiceConnection = null;

            this.RemoteShellServiceConnection?.Dispose();
            this.RemoteShellServiceConnection = null;
        }

        /// <summary>
        /// Any connections left from an earlier Connect are disposed before a new shell connection
        /// opens. The file connection is opened later, by Run.
        /// </summary>
        public void Connect()
        {
            this.RemoteShellServiceConnection?.Dispose();

            this.RemoteFileServiceConnection?.Dispose();

            var result_remote_shell = RemoteShellService.Connect();
            if (!result_remote_shell.IsSuccess)
                throw new Exception("Remote shell service connection failed: " + result_remote_shell.ForceError());

            // The connection is cast to the SSH type because Run reads SSH-specific members such
            // as SupportedCmds and coreupdate.
            RemoteShellServiceConnection = (SshRemoteShellService.Connection)result_remote_shell.Force();
        }

        public virtual void Run()
        {
            // The cast throws if Connect was not called first or if it produced a different
            // connection type.
            var sshrsc = (SshRemoteShellService.Connection)RemoteShellServiceConnection;

            // When the device lists any supported commands, this branch is the whole flash. It
            // returns in every case, so the step-based path below never runs after it.
            if (sshrsc.SupportedCmds.Count > 0)
            {
                try
                {
                    var file_path = Pst.CheckPSTFile("upload/installer");

                    using (System.IO.FileStream fs = new System.IO.FileStream(file_path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (TarArchive tarArchive = TarArchive.CreateInputTarArchive(fs))
                    {
                        var output_dir = System.IO.Path.Combine(Pst.RandDir, "upload");
                        tarArchive.ExtractContents(output_dir);

                        using (System.IO.FileStream fs_deb = new System.IO.FileStream(output_dir+ "\\installer.sh", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        using (System.IO.FileStream fs_sig = new System.IO.FileStream(output_dir + "\\installer.sig", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            // A non-null string from coreupdate is treated as the error text.
                            // Throwing it routes the error into the catch below.
                            var retStr = sshrsc.coreupdate(fs_deb, fs_sig);
                            if (retStr != null)
                            {
                                throw new Exception(retStr);
                            }
                            FlashFirmware.SendState(FlashFirmware.StatusId.FINISHED, 100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from this branch, including a missing installer from CheckPSTFile,
                    // are reported here rather than thrown to the caller.
                    FlashFirmware.SendError("coreupdate failed", ex.Message, null);
                }
                return;
            }

            // cleaning upload dir
            try
            {
                var result_remote_file = RemoteFileService.Connect();
                if (!result_remote_file.IsSuccess)
                    throw new Exception("Remote file service connection failed: " + result_remote_file.ForceError());

                // The file connection is stored in the property so that the upload handler and
                // Dispose can both use it.
                RemoteFileServiceConnection = result_remote_file.Force();

                if (!RemoteFileServiceConnection.ChangeDirectory("/upload"))
                    throw new Exception("Change to /upload directory failed.");
                // The directory is emptied before uploading. If this fails, Run stops before
                // anything is transferred.
                RemoteFileServiceConnection.ClearCurrentDirectory();
            }
            catch (Exception ex)
            {
                FlashFirmware.SendError("Cleaning /upload directory failed", "/upload directory could not be cleaned before flashing.", ex.Message);
                return;
            }

            // check available space on device
            var freeSpaceResult = RemoteShellServiceConnection.GetFreeSpace();
            if (!freeSpaceResult.IsSuccess)
            {
                FlashFirmware.SendError("Checking free space failed", "Could not check free space on the device.", freeSpaceResult.ForceError());
                return;
            }
            // availableSpace is a running budget. Each successful upload subtracts its file size,
            // so every later file is checked against what is left.
            var availableSpace = freeSpaceResult.Force();

            //Build FlashingNode if not already built
            if(FlashingNode == null)
            {
                // This default sequence runs in order. It extracts the installer archive, uploads
                // the script and signature it contains, then runs coreupdate on the device.
                var nodes = new FlashingRoot.PPM4FlashNode[]
                {
                    new FlashingRoot.ExtractTar { Source = "upload/installer", Destination = "upload" },
                    new FlashingRoot.PutFile { Source = "upload/installer.sh", Destination = "installer.sh", Permissions = 755 },  //INSTALLER,
                    new FlashingRoot.PutFile { Source = "upload/installer.sig", Destination = "installer.sig" },  //INSTALLER SIGNATURE,
                    new FlashingRoot.SSH { Exec = "coreupdate" },
                };
                FlashingNode = new FlashingRoot.FlashingNode();
                foreach (var node in nodes)
                    FlashingNode.PPM4FlashNodes.Add(node);
            }

            //Run FlashingNodes
            var failed = false;
            // Execute receives three handlers, one each for upload, shell and extraction steps.
            // The upload and extraction handlers report their own errors and set failed, and this
            // check then stops the loop before the next step.
            foreach(var node in FlashingNode.PPM4FlashNodes)
            {
                if (failed)
                    break;
                node.Execute(putFile =>
                {
                    try
                    {
                        //check if all bytes are available
                        string file_path = Pst.CheckPSTFile(putFile.Source);
                        long fileSize = new System.IO.FileInfo(file_path).Length;
                        // For example, with 1000 bytes available, a 600-byte file is uploaded and
                        // 400 remain. A following 500-byte file exceeds 400, so it is reported and
                        // no later step runs.
                        if (fileSize > availableSpace)
                        {
                            FlashFirmware.SendError("Not enough free space",
                                "Not enough free space on the device for " + putFile.Destination + ". " +
                                string.Format("Required: {0} bytes, available: {1} bytes.", fileSize, availableSpace), null);
                            failed = true;
                            return;
                        }

                        if (!RemoteFileServiceConnection.PutFile(file_path, putFile.Destination, putFile.Permissions))
                            throw new Exception("Upload of " + putFile.Destination + " did not succeed.");
                        availableSpace -= fileSize;
                    }
                    catch (Exception ex)
                    {
                        FlashFirmware.SendError("Transferring " + putFile.Destination + " failed", "Transferring " + putFile.Destination + " failed", ex.Message);
                        failed = true;
                    }
                },
                ssh =>
                {
                    try
                    {
                        // A positive Timeout is read as milliseconds, so 30000 becomes 30 seconds.
                        // Zero or a negative value passes null to RunCommand.
                        var result = RemoteShellServiceConnection.RunCommand(new IRemoteShellService.RunCommandParameters(ssh.Exec)
                        {
                            Timeout = (ssh.Timeout > 0) ? TimeSpan.FromMilliseconds(ssh.Timeout) : (TimeSpan?)null
                        });
                        // A nonzero exit code is reported here, and the handler returns without
                        // sending the FINISHED state.
                        if (result.ExitCode != 0)
                        {
                            FlashFirmware.SendError(ssh.Exec+" failed", ssh.Exec+" failed with exit code " + result.ExitCode, null);
                            return;
                        }
                        FlashFirmware.SendState(FlashFirmware.StatusId.FINISHED, 100);
                    }
                    catch (Exception ex)
                    {
                        RcLogger.Error(this, ex);
                        FlashFirmware.SendError(ssh.Exec + " failed", ssh.Exec + " failed", ex.Message);
                    }
                },                
                extractTar =>
                {
                    try
                    {
                        // Both Source and Destination are relative to the unpack directory, not to
                        // the device.
                        var source_file = System.IO.Path.Combine(Pst.RandDir, extractTar.Source);
                        var output = System.IO.Path.Combine(Pst.RandDir, extractTar.Destination);

                        using (System.IO.FileStream fs = System.IO.File.OpenRead(source_file))
                        using (TarArchive tarArchive = TarArchive.CreateInputTarArchive(fs))
                        {
                            tarArchive.ExtractContents(output);
                        }
                    }
                    catch(Exception ex)
                    {
                        RcLogger.Error(this, ex);
                        FlashFirmware.SendError("Extracting failed", "Extracting " + extractTar.Source + " failed", ex.Message);
                        failed = true;
                    }
                });
            }            
        }
    }
}

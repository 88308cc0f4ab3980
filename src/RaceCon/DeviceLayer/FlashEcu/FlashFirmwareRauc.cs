/*
 * Installs a RAUC system update bundle on a device over SSH. Before connecting, it disposes
 * connections kept from a previous run. It then connects the SSH shell. If the shell reports
 * supported commands, the bundle is streamed straight into the session's systemupdate call.
 * Otherwise the bundle is uploaded over SFTP into /upload after a free-space check, and the
 * systemupdate command is run. Step messages go to RemoteShellRawMessageReceived, success raises a
 * FINISHED event with progress 100, and every exception becomes a single error event.
 */
using System;

namespace RaceCon.DeviceLayer.FlashEcu
{
    using RaceCon.GuiLayer;
    using System;
    using System.IO;
    using FlashingException = System.Exception;

    public class FlashFirmwareRauc : FlashFirmwareBase
    {

        private string IpAddress;
        private string RaucFile;
        /// <summary>
        /// These connections stay in fields after a run so that ExecuteShellReset can use the
        /// shell. The next runFlash disposes both before reconnecting.
        /// </summary>
        private IRemoteShellService.Connection RemoteShellServiceConnection;
        private Core.RemoteFileConfiguration.IRemoteFileService.Connection RemoteFileServiceConnection;

        public FlashFirmwareRauc(string IpAddress, string RaucFile)
        {
            this.IpAddress = IpAddress;
            this.RaucFile = RaucFile;

        }
        public override event EventHandler<FlashFirmware.FlashEventArgs> Events;
        public override event EventHandler<RemoteShellEventArgs> RemoteShellRawMessageReceived;

        /// <summary>
        /// Throws until a run has stored a shell connection.
        /// </summary>
        public override bool ExecuteShellReset()
        {
            var connection = this.RemoteShellServiceConnection;
            if (connection == null)
            {
                throw new System.Exception("Remote shell connection not established.");
            }

            return connection.Reset();
        }
        protected override void runFlash()
        {
            try
            {
                // Cleanup
                RemoteShellServiceConnection?.Dispose();
                RemoteFileServiceConnection?.Dispose();

                // Send a status report to the log about the next step
                RemoteShellRawMessageReceived?.Invoke(
                    this,
                    RemoteShellEventArgs.FromRawMessage(GuiLayer.EnumDesc.GetDescription(FlashFirmware.StatusId.CONNECTING_TO_ECU)));

                // Connect to the shell
                var shellService = new SshRemoteShellService(this.IpAddress);
                var shellConnectionResult = shellService.Connect();
                if (!shellConnectionResult.IsSuccess)
                {
                    throw new Exception($"Remote shell service connection failed: {shellConnectionResult.ForceError()}");
                }

                RemoteShellServiceConnection = shellConnectionResult.Force();

                // A connection of another type throws InvalidCastException, which the outer catch
                // reports as an error event.
                var session = (SshRemoteShellService.Connection)RemoteShellServiceConnection;


                // A non-empty SupportedCmds list selects the streaming path, which needs neither
                // SFTP nor the free-space check.
                if(session.SupportedCmds.Count > 0)
                {
                    RemoteShellRawMessageReceived?.Invoke(
                        this,
                        RemoteShellEventArgs.FromRawMessage(GuiLayer.EnumDesc.GetDescription(FlashFirmware.StatusId.DOWNLOADING_PST_CONTENT)));

                    using (var fileStream = new FileStream(this.RaucFile, FileMode.Open, FileAccess.Read))
                    {
                        // A non-null return is treated as failure text. The raw-message handler is
                        // passed in so the device's output reaches the log.
                        var ret = session.systemupdate(fileStream, RemoteShellRawMessageReceived);     
                        if(ret != null)
                        {
                            throw new Exception($"App installer failed with {ret}");
                        }
                        // 0x64 is 100, the same full progress that the upload path reports.
                        this.Events?.Invoke(this, new FlashFirmware.FlashEventArgs(FlashFirmware.StatusId.FINISHED, 0x64));
                        
                        return;
                    }

                }

                // On the upload path, shell output is forwarded only to the handlers attached at
                // this moment.
                shellService.RawMessageReceived += RemoteShellRawMessageReceived;

                var dataService = new Core.RemoteFileConfiguration.SftpRemoteFileService(this.IpAddress);
                var dataConnectionResult = dataService.Connect();
                if (!dataConnectionResult.IsSuccess)
                {
                    throw new Exception($"Remote file service connection failed: {dataConnectionResult.ForceError()}");
                }

                RemoteFileServiceConnection = dataConnectionResult.Force();

                try
                {
                    // The upload directory is emptied first, and any failure there is rethrown
                    // with the step named in the message.
                    RemoteFileServiceConnection.ChangeDirectory("/upload");
                    RemoteFileServiceConnection.ClearCurrentDirectory();
                }
                catch (Exception e)
                {
                    throw new FlashingException($"Cleaning /upload directory failed: {e.Message}", e);
                }

                // Check free space on device
                var freeSpaceResult = RemoteShellServiceConnection.GetFreeSpace();
                if (!freeSpaceResult.IsSuccess)
                {
                    throw new Exception($"Could not check free space on the device: {freeSpaceResult.ForceError()}");
                }

                var freeSpace = freeSpaceResult.Force();
                var fileSize = new FileInfo(this.RaucFile).Length;

                // Only the bundle's own size is compared with the reported free space. For
                // example, a 300-byte file against 200 free fails before any upload.
                if (fileSize > freeSpace)
                {
                    throw new Exception($"Not enough free space on device. Required: {fileSize} bytes, Available: {freeSpace} bytes.");
                }

                // PutFile writes this name under /upload because the working directory was changed
                // there. The systemupdate command below takes no file argument.
                var filename = "racingos.raucb";

                // Send a status report to the log about the next step
                RemoteShellRawMessageReceived?.Invoke(
                    this, RemoteShellEventArgs.FromRawMessage("Uploading RAUC file. Please wait..."));
                RemoteFileServiceConnection.PutFile(this.RaucFile, filename);

                // Send a status report to the log about the next step
                RemoteShellRawMessageReceived?.Invoke(
                    this,
                    RemoteShellEventArgs.FromRawMessage("RAUC file uploaded. Starting system update..."));

                var systemUpdateCommandResult = RemoteShellServiceConnection.RunCommand(new IRemoteShellService.RunCommandParameters("systemupdate"));

                // Any non-zero exit code counts as failure.
                if(systemUpdateCommandResult.ExitCode != 0)
                {
                    throw new FlashingException($"App installer failed with exit code {systemUpdateCommandResult.ExitCode}");
                }



                this.Events?.Invoke(this, new FlashFirmware.FlashEventArgs(FlashFirmware.StatusId.FINISHED, 100));


            }
            catch (Exception e)
            {
                // Every failure ends here with a fixed title and message, and the exception text
                // becomes the details. Nothing is rethrown.
                this.Events?.Invoke(this, new FlashFirmware.FlashEventArgs("RAUC System Update Error", "An error occurred while performing the RAUC system update.", e.Message));
            }

        }
    }

}

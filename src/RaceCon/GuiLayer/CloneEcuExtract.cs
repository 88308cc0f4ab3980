/*
 * Copies an ECU's clone data into a local zip file on a background run started through
 * CloneEcuBase, reporting each step through CloneEvent. After the license check, an SSH shell
 * service extracts over one connection, and the returned bytes are written straight to the target
 * path. Other services take two phases. First a shell connection checks cloning support and starts
 * the extraction on the device. Once that connection is closed, the remote file service downloads
 * the files into an in-memory zip, which is saved to the target path. Success ends with a Finished
 * event carrying the file name.
 */
namespace RaceCon.GuiLayer;

using System;
using System.IO;
using DeviceLayer;
using Common;
using Properties = global::App.Properties;


public sealed class CloneEcuExtract : CloneEcuBase
{
    void ExtractSSH( CloneData data, SshRemoteShellService rsh )
    {
        try
        {
            if( SendStatusAndCheckCancel( CloneStatus.Connecting ) ) return;

            var result = rsh.Connect();
            if( result is not { IsSuccess: true } )
            {
                SendAndLogError( Properties.Resources.strTelnetError, result.ForceError() );
                return;
            }

            if( SendStatusAndCheckCancel( CloneStatus.Extract ) ) return;

            using var sshConnection = result.Force() as SshRemoteShellService.Connection;
            // CloneExtract hands back the whole archive in buffer. A non-null string means
            // failure, and then buffer is not used.
            string    error          = sshConnection!.CloneExtract( out byte[] buffer, OnProgress );
            if( error != null )
            {
                SendAndLogError( Properties.Resources.strTelnetError, error );
                return;
            }

            // GetFiles is announced only after the bytes have arrived. File.WriteAllBytes creates
            // or overwrites the target file, and unlike the two-phase path it needs the folder to
            // exist already.
            if( SendStatusAndCheckCancel( CloneStatus.GetFiles ) ) return;

            // Write clone zip to disk
            File.WriteAllBytes( data.FileName, buffer );

            SendFinished( data.FileName );
        }
        catch( Exception ex )
        {
            SendAndLogError( Properties.Resources.strErrClone, ex.Message );
        }
    }


    private protected override void RunCloneEcu( CloneData data )
    {
        
        // This is the same license gate as the apply run: a device type reporting a
        // LicenseIssueException stops the run before any connection is made.
        if( !LicenseVerifier.LicenseProperties.IsMasterLicense )
            if( Activator.CreateInstance( data.Ecu.Type ) is Model.Devices.Device device && device.LicenseIssueException is { } exception )
            {
                SendAndLogError( exception.Message, null );
                return;
            }

        if( data.RemoteShellService is SshRemoteShellService sshRemoteShellService )
        {
            ExtractSSH( data, sshRemoteShellService );
            return;
        }

        var rsh = data.RemoteShellService;
        var rshConnection = rsh.Connect();
        if( !rshConnection.IsSuccess )
        {
            SendAndLogError( Properties.Resources.strTelnetError, "Failed to connect to the device. Please check the connection to your device." );
            return;
        }

        using var rshConn = rshConnection.Force();
        rsh.OnProgress += OnProgress;
        rsh.OnError    += OnError;

        try
        {
            // Make sure device supports cloning
            if( SendStatusAndCheckCancel( CloneStatus.Connecting ) )
                return;

            // CheckVersion has already raised an error event with the device's reason. This adds a
            // second one with a generic connection message.
            if( !CheckVersion( rshConn ) )
            {
                SendAndLogError( Properties.Resources.strTelnetError, "Failed to connect to the device. Please check the connection to your device." );
                return;
            }

            // Start extracting clone files
            if( SendStatusAndCheckCancel( CloneStatus.Extract ) )
                return;

            // This only starts the extraction on the device; the files are fetched afterwards
            // through the remote file service. The finally unhooks the handlers before that second
            // connection opens.
            rshConn.StartCloneExtract();
        }
        catch( TimeoutException ex )
        {
            SendAndLogError( Properties.Resources.strErrClone, ex.Message );
            return;
        }
        finally
        {
            rsh.OnProgress -= OnProgress;
            rsh.OnError -= OnError;
            rshConn.Dispose();
        }

        if( SendStatusAndCheckCancel( CloneStatus.Connecting ) )
            return;

        var rfs = data.RemoteFileService;
        var rfsConnection = rfs.Connect();
        if( !rfsConnection.IsSuccess )
        {
            // An ECU without a name gives empty details instead of the formatted address text.
            string details = data.Ecu?.Name is { } name
                                 ? string.Format( Properties.Resources.strVersionDetails, name, data.IpAddress )
                                 : "";
            SendAndLogError( Properties.Resources.strErrDevConn, details );
            return;
        }

        using( var connection = rfsConnection.Force() )
        {
            // Get file list to download and download them
            if( SendStatusAndCheckCancel( CloneStatus.GetFiles ) )
                return;

            // CloneExtract builds the zip in memory. It is disposed on each exit path below: in
            // the catch for a download failure, or in the finally after the save.
            SafeZipFile zipFile = new SafeZipFile();
            try
            {
                // Only an ApplicationException from the download is caught here. SendProgress tags
                // each value with the status the connection passes in.
                connection.CloneExtract( zipFile, SendProgress );
            }
            catch( ApplicationException ae )
            {
                SendAndLogError( Properties.Resources.strFailedToAccessFTPFile, ae.Message );
                zipFile.Dispose();
                return;
            }

            try
            {
                // The target folder is created first, so a path in a new folder can be saved. A
                // failure of either call is logged and reported as a file-creation error.
                Directory.CreateDirectory( Path.GetDirectoryName( data.FileName ) );
                zipFile.Save( data.FileName );
            }
            catch( Exception ex)
            {
                RcLogger.Error(
                    this, "Error creating clone file", ex );
                SendAndLogError( Properties.Resources.strCloneApplyErrorCreatingFileTitle,
                                 string.Format( Properties.Resources.strCloneApplyErrorCreatingDescription, Path.GetFileName( data.FileName ) ) );
                return;
            }
            finally
            {
                zipFile.Dispose();
            }

            // Make sure to close our remote file transfer connection
            connection.SendQuitCmdAndWait();
        }

        SendFinished( data.FileName );
    }
}

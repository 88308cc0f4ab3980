/*
 * Writes a clone file back to an ECU on a background run started through CloneEcuBase, and reports
 * status, progress, errors and completion as CloneEvent notifications. It first checks the license
 * and that the file exists. An SSH shell service then takes a single-connection path that streams
 * the file over that connection. Any other shell service takes two steps: the zip is sent through
 * the remote file service, then a shell connection checks cloning support and starts the apply.
 * Each step calls SendStatusAndCheckCancel first, so a listener can stop the run between steps.
 */
namespace RaceCon.GuiLayer;

using System;
using System.IO;
using DeviceLayer;
using Common;
using RaceCon.Core.RemoteFileConfiguration;
using Properties = global::App.Properties;


public sealed class CloneEcuApply : CloneEcuBase
{
    /// <summary>
    /// Reported errors end the method with a plain return. Any exception inside, including one from
    /// opening the file, becomes a clone error event.
    /// </summary>
    void ApplySSH( CloneData data, SshRemoteShellService rsh )
    {
        try
        {
            if( SendStatusAndCheckCancel( CloneStatus.Connecting  ) ) return;

            var result = rsh.Connect();
            if( result is not { IsSuccess: true } )
            {
                SendAndLogError( Properties.Resources.strErrDevConn, result.ForceError() );
                return;
            }

            if( SendStatusAndCheckCancel( CloneStatus.Apply ) ) return;

            using var sshConnection = result.Force() as SshRemoteShellService.Connection;
            using FileStream fs = new FileStream( data.FileName, FileMode.Open, FileAccess.Read );

            // CloneApply reads the stream and reports progress through OnProgress, which tags each
            // value with the current status, here Apply. A non-null string it returns is the error
            // text.
            string error = sshConnection!.CloneApply( fs, OnProgress );
            if( error != null )
            {
                SendAndLogError( Properties.Resources.strErrClone, error );
                return;
            }

            SendFinished();
        }
        catch( Exception ex )
        {
            SendAndLogError( Properties.Resources.strErrClone, ex.Message );
        }
    }


    private protected override void RunCloneEcu( CloneData data )
    {
        // Without a master license, an instance of the ECU's device type is created just to read
        // its LicenseIssueException. A non-null exception stops the run with its message.
        if( !LicenseVerifier.LicenseProperties.IsMasterLicense )
            if( Activator.CreateInstance( data.Ecu.Type ) is Model.Devices.Device device && device.LicenseIssueException is { } exception )
            {
                SendAndLogError( exception.Message, null );
                return;
            }

        if( !File.Exists( data.FileName ) )
        {
            SendAndLogError(
                Properties.Resources.strSrcCloneFileMissing,
                string.Format( Properties.Resources.strFileDoesNotExist, data.FileName ?? string.Empty ) );
            return;
        }

        // Reading RemoteShellService calls Ecu.MakeRemoteShellService with the resolved address.
        // The SSH case returns here and never uses the remote file service.
        if( data.RemoteShellService is SshRemoteShellService sshRemoteShellService )
        {
            ApplySSH( data, sshRemoteShellService );
            return;
        }


        if( SendStatusAndCheckCancel( CloneStatus.Connecting ) ) return;

        var rfs = data.RemoteFileService;
        var rfsConnection = rfs.Connect();
        if( !rfsConnection.IsSuccess )
        {
            SendAndLogError(
                Properties.Resources.strErrDevConn,
                string.Format( Properties.Resources.strVersionDetails, data.Ecu.Name, data.IpAddress ) );

            return;
        }

        using( var connection = rfsConnection.Force() )
        {
            if( SendStatusAndCheckCancel( CloneStatus.SendFiles ) )
                return;

            // The zip is declared outside the try so the finally can dispose it even when the
            // constructor or CloneApply throws. Any exception here is logged and reported as an
            // extraction error.
            SafeZipFile zipFile = null;
            try
            {
                zipFile = new SafeZipFile( data.FileName );
                var result  = connection.CloneApply( zipFile, data, SendProgress );
                if( !result.IsSuccess )
                {
                    var (title, message) = result.ForceError();
                    SendAndLogError( title, message );
                    return;
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(
                    this, "Error extracting clone file", ex 
                    );
                SendAndLogError(
                    Properties.Resources.strErrorExtractTitle,
                    string.Format(
                        Properties.Resources.strErrorExtractWithoutSpecificFile,
                        Path.GetFileName( data.FileName ) ) );
                return;
            }       
            finally
            {
                zipFile?.Dispose();
            }

            // This is reached only after a successful upload. Early returns leave the using block
            // without sending the quit command.
            connection.SendQuitCmdAndWait();
        }

        var rsh = data.RemoteShellService;
        var rshConnection = rsh.Connect();

        if( !rshConnection.IsSuccess )
        {
            SendAndLogError(
                Properties.Resources.strErrDevConn,
                string.Format( Properties.Resources.strVersionDetails, data.Ecu.Name, data.IpAddress ) );
            return;
        }

        using var rshConn = rshConnection.Force();
        // Shell progress and error events are forwarded to the base handlers while the apply runs.
        // They are unhooked in the finally so this object stops receiving the service's events
        // afterwards.
        rsh.OnProgress += OnProgress;
        rsh.OnError    += OnError;

        try
        {
            if( SendStatusAndCheckCancel( CloneStatus.Connecting ) )
                return;

            if( !CheckVersion( rshConn ) )
                return;

            if( SendStatusAndCheckCancel( CloneStatus.Apply ) )
                return;

            rshConn.StartCloneApply();
            SendFinished();
        }
        catch( TimeoutException ex )
        {
            SendAndLogError( Properties.Resources.strErrClone, ex.Message );
        }
        finally
        {
            rsh.OnProgress -= OnProgress;
            rsh.OnError -= OnError;
            rshConn.Dispose();
        }
    }
}

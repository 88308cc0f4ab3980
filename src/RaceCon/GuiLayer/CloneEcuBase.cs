/*
 * Base for clone runs. StartCloneEcu runs the subclass's RunCloneEcu on a long-running task, and
 * every outcome reaches the caller only through CloneEvent. mStatus keeps the last announced step
 * so that progress callbacks from the remote shell are reported under that step.
 */
namespace RaceCon.GuiLayer;

using System.Threading.Tasks;
using DeviceLayer;
using Common;
using Properties = global::App.Properties;
using System;


public abstract class CloneEcuBase
{
    public sealed class CloneEcuEventArgs : EventArgs
    {
        public bool Error
        {
            get; init;
        }


        public string ErrorTitle
        {
            get; init;
        }


        public string ErrorMessage
        {
            get; init;
        }


        /// <summary>
        /// This is a plain field rather than an init property so a CloneEvent handler can set it on
        /// the args it receives. SendStatusAndCheckCancel reads it back after the invoke.
        /// </summary>
        public bool CancelWanted;
        public bool UpdateStatus { get; init; }


        public string ErrorDetails
        {
            get; init;
        }


        public CloneStatus Status { get; init; }
        public int Progress { get; init; }
        public string Filename { get; init; }
        public bool Finished;
        public bool UpdateProgress { get; init; }
    }

    CloneStatus mStatus;

    public event EventHandler<CloneEcuEventArgs> CloneEvent;

    public void StartCloneEcu( CloneData data )
    {
        // The task is not awaited, so CloneEvent handlers run on that background task rather than
        // on the caller's thread.
        _ = Task.Factory.StartNew( ( ) => RunCloneEcu( data ), TaskCreationOptions.LongRunning );
    }

    private protected abstract void RunCloneEcu( CloneData data );

    private protected void OnError( object sender, RemoteShellEventArgs e )
    {
        SendAndLogError( Properties.Resources.strTelnetError, e.Message );
    }

    private protected void OnProgress( object sender, RemoteShellEventArgs e )
    {
        SendProgress( e.Progress, mStatus );
    }

    private protected bool SendStatusAndCheckCancel( CloneStatus status )
    {
        // The status is stored before the subscriber check so progress is still tagged with the
        // right step when nobody listens. With no listener nothing can cancel, so false is
        // returned.
        mStatus = status;

        if( CloneEvent is null )
            return false;

        CloneEcuEventArgs e = new() { UpdateStatus = true, Status = status };
        CloneEvent.Invoke( this, e );

        if( e.CancelWanted )
        {
            // A cancel request is answered with a Finished event before true tells the caller to
            // return.
            SendFinished();
            return true;
        }

        return false;
    }


    private protected void SendFinished( string filename = null )
    {
        CloneEvent?.Invoke( this, new CloneEcuEventArgs() { Finished = true, Filename = filename } );
    }

    private protected void SendAndLogError( string message, string details )
    {
        // Each error carries the fixed generic title and also sets Finished, so callers return
        // right after. Message and details carry the specifics.
        CloneEvent?.Invoke(
            this,
            new CloneEcuEventArgs()
            {
                Error        = true,
                ErrorTitle   = Properties.Resources.strError,
                ErrorMessage = message,
                ErrorDetails = details,
                Finished     = true
            } );
    }

    private protected void SendProgress( int value, CloneStatus status )
    {
        CloneEvent?.Invoke( this, new CloneEcuEventArgs() { UpdateProgress = true, Progress = value, Status = status } );
    }

    private protected bool CheckVersion( IRemoteShellService.Connection connection )
    {
        var result = connection.CheckIfCloningIsSupported();
        if( !result.IsSuccess )
        {
            SendAndLogError( result.ForceError(), String.Empty );
            return false;
        }

        return true;
    }
}

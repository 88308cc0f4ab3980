/*
 * Contract for a remote shell on a device: Connect returns either a disposable Connection or an
 * error string. The connection runs commands and device maintenance, such as crash dump, multi-app
 * and clone handling. The service reports errors, progress and raw messages through its events.
 */
using RaceCon.Common;
using System;
using System.Collections.Generic;

namespace RaceCon.DeviceLayer
{
    public interface IRemoteShellService
    {
        Result<Connection, string> Connect();

        event EventHandler<RemoteShellEventArgs> OnError;
        event EventHandler<RemoteShellEventArgs> OnProgress;
        event EventHandler<RemoteShellEventArgs> RawMessageReceived;

        public interface Connection : IDisposable
        {
            /// <summary>
            /// Checks if the cloning feature is supported by the device.
            /// The feature is not supported due to the MAC check in PMC if the device is a MS6 10.1.
            /// </summary>
            Result<Unit, string> CheckIfCloningIsSupported();

            void StartCloneApply();
            void StartCloneExtract();
            bool IsFailsafeState();
            bool Reset();

            Result<long, string> GetFreeSpace();

            List<string> ListMultiApps();

            List<string> GetCrashDump();

            void EraseCrashDump();

            void FlushSysLog();

            void RemoveMultiApp( int index );

            string GetEcuId();

            RunCommandResult RunCommand( RunCommandParameters parameters );

            void SendAndWait(string message);
        }

        public class RunCommandParameters
        {
            /// <summary>
            /// By default a command times out after 10 seconds and never exits early, since the
            /// predicate returns false for any string. Timeout stays settable and nullable, while
            /// EarlyExitCondition can only be replaced in an object initializer.
            /// </summary>
            public RunCommandParameters(string Command)
            {
                this.Command = Command;
                this.Timeout = TimeSpan.FromSeconds( 10 );
                EarlyExitCondition = (_) => false;
            }
            public string Command { get; }

            public TimeSpan? Timeout { get; set; }

            public Func<string, bool> EarlyExitCondition { get; init; }
        }

        /// <summary>
        /// Output starts as an empty list, and ExitCode stays null unless it is set.
        /// </summary>
        public class RunCommandResult
        {
            public List<string> Output { get; } = new List<string>();

            public int? ExitCode;
            public bool Timeout { get; set; }
        }
    }
}

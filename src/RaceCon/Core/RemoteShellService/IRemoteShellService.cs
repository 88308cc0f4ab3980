/*
 * Declares the contract for a remote shell service. Connect returns either a Connection or an
 * error string. Three events report errors, progress and raw messages. A Connection is disposable
 * and exposes device operations such as cloning, reset, free space, crash dumps and multi-app
 * handling. It also exposes a generic RunCommand, which takes RunCommandParameters and returns a
 * RunCommandResult holding the collected output lines, a timeout flag and an optional exit code.
 */
namespace RaceCon.Core.RemoteShellService
{
    using System;
    using System.Collections.Generic;

    using RaceCon.Common;

    public interface IRemoteShellService
    {
        Result<Connection, string> Connect();

        event EventHandler<DeviceLayer.RemoteShellEventArgs> OnError;

        event EventHandler<DeviceLayer.RemoteShellEventArgs> OnProgress;

        event EventHandler<DeviceLayer.RemoteShellEventArgs> RawMessageReceived;

        public class RunCommandParameters
        {
            /// <summary>
            /// Defaults are a 10-second timeout and an early-exit predicate that always returns
            /// false.
            /// </summary>
            public RunCommandParameters(string Command)
            {
                this.Command = Command;
                Timeout = TimeSpan.FromSeconds(10);
                EarlyExitCondition = _ => false;
            }

            public string Command { get; }

            public TimeSpan? Timeout { get; set; }

            /// <summary>
            /// Init-only, so it can be replaced only in an object initializer, as the SendAndWait
            /// extensions do.
            /// </summary>
            public Func<string, bool> EarlyExitCondition { get; init; }
        }

        public class RunCommandResult
        {
            public bool Timeout { get; set; }
            public List<string> Output { get; } = new();
            /// <summary>
            /// A nullable public field, unlike the other members, which are properties.
            /// </summary>
            public int? ExitCode;
        }

        public interface Connection : IDisposable
        {
            RaceCon.Common.Result<Unit, string> CheckIfCloningIsSupported();

            void StartCloneApply();

            void StartCloneExtract();

            bool IsFailsafeState();

            bool Reset();

            Result<long, string> GetFreeSpace();

            List<string> ListMultiApps();

            List<string> GetCrashDump();

            void EraseCrashDump();

            /// <summary>
            /// Flush sys log to current file
            /// </summary>
            void FlushSysLog();

            void RemoveMultiApp(int index);

            List<string> GetEcuId();

            RaceCon.Core.RemoteShellService.IRemoteShellService.RunCommandResult RunCommand(RemoteShellService.IRemoteShellService.RunCommandParameters parameters);

            void SendAndWait(string message);
        }
    }
}

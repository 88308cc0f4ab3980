using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using RaceCon.Common;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Remote shell of the SSH loggers: commands run over an SSH shell as user "racer" with an
    /// empty password (as the SFTP file service logs in); updates, cloning and the debug log go
    /// through the unit's JSON-RPC commands.
    /// </summary>
    public sealed class SshRemoteShellService : IRemoteShellService
    {
        private const string User = "racer";
        private readonly string mIpAddress;

        public SshRemoteShellService(string ipAddress)
        {
            mIpAddress = ipAddress;
        }

        public event EventHandler<RemoteShellEventArgs> OnError;
        public event EventHandler<RemoteShellEventArgs> OnProgress;
        public event EventHandler<RemoteShellEventArgs> RawMessageReceived;

        public Result<IRemoteShellService.Connection, string> Connect()
        {
            try
            {
                // Both keyboard-interactive and password login are offered with empty answers, so
                // whichever method the unit accepts succeeds.
                var keyboard = new KeyboardInteractiveAuthenticationMethod(User);
                keyboard.AuthenticationPrompt += (sender, args) =>
                {
                    foreach (AuthenticationPrompt prompt in args.Prompts) prompt.Response = "";
                };
                // The port is always 22; the address is used as given.
                var info = new ConnectionInfo(mIpAddress, 22, User, keyboard, new PasswordAuthenticationMethod(User, ""));
                var client = new SshClient(info);
                client.Connect();
                return Result<IRemoteShellService.Connection, string>.Success(new Connection(this, client));
            }
            catch (Exception ex)
            {
                // Any failure, from an unreachable host to refused login, comes back as its
                // message and no connection.
                return Result<IRemoteShellService.Connection, string>.Error(ex.Message);
            }
        }

        public sealed class Connection : IRemoteShellService.Connection
        {
            private readonly SshRemoteShellService mService;
            private readonly SshClient mClient;
            private readonly JsonRpcClient mRpc;
            private List<string> mSupportedCmds;

            internal Connection(SshRemoteShellService service, SshClient client)
            {
                mService = service;
                mClient = client;
                mRpc = new JsonRpcClient(client);
            }

            /// <summary>
            /// The JSON-RPC commands the unit offers; empty when it has none (older firmware).
            /// </summary>
            public List<string> SupportedCmds
            {
                get
                {
                    if (mSupportedCmds == null)
                    {
                        // A null return from discover means success; the list is fetched once per
                        // connection, and a failure is cached as the empty list.
                        mSupportedCmds = mRpc.discover(out var cmds) == null && cmds != null ? cmds : new List<string>();
                    }
                    return mSupportedCmds;
                }
            }

            /// <summary>
            /// These return the RPC's error text, or null on success.
            /// </summary>
            public string systemupdate(Stream rauc, EventHandler<RemoteShellEventArgs> eventHandler) => mRpc.systemupdate(rauc, eventHandler);

            public string coreupdate(Stream installer, Stream signature) => mRpc.coreupdate(installer, signature, Progress);

            public string CloneApply(Stream applyData, EventHandler<RemoteShellEventArgs> eventHandler) => mRpc.clone(applyData, eventHandler);

            public string CloneExtract(out byte[] extractData, EventHandler<RemoteShellEventArgs> eventHandler) => mRpc.clone(out extractData, eventHandler);

            public string GetDbgLog(out byte[] dbgLog) => mRpc.dbgdata(JsonRpcClient.DbgDataCmd.get, out dbgLog);

            /// <summary>
            /// Forwards coreupdate's progress to the service's OnProgress, keeping the original
            /// sender.
            /// </summary>
            private void Progress(object sender, RemoteShellEventArgs e) => mService.OnProgress?.Invoke(sender, e);

            /// <summary>
            /// Runs the command through 'sh' and gathers its output lines until the command ends,
            /// the early exit condition holds or the timeout passes.
            /// </summary>
            public IRemoteShellService.RunCommandResult RunCommand(IRemoteShellService.RunCommandParameters parameters)
            {
                var result = new IRemoteShellService.RunCommandResult();
                using (var command = mClient.CreateCommand(parameters.Command))
                {
                    var async = command.BeginExecute();
                    // Without a timeout the deadline is never reached.
                    var deadline = parameters.Timeout.HasValue ? DateTime.UtcNow + parameters.Timeout.Value : DateTime.MaxValue;
                    var partial = new StringBuilder();
                    while (true)
                    {
                        // Completion is sampled before the read, so output written before the
                        // command ended is still taken in this pass.
                        bool done = async.IsCompleted;
                        // Only what has arrived is taken, so the wait never blocks on the pipe.
                        var available = command.OutputStream.Length;
                        if (available > 0)
                        {
                            var buffer = new byte[available];
                            int count = command.OutputStream.Read(buffer, 0, buffer.Length);
                            partial.Append(Encoding.UTF8.GetString(buffer, 0, count));
                        }
                        string all = partial.ToString();
                        // Only complete lines go on; e.g. "a\nb\nc" yields "a" and "b" and keeps
                        // "c" for the next pass.
                        int end = all.LastIndexOf('\n');
                        if (end >= 0)
                        {
                            // Trimming '\r' turns CRLF endings into plain lines.
                            foreach (var line in all.Substring(0, end).Split('\n').Select(l => l.TrimEnd('\r')))
                            {
                                result.Output.Add(line);
                                mService.RawMessageReceived?.Invoke(mService, RemoteShellEventArgs.FromRawMessage(line));
                                // An early exit returns at once: the remaining lines of this chunk
                                // are not added and ExitCode is not set.
                                if (parameters.EarlyExitCondition(line)) return result;
                            }
                            partial.Remove(0, end + 1);
                        }
                        if (done)
                        {
                            // The last line arrives without a newline, so it is added only here.
                            if (partial.Length > 0) result.Output.Add(partial.ToString());
                            command.EndExecute(async);
                            result.ExitCode = command.ExitStatus;
                            return result;
                        }
                        if (DateTime.UtcNow > deadline)
                        {
                            // After a timeout, Output holds the lines read so far and ExitCode
                            // stays unset.
                            command.CancelAsync();
                            result.Timeout = true;
                            return result;
                        }
                        // Polls every 10 ms rather than blocking on the output.
                        Thread.Sleep(10);
                    }
                }
            }

            public void SendAndWait(string message)
            {
                var result = RunCommand(new IRemoteShellService.RunCommandParameters(message));
                // Only a timeout raises; the exit code is not looked at.
                if (result.Timeout) throw new TimeoutException("Timed out waiting for: " + message);
            }

            /// <summary>
            /// Output only; exit code and timeout are dropped.
            /// </summary>
            private List<string> Run(string command) => RunCommand(new IRemoteShellService.RunCommandParameters(command)).Output;

            /// <summary>
            /// Support is judged only by the JSON-RPC command list.
            /// </summary>
            public Result<Unit, string> CheckIfCloningIsSupported()
                => SupportedCmds.Contains("clone")
                    ? Result<Unit, string>.Success(Unit.Default)
                    : Result<Unit, string>.Error("The device does not support cloning.");

            /// <summary>Cloning over SSH goes through CloneApply and CloneExtract.</summary>
            public void StartCloneApply() => throw new NotSupportedException("Use CloneApply over SSH.");

            public void StartCloneExtract() => throw new NotSupportedException("Use CloneExtract over SSH.");

            /// <summary>The same query as the Telnet shell's (this build's choice): 'failsafe' answers 1 in the failsafe state.</summary>
            public bool IsFailsafeState() => Run("failsafe").FirstOrDefault()?.Trim() == "1";

            /// <summary>
            /// A null reply from reboot means success.
            /// </summary>
            public bool Reset() => mRpc.reboot() == null;

            /// <summary>Free bytes of the upload partition, from 'df -k'.</summary>
            public Result<long, string> GetFreeSpace()
            {
                // Skip(1) passes the header; the fourth column is the available space in KiB, e.g.
                // "/dev/root 1024000 512000 460800 53% /upload" gives 460800 × 1024 = 471859200.
                var line = Run("df -k /upload").Skip(1).FirstOrDefault();
                var fields = line?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                return fields != null && fields.Length > 3 && long.TryParse(fields[3], out var kb)
                    ? Result<long, string>.Success(kb * 1024)
                    : Result<long, string>.Error("Unexpected answer to 'df': " + line);
            }

            /// <summary>The multi app commands of the Telnet shell (this build's choice), run through 'sh'.</summary>
            public List<string> ListMultiApps() => Run("multiapp -list");

            /// <summary>
            /// The index is passed as decimal text.
            /// </summary>
            public void RemoveMultiApp(int index) => Run("multiapp -remove " + index);

            /// <summary>SSH units hand their crash information over in the debug log (GetDbgLog).</summary>
            public List<string> GetCrashDump() => throw new NotSupportedException("Use GetDbgLog over SSH.");

            public void EraseCrashDump() => mRpc.dbgdata(JsonRpcClient.DbgDataCmd.erase, out _);

            /// <summary>
            /// Flushing the system log erases the debug data, as EraseCrashDump does.
            /// </summary>
            public void FlushSysLog() => mRpc.dbgdata(JsonRpcClient.DbgDataCmd.erase, out _);

            public string GetEcuId() => mRpc.version();

            public void Dispose()
            {
                mClient.Dispose();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// The Telnet session as the remote shell of the loggers that have no SSH: commands run at the
    /// '>' prompt; the features that only the SSH shell has are refused.
    /// </summary>
    public sealed partial class TelnetClient : IRemoteShellService
    {
        public event EventHandler<RemoteShellEventArgs> OnError;
        public event EventHandler<RemoteShellEventArgs> OnProgress;
        public event EventHandler<RemoteShellEventArgs> RawMessageReceived;

        partial void OnLineReceived(string line)
        {
            RawMessageReceived?.Invoke(this, RemoteShellEventArgs.FromRawMessage(line));
        }

        Result<IRemoteShellService.Connection, string> IRemoteShellService.Connect()
        {
            if (!Connect())
            {
                return Result<IRemoteShellService.Connection, string>.Error(App.Properties.Resources.strTelnetConnectFailed);
            }
            return Result<IRemoteShellService.Connection, string>.Success(new Connection(this));
        }

        private sealed class Connection : IRemoteShellService.Connection
        {
            private static readonly Regex Prompt = new Regex(@"\>");
            private readonly TelnetClient mTelnet;

            internal Connection(TelnetClient telnet)
            {
                mTelnet = telnet;
            }

            public IRemoteShellService.RunCommandResult RunCommand(IRemoteShellService.RunCommandParameters parameters)
            {
                var result = new IRemoteShellService.RunCommandResult();
                int timeout = (int)(parameters.Timeout ?? TimeSpan.FromMilliseconds(mTelnet.mCommandTimeout)).TotalMilliseconds;
                mTelnet.Send(parameters.Command);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Lines are taken as they come until the exit condition or the prompt is seen.
                while (true)
                {
                    var lines = mTelnet.GetReceivedBuffer(true, false);
                    result.Output.Clear();
                    result.Output.AddRange(lines);
                    if (lines.Any(parameters.EarlyExitCondition) || (lines.Count > 0 && lines.Last().TrimEnd().EndsWith(">")))
                        return result;
                    int left = timeout - (int)watch.ElapsedMilliseconds;
                    if (left <= 0 || !mTelnet.ReadMore(left))
                    {
                        result.Timeout = true;
                        return result;
                    }
                }
            }

            public void SendAndWait(string message)
            {
                if (string.IsNullOrEmpty(mTelnet.SendAndWait(message, Prompt, mTelnet.mCommandTimeout)))
                    throw new TimeoutException("Timed out waiting for the prompt after: " + message);
            }

            public string GetEcuId()
            {
                mTelnet.SendAndWait("ver", Prompt, mTelnet.mCommandTimeout);
                return string.Join(Environment.NewLine, mTelnet.GetReceivedBuffer(true, true));
            }

            public bool Reset() => !string.IsNullOrEmpty(mTelnet.SendAndWait("reset", Prompt, mTelnet.mCommandTimeout));

            /// <summary>
            /// Free bytes from 'df': the next-to-last line (the last is the prompt) starts with the
            /// number.
            /// </summary>
            public Result<long, string> GetFreeSpace()
            {
                if (string.IsNullOrEmpty(mTelnet.SendAndWait("df", Prompt, mTelnet.mCommandTimeout)))
                    return Result<long, string>.Error("No answer to 'df'.");
                var lines = mTelnet.GetReceivedBuffer(false, false);
                if (lines.Count < 2) return Result<long, string>.Error("Too short answer to 'df'.");
                var line = lines[lines.Count - 2].Trim();
                return long.TryParse(line.Split(' ')[0], out var free)
                    ? Result<long, string>.Success(free)
                    : Result<long, string>.Error("Unexpected answer to 'df': " + line);
            }

            public bool IsFailsafeState() => false;

            public Result<Unit, string> CheckIfCloningIsSupported() => Result<Unit, string>.Error("Cloning needs the SSH shell.");

            public void StartCloneApply() => throw new NotSupportedException("Cloning needs the SSH shell.");
            public void StartCloneExtract() => throw new NotSupportedException("Cloning needs the SSH shell.");
            public List<string> ListMultiApps() => throw new NotSupportedException("Multi apps need the SSH shell.");
            public void RemoveMultiApp(int index) => throw new NotSupportedException("Multi apps need the SSH shell.");
            public List<string> GetCrashDump() => throw new NotSupportedException("Crash dumps need the SSH shell.");
            public void EraseCrashDump() => throw new NotSupportedException("Crash dumps need the SSH shell.");
            public void FlushSysLog() => throw new NotSupportedException("The system log needs the SSH shell.");

            public void Dispose()
            {
                mTelnet.Dispose();
            }
        }
    }
}

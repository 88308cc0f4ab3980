using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// The Telnet session as the remote shell of the loggers that have no SSH: commands run at the
    /// '>' prompt. Nothing in the sources names the unit's shell commands for cloning, multi apps,
    /// the crash dump, the system log and the failsafe query: the ones sent here are this build's
    /// choice ("clone -check/-apply/-extract", "multiapp -list/-remove N", "crashdump",
    /// "crashdump -erase", "syslog -flush", "failsafe").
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
            private static readonly Regex ProgressLine = new Regex(@"^(\d{1,3})\s*%$");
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

            /// <summary>The unit answers 'failsafe' with 1 while it runs in its failsafe state, else 0.</summary>
            public bool IsFailsafeState() => RunJob("failsafe").FirstOrDefault()?.Trim() == "1";

            /// <summary>
            /// The unit answers 'clone -check' with "supported" when it can clone (an MS6 10.1 cannot,
            /// for the MAC check in its PMC); any other answer is the refusal.
            /// </summary>
            public Result<Unit, string> CheckIfCloningIsSupported()
            {
                var answer = RunJob("clone -check");
                return answer.Any(l => l.Trim() == "supported")
                    ? Result<Unit, string>.Success(Unit.Default)
                    : Result<Unit, string>.Error(answer.Count > 0 ? string.Join(Environment.NewLine, answer) : "The device does not support cloning.");
            }

            /// <summary>Applies the clone files uploaded to the unit's download folder.</summary>
            public void StartCloneApply() => RunJob("clone -apply");

            /// <summary>Writes the unit's clone files into its upload folder, where the file service fetches them.</summary>
            public void StartCloneExtract() => RunJob("clone -extract");

            /// <summary>One line per app: its index, a tab or spaces, its name.</summary>
            public List<string> ListMultiApps() => RunJob("multiapp -list");
            public void RemoveMultiApp(int index) => RunJob("multiapp -remove " + index);
            /// <summary>The crash dump's lines; none when the unit holds no dump.</summary>
            public List<string> GetCrashDump() => RunJob("crashdump");
            public void EraseCrashDump() => RunJob("crashdump -erase");
            public void FlushSysLog() => RunJob("syslog -flush");

            /// <summary>
            /// Runs a job of the unit's shell up to its prompt; the wait for each reply data counts
            /// the command timeout. Reply lines "NN%" are raised as progress, lines beginning with
            /// "error" as errors. Returns the reply without the echo and the prompt.
            /// </summary>
            private List<string> RunJob(string command)
            {
                mTelnet.Send(command);
                int reported = 0;
                while (true)
                {
                    // The last piece is a line still coming in, or the prompt.
                    string[] lines = mTelnet.mReceived.ToString().Split('\n');
                    for (; reported < lines.Length - 1; reported++)
                        Report(command, lines[reported].Trim());
                    if (lines[lines.Length - 1].TrimEnd().EndsWith(">"))
                        return mTelnet.GetReceivedBuffer(true, true);
                    if (!mTelnet.ReadMore(mTelnet.mCommandTimeout))
                        throw new TimeoutException("Timed out waiting for the prompt after: " + command);
                }
            }

            private void Report(string command, string line)
            {
                var progress = ProgressLine.Match(line);
                if (progress.Success)
                    mTelnet.OnProgress?.Invoke(mTelnet, new RemoteShellEventArgs(EventType.STATUS, command, line, int.Parse(progress.Groups[1].Value)));
                else if (line.StartsWith("error", StringComparison.OrdinalIgnoreCase))
                    mTelnet.OnError?.Invoke(mTelnet, new RemoteShellEventArgs(EventType.ERROR, command, line, -1));
            }

            public void Dispose()
            {
                mTelnet.Dispose();
            }
        }
    }
}

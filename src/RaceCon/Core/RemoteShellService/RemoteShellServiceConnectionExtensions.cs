/*
 * Wraps Connection.RunCommand in two blocking helpers. Each sends a message and stops as soon as
 * an output line matches a substring or a regex. A timeout becomes a TimeoutException; otherwise
 * the last collected output line is returned.
 */
using static RaceCon.Core.RemoteShellService.IRemoteShellService;

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using RaceCon.Common;

namespace RaceCon.Core.RemoteShellService
{
    public static class RemoteShellServiceConnectionExtensions
    {
        public static string SendAndWait(this Connection connection, string message, string waitForStr)
        {
            // Matching is an ordinal, case-insensitive substring test, so waitForStr "ok" matches
            // the line "Result: OK". The default 10-second timeout is kept.
            var runCommandParameters = new RunCommandParameters(message)
            {
                EarlyExitCondition = line => line.IndexOf(waitForStr, StringComparison.OrdinalIgnoreCase) >= 0,
            };
            var result = connection.RunCommand(runCommandParameters);
            if (result.Timeout)
            {
                throw new TimeoutException("Timed out waiting for: " + waitForStr);
            }

            // Returns the last output line, or an empty string when Output is empty.
            return result.Output.LastOrDefault() ?? string.Empty;
        }

        public static string SendAndWait(this Connection connection, string message, Regex regEx, int timeout)
        {
            RcLogger.Debug(connection, $"Wait for: {regEx} (Echo:{message})");
            // Each line is lowercased before the regex runs, so the pattern must be written in
            // lowercase to match uppercase text. The timeout is in milliseconds, so 5000 gives 5
            // seconds.
            var runCommandParameters = new RunCommandParameters(message)
            {
                Timeout = TimeSpan.FromMilliseconds(timeout),
                EarlyExitCondition = line => regEx.IsMatch(line.ToLower())
            };
            var result = connection.RunCommand(runCommandParameters);
            if (result.Timeout)
            {
                throw new TimeoutException("Timed out waiting for: " + regEx);
            }

            return result.Output.LastOrDefault() ?? string.Empty;
        }
    }
}

/*
 * Reads processor usage as a float by running a platform-specific script through
 * CommonProcessAssistant.RunShellScriptAndGetResult and parsing its trimmed output. Any failure in
 * running or parsing is logged as a warning and rethrown to the caller.
 */
using System;
using System.Diagnostics;

using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;

abstract class UsageReaderBase
{
    /// <summary>
    /// Passed as the script name, which the Unix runner uses as the temp file prefix.
    /// </summary>
    protected static readonly string UsageScriptName = @"powershell";

    protected UsageReaderBase()
    {
    }

    internal abstract float ReadValue();
}

sealed class UnixUsageReader : UsageReaderBase
{
    internal override float ReadValue()
    {
        string result;

        try
        {
            result = CommonProcessAssistant.RunShellScriptAndGetResult(UsageScriptName, ResourceStrings.ProcessorInfoUsageUnix);

            // float.Parse uses the current culture, so the output must be a number in that format.
            // Empty or non-numeric output throws here and goes to the catch.
            return float.Parse(result);
        }
        catch (Exception exception)
        {
            Trace.TraceWarning("Processor Usage Provider Unix - " + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, exception));

            // Rethrown so that the polling caller can react to the failed read.
            throw;
        }
    }
}

sealed class WindowsUsageReader : UsageReaderBase
{
    internal override float ReadValue()
    {
        try
        {
            var result = CommonProcessAssistant.RunShellScriptAndGetResult(UsageScriptName, ResourceStrings.ProcessorInfoUsageWindows);

            return float.Parse(result);
        }
        catch (Exception exception)
        {
            Trace.TraceWarning("Processor Usage Provider Windows - " + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, exception));

            throw;
        }
    }
}

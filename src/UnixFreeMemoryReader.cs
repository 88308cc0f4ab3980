using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;
using System;
using System.Diagnostics;

///<summary>
/// Unix memory information helper.
///</summary>
sealed class UnixFreeMemoryReader : PhysicalMemoryReader
{
    #region Public members

    /// <summary>
    /// Creates a new helper instance.
    /// </summary>
    public UnixFreeMemoryReader()
        : base()
    {
    }

    /// <summary>
    /// Gets free available physical memory.
    /// </summary>
    internal override long ReadFreePhysicalMemory()
    {
        string output;
        long value;

        try
        {
            // Trim strips the line break from the script output before parsing.
            output = CommonProcessAssistant.RunShellScriptAndGetResult(ScriptName, ResourceStrings.MemoryInfoFreePhysicalMemoryUnix).Trim();

            // The value is used as bytes with no scaling.
            value = long.Parse(output);
        }
        catch (Exception e)
        {
            Trace.TraceWarning("UnixMemoryInfoHelper:GetFreePhysicalMemory()" + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, e));
            // The rethrow makes MemoryInfo's refresh loop catch the failure and stop.
            throw;
        }

        return value;
    }

    #endregion
}

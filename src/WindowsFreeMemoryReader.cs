using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;
using System;
using System.Diagnostics;

///<summary>
/// Windows memory information helper.
///</summary>
sealed class WindowsFreeMemoryReader : PhysicalMemoryReader
{
    #region Public members

    /// <summary>
    /// Creates a new helper instance.
    /// </summary>
    public WindowsFreeMemoryReader()
    {
    }

    /// <summary>
    /// Gets a free available physical memory value in Windows.
    /// Returned value is in bytes.
    /// </summary>
    internal override long ReadFreePhysicalMemory()
    {
        long value;

        try
        {
            string output = CommonProcessAssistant.RunShellScriptAndGetResult(ScriptName, ResourceStrings.MemoryInfoFreePhysicalMemoryWindows).Trim();
            // The output is scaled by 1024 to give bytes, matching TotalPhysicalMemory. Example:
            // 2,097,152 becomes 2,147,483,648.
            value = long.Parse(output) * 1024;
        }
        catch (Exception e)
        {
            Trace.TraceWarning("WindowsMemoryInfoHelper:GetFreePhysicalMemory()" + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, e));
            // The rethrow makes MemoryInfo's refresh loop catch the failure and stop.
            throw;
        }

        return value;
    }

    #endregion
}

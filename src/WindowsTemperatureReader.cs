using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;
using System;
using System.Diagnostics;

/// <summary>
/// Windows CPU temperature helper.
/// </summary>
sealed class WindowsTemperatureReader : TemperatureReader
{
    #region Public members

    /// <summary>
    /// Gets a single processor temperature value.
    /// </summary>
    internal override float ReadTemperature()
    {
        string outputString;
        float value;

        try
        {
            outputString = CommonProcessAssistant.RunShellScriptAndGetResult(ScriptName, ResourceStrings.ProcessorInfoTemperatureWindows);
            // Example: an output of "3182" gives 318.2 - 273.15 = 45.05.
            value = (float.Parse(outputString) / 10) - 273.15f;
        }
        catch (Exception e)
        {
            Trace.TraceWarning("WindowsTemperatureInfoHelper:GetCurrentValue()" + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, e));
            // The rethrow passes the failure to the caller, so nothing reads a default value.
            throw;
        }

        return value;
    }

    #endregion
}

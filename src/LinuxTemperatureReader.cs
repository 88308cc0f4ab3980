using System;
using System.Diagnostics;
using System.IO;
using NORREFEN.Common.Assistant;

/// <summary>
/// Unix CPU temperature helper.
/// </summary>
sealed class LinuxTemperatureReader : TemperatureReader
{
    #region Public members

    /// <summary>
    /// Creates a new helper instance.
    /// </summary>
    public LinuxTemperatureReader()
        : base()
    {
    }

    /// <summary>
    /// Gets a single processor temperature value.
    /// </summary>
    internal override float ReadTemperature()
    {
        string outputString;
        float value;

        try
        {
            // By the sysfs thermal convention, this file holds millidegrees Celsius.
            outputString = File.ReadAllText(@"/sys/class/thermal/thermal_zone0/temp");

            // Example: "45000" gives 45.0.
            value = float.Parse(outputString) / 1000;
        }
        catch (Exception e)
        {
            Trace.TraceWarning("UnixTemperatureInfoHelper:GetCurrentValue()" + MessageAssistant.ToErrorMessage(ResourceStrings.DetermineValue, e));
            // The rethrow passes the failure to the caller, so nothing reads a default value.
            throw;
        }

        return value;
    }

    #endregion
}

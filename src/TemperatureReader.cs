/// <summary>
/// Base class for CPU temperature helpers.
/// </summary>
internal abstract class TemperatureReader
{
    #region Public members

    /// <summary>
    /// Name of the temporary file the temperature script is written to.
    /// </summary>
    protected static readonly string ScriptName = "GetProcessorTemperature";

    /// <summary>
    /// Creates a new helper instance.
    /// </summary>
    protected TemperatureReader()
    {
    }

    /// <summary>
    /// Gets a single processor temperature value.
    /// </summary>
    internal abstract float ReadTemperature();

    #endregion
}

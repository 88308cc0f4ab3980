/// <summary>
/// Base class for CPU temperature helpers.
/// </summary>
internal abstract class TemperatureReader
{
    #region Public members

    /// <summary>
    /// Shell used to run the temperature scripts.
    /// </summary>
    protected static readonly string ShellExecutable = "";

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

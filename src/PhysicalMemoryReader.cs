///<summary>
/// Base class for computer operating system specific memory information helpers.
///</summary>
internal abstract class PhysicalMemoryReader
{
    #region Public members

    /// <summary>
    /// Name of the temporary file the free memory script is written to.
    /// </summary>
    protected static readonly string ScriptName = "GetFreePhysicalMemory";

    /// <summary>
    /// Creates a new helper instance.
    /// </summary>
    protected PhysicalMemoryReader()
    {
    }

    /// <summary>
    /// Gets free available physical memory.
    /// </summary>
    internal abstract long ReadFreePhysicalMemory();

    #endregion
}

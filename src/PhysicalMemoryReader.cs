///<summary>
/// Base class for computer operating system specific memory information helpers.
///</summary>
internal abstract class PhysicalMemoryReader
{
    #region Public members

    /// <summary>
    /// Shell used to run the memory scripts.
    /// </summary>
    protected static readonly string ShellExecutable = "";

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

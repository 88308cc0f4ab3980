namespace NORREFEN.A2L;

using System;
using System.Collections.ObjectModel;

/// <summary>
/// Describes an address range with no name of its own, unlike a memory segment, which is looked up
/// by name.
/// </summary>
[Serializable]
public class MemoryLayout : A2LObject
{
    MemoryLayoutProgramTypes mProgramType;
    int mAddress;
    int mSize;
    Collection<int> mOffsets = new Collection<int>();
    IfData mIfData = new IfData();

    #region Properties
    public MemoryLayoutProgramTypes ProgramType { get { return mProgramType; } set { mProgramType = value; } }
    /// <summary>
    /// Gets or sets the start address of this memory layout.
    /// </summary>
    public int Address { get { return mAddress; } set { mAddress = value; } }
    /// <summary>
    /// Gets or sets the segment size in bytes.
    /// </summary>
    public int Size { get { return mSize; } set { mSize = value; } }
    /// <summary>
    /// Gets the offsets to the segment start address.
    /// </summary>
    public Collection<int> Offsets { get { return mOffsets; } }
    /// <summary>
    /// Gets the list of IF_DATA elements.
    /// </summary>
    public IfData IfData { get { return mIfData; } }
    #endregion

    #region Constructors
    public MemoryLayout() { }

    public MemoryLayout(MemoryLayoutProgramTypes programType) : this()
    {
        mProgramType = programType;
    }

    public MemoryLayout(MemoryLayoutProgramTypes programType, int address) : this(programType)
    {
        mAddress = address;
    }

    public MemoryLayout(MemoryLayoutProgramTypes programType, int address, int size) : this(programType, address)
    {
        mSize = size;
    }

    /// <summary>
    /// Offsets are appended in the given order after the address and size are set. An empty
    /// argument list leaves Offsets empty.
    /// </summary>
    public MemoryLayout(MemoryLayoutProgramTypes programType, int address, int size, params int[] offsets) : this(programType, address, size)
    {
        foreach (int offset in offsets)
            mOffsets.Add(offset);
    }
    #endregion
}

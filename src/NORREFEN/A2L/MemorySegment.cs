/*
 * Describes one memory segment by its program type, memory type, attribute, start address and
 * size. Offsets and IF_DATA start empty and are reached through getter-only properties. Each
 * constructor past the name and description chains to the one with one argument fewer and sets
 * only the extra value, so anything not passed keeps its field default.
 */
namespace NORREFEN.A2L;

using System;
using System.Collections.ObjectModel;

[Serializable]
public class MemorySegment : UniqueA2LObject
{
    MemorySegmentProgramTypes mProgramType;
    MemoryTypes mMemoryType;
    MemorySegmentAttributes mAttribute;
    int mAddress;
    int mSize;
    /// <summary>
    /// Offsets are relative to Address; the list is created here and filled by callers.
    /// </summary>
    Collection<int> mOffsets = new Collection<int>();
    IfData mIfData = new IfData();

    #region Properties
    public MemorySegmentProgramTypes ProgramType { get { return mProgramType; } set { mProgramType = value; } }
    public MemoryTypes MemoryType { get { return mMemoryType; } set { mMemoryType = value; } }
    public MemorySegmentAttributes Attribute { get { return mAttribute; } set { mAttribute = value; } }
    /// <summary>
    /// Gets or sets the start address of this memory segment.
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
    public MemorySegment() { }

    /// <summary>
    /// Name and description go to the base class, and the longer constructors build on these.
    /// </summary>
    public MemorySegment(string name) : base(name) { }

    public MemorySegment(string name, string description) : base(name, description) { }


    public MemorySegment(string name, string description, MemorySegmentProgramTypes programType) : this(name, description)
    {
        mProgramType = programType;
    }

    public MemorySegment(string name, string description, MemorySegmentProgramTypes programType, MemoryTypes memoryType) : this(name, description, programType)
    {
        mMemoryType = memoryType;
    }

    public MemorySegment(string name, string description, MemorySegmentProgramTypes programType, MemoryTypes memoryType, MemorySegmentAttributes attribute) : this(name, description, programType, memoryType)
    {
        mAttribute = attribute;
    }

    /// <summary>
    /// Example: passing an address but no size leaves Size at 0.
    /// </summary>
    public MemorySegment(string name, string description, MemorySegmentProgramTypes programType, MemoryTypes memoryType, MemorySegmentAttributes attribute, int address) : this(name, description, programType, memoryType, attribute)
    {
        mAddress = address;
    }

    public MemorySegment(string name, string description, MemorySegmentProgramTypes programType, MemoryTypes memoryType, MemorySegmentAttributes attribute, int address, int size) : this(name, description, programType, memoryType, attribute, address)
    {
        mSize = size;
    }
    #endregion
}

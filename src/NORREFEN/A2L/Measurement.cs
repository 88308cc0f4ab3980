/*
 * Holds the description of one measured quantity: its data type, limits, addresses, format and the
 * names of related objects, which it resolves against the owning Module. The conversion, virtual
 * measurements, functions and memory segment are stored as strings. GetConversion, GetVirtuals,
 * GetFunctions and GetMemorySegment look these up in the Module's dictionaries and return null
 * when Module is not set. GetFunctions(true) also collects module functions that list this
 * measurement by name.
 */
namespace NORREFEN.A2L;

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

[Serializable]
public class Measurement : UniqueA2LObject
{
    #region Fields
    DataTypes mDataType;
    string mConversion;
    short mResolution;
    double mAccuracy;
    /// <summary>
    /// Limits that are never set span the whole double range.
    /// </summary>
    double mLowerLimit = Double.MinValue;
    double mUpperLimit = Double.MaxValue;
    string mDisplayIdentifier;
    bool mWritable;
    string mFormat;
    short mArraySize;
    int mBitMask;
    BitOperation mBitOperation;
    ByteOrders mByteOrder;
    MaxRefresh mMaxRefresh;
    /// <summary>
    /// Name lists resolved by GetVirtuals and GetFunctions. The collections are created here and
    /// have no setters, so callers change their contents rather than replace them.
    /// </summary>
    Collection<string> mVirtuals = new Collection<string>();
    Collection<string> mFunctions = new Collection<string>();
    int mEcuAddress;
    int mErrorMask;
    string mMemorySegment;
    Collection<Annotation> mAnnotations = new Collection<Annotation>();
    /// <summary>
    /// The IF_DATA container is created with the object and exposed without a setter.
    /// </summary>
    IfData mIfData = new IfData();
    MatrixDimension mMatrixDimension;
    short mEcuAddressExtension;
    #endregion
    #region Properties
    public DataTypes DataType { get { return mDataType; } set { mDataType = value; } }
    public string Conversion { get { return mConversion; } set { mConversion = value; } }
    public short Resolution { get { return mResolution; } set { mResolution = value; } }
    public double Accuracy { get { return mAccuracy; } set { mAccuracy = value; } }
    public double LowerLimit { get { return mLowerLimit; } set { mLowerLimit = value; } }
    public double UpperLimit { get { return mUpperLimit; } set { mUpperLimit = value; } }
    public string DisplayIdentifier { get { return mDisplayIdentifier; } set { mDisplayIdentifier = value; } }
    public bool Writable { get { return mWritable; } set { mWritable = value; } }
    public string Format { get { return mFormat; } set { mFormat = value; } }
    public short ArraySize { get { return mArraySize; } set { mArraySize = value; } }
    public int BitMask { get { return mBitMask; } set { mBitMask = value; } }
    public BitOperation BitOperation { get { return mBitOperation; } set { mBitOperation = value; } }
    public ByteOrders ByteOrder { get { return mByteOrder; } set { mByteOrder = value; } }
    public MaxRefresh MaxRefresh { get { return mMaxRefresh; } set { mMaxRefresh = value; } }
    public Collection<string> Virtuals { get { return mVirtuals; } }
    public Collection<string> Functions { get { return mFunctions; } }
    public int EcuAddress { get { return mEcuAddress; } set { mEcuAddress = value; } }
    public int ErrorMask { get { return mErrorMask; } set { mErrorMask = value; } }
    public string MemorySegment { get { return mMemorySegment; } set { mMemorySegment = value; } }
    public Collection<Annotation> Annotations { get { return mAnnotations; } }
    public IfData IfData { get { return mIfData; } }
    public MatrixDimension MatrixDimension { get { return mMatrixDimension; } set { mMatrixDimension = value; } }
    public short EcuAddressExtension { get { return mEcuAddressExtension; } set { mEcuAddressExtension = value; } }
    #endregion

    #region Methods
    /// <summary>
    /// Gets the virtual measurements if available.
    /// </summary>
    /// <returns>Dictionary&lt;System.String, Measurement&gt;.</returns>
    public Dictionary<string, Measurement> GetVirtuals()
    {
        if (Module == null || mVirtuals == null)
        {
            return null;
        }
        Dictionary<string, Measurement> virtuals = new Dictionary<string, Measurement>();
        foreach (string name in mVirtuals)
        {
            Measurement meas;
            // An unknown name still gets a key, mapped to null because TryGetValue leaves meas
            // null. A name listed twice makes Dictionary.Add throw ArgumentException.
            Module.Measurements.TryGetValue(name, out meas);
            virtuals.Add(name, meas);
        }
        return virtuals;
    }

    /// <summary>
    /// Gets the associated functions if available.
    /// </summary>
    /// <returns>Dictionary&lt;System.String, Function&gt;.</returns>
    public Dictionary<string, Function> GetFunctions()
    {
        if (Module == null || mFunctions == null)
        {
            return null;
        }
        Dictionary<string, Function> functions = new Dictionary<string, Function>();
        foreach (string name in mFunctions)
        {
            Function func;
            Module.Functions.TryGetValue(name, out func);
            functions.Add(name, func);
        }
        return functions;
    }

    /// <summary>
    /// Gets the associated functions if available.
    /// </summary>
    /// <param name="moduleFunctions">if set to <see langword="true"/> then also the functions that are associated in their functions will be added.</param>
    /// <returns>Dictionary&lt;System.String, Function&gt;.</returns>
    public Dictionary<string, Function> GetFunctions(bool moduleFunctions)
    {
        if (Module == null)
        {
            return null;
        }
        // Starts from the explicitly listed functions; with false it returns exactly what
        // GetFunctions() returns.
        Dictionary<string, Function> functions = GetFunctions();
        if (!moduleFunctions)
        {
            return functions;
        }
        if (functions == null)
        {
            functions = new Dictionary<string, Function>();
        }
        // Each module function is added when this measurement's Name appears, compared ordinally
        // and case-sensitively, in its in, out or local measurement list. exit stops checking the
        // remaining lists after the first hit, and ContainsKey skips functions already present
        // from the explicit list.
        foreach (Function func in Module.Functions.Values)
        {
            bool exit = false;
            if (!exit)
            {
                foreach (string str in func.InMeasurements)
                {
                    if (String.CompareOrdinal(str, Name) == 0)
                    {
                        if (!functions.ContainsKey(func.Name))
                        {
                            functions.Add(func.Name, func);
                        }
                        exit = true;
                        break;
                    }
                }
            }
            if (!exit)
            {
                foreach (string str in func.OutMeasurements)
                {
                    if (String.CompareOrdinal(str, Name) == 0)
                    {
                        if (!functions.ContainsKey(func.Name))
                        {
                            functions.Add(func.Name, func);
                        }
                        exit = true;
                        break;
                    }
                }
            }
            if (!exit)
            {
                foreach (string str in func.LocalMeasurements)
                {
                    if (String.CompareOrdinal(str, Name) == 0)
                    {
                        if (!functions.ContainsKey(func.Name))
                        {
                            functions.Add(func.Name, func);
                        }
                        exit = true;
                        break;
                    }
                }
            }
        }

        return functions;
    }

    /// <summary>
    /// Gets the conversion if set.
    /// </summary>
    /// <returns><see cref="CompuMethod"/> or <see langword="null"/></returns>
    public CompuMethod GetConversion()
    {
        if (Module == null || String.IsNullOrEmpty(mConversion))
            return null;
        // The keyword NO_COMPU_METHOD, compared ordinally, maps to the identity conversion
        // CompuMethod.Empty instead of a module lookup, and the same static instance is returned
        // each time.
        if (String.CompareOrdinal("NO_COMPU_METHOD", mConversion) == 0)
            return CompuMethod.Empty;
        CompuMethod CM;
        Module.ConversionMethods.TryGetValue(mConversion, out CM);
        // An unknown conversion name returns null.
        return CM;
    }

    /// <summary>
    /// Gets the associated memory segement if set.
    /// </summary>
    /// <returns>MemorySegment.</returns>
    public MemorySegment GetMemorySegment()
    {
        if (Module == null)
            return null;
        if (String.IsNullOrEmpty(mMemorySegment))
            return null;
        // Memory segments are kept in Module.Par rather than on the Module itself, so a module
        // without Par yields null.
        if (this.Module.Par == null)
            return null;
        MemorySegment objSegment;
        Module.Par.MemorySegments.TryGetValue(mMemorySegment, out objSegment);
        return objSegment;
    }
    #endregion
}

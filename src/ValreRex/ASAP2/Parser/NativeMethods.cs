/*
 * Records are allocated in unmanaged memory by New, which zero-fills them, and are released by
 * Delete. Managed objects, such as the search-path list, are held through GCHandles whose IntPtr
 * is stored inside those records. A record therefore has to go through its Construct call before
 * use, and through its Delete call or FreeHandle afterwards, or the handle keeps the list
 * reachable. The keyword table is rebuilt by reflection so that each symbol's text is its field
 * name, and each text gets its own unmanaged buffer, which DeleteSymbols frees. The licence calls
 * read and write the seed and the accepted flag held in CSeedAndKey.
 */
using System;
using System.Runtime.InteropServices;
using ValreRex.ASAP2.Parser;

// The native half of the ASAP2 parser, written in C#: the records the managed wrappers point
// into and the native calls they make. It keeps the parser's own state (search paths, scheme and
// file set options, the symbol table, the licence state); it holds no ASAP2 grammar, since the
// parser only parses behind a valid licence key, and the licence check (CSeedAndKey) refuses.
namespace ValreRex.ASAP2.Parser
{
  /// <summary> A symbol: a pointer to its zero-terminated text. </summary>
  internal unsafe struct CSymbol
  {
    /// <summary>
    /// The text is owned by whoever built the symbol; for the keyword table that is an HGlobal
    /// buffer from ConstructSymbols. Asap2Symbol compares and hashes this pointer, not the text it
    /// points to.
    /// </summary>
    internal char* m_pszText;
  }

  /// <summary> Head shared by named scheme records: the type's name. </summary>
  internal struct TAsapHead
  {
    /// <summary>
    /// Head is the first field of both TBlock and TEnum, so a pointer to either record also points
    /// at its name.
    /// </summary>
    internal CSymbol HName;
  }

  /// <summary> A pointer to a scheme record whose kind its element's data type gives (block or enumeration). </summary>
  internal unsafe struct TSchemeRec
  {
    /// <summary>
    /// Nothing here records which kind of record it points to, so the reader must choose the
    /// conversion from the element's DATATYPE.
    /// </summary>
    internal void* m_pRec;
    /// <summary>
    /// Either conversion compiles and runs on any record, because it only reinterprets the same
    /// address as the other type; a wrong choice reads the memory with the wrong layout.
    /// </summary>
    public static implicit operator TBlock*(TSchemeRec rec) { return (TBlock*)rec.m_pRec; }
    public static implicit operator TEnum*(TSchemeRec rec) { return (TEnum*)rec.m_pRec; }
  }

  /// <summary> Scheme of a block type. </summary>
  internal unsafe struct TBlock
  {
    internal TAsapHead Head;
    internal CSymbol Description;
    internal int IBlocked;
    internal int IFNamed;
    internal int IFUnion;
    internal int CElement;
    internal int COptElement;
    /// <summary> The schemes of the CElement fixed and COptElement optional elements, in order. </summary>
    internal TElement* Elements;
  }

  /// <summary> Data types of an element, as its scheme stores them. </summary>
  internal enum TElementDataType
  {
    /// <summary>
    /// The values start at 1, so a zeroed TElement, as New returns it, has a DATATYPE that matches
    /// none of these names.
    /// </summary>
    EMBEDDEDBLOCK = 1,
    REFERENCE = 2,
    STRING = 3,
    ENUMERATOR = 4
  }

  /// <summary> Scheme of one element of a block type. </summary>
  internal unsafe struct TElement
  {
    internal CSymbol TypeName;
    internal CSymbol Description;
    internal TBlock* Parent;
    internal int DATATYPE;
    internal int ArraySize;
    internal int StructureRec;
    internal int SubstructureRec;
    internal TSchemeRec DataRec;
    internal TBlock* m_pNestingScheme;
    internal uint m_dwCountOffset;
    internal uint m_dwFirstListElementOffset;
    internal int m_bInstanceList;
    internal int m_bRepeatable;

    internal TBlock* m_pParent { get { return Parent; } }
    /// <summary>
    /// The cast is unchecked, so a DATATYPE outside 1 to 4 gives an unnamed TElementDataType value
    /// rather than an error.
    /// </summary>
    internal TElementDataType m_eDataType { get { return (TElementDataType)DATATYPE; } }
  }

  /// <summary>
  /// Enumeration scheme: its members form a chain that starts at HEnumMemberFirst and continues
  /// through each member's HNext.
  /// </summary>
  internal unsafe struct TEnum
  {
    internal TAsapHead Head;
    internal TEnumMember* HEnumMemberFirst;
  }

  internal unsafe struct TEnumMember
  {
    internal CSymbol HName;
    internal CSymbol Description;
    internal long Value;
    internal TEnumMember* HNext;

    internal long m_nEnumValue { get { return Value; } }
  }

  /// <summary> A counted native string. </summary>
  internal unsafe struct TString
  {
    /// <summary>
    /// The length is kept apart from the text, and FileInfo.PathName copies exactly m_nLength
    /// characters instead of looking for a terminator.
    /// </summary>
    internal int m_nLength;
    internal char* m_pszText;
  }

  internal static unsafe class TStringHelper
  {
    /// <summary>
    /// Both helpers dereference s without a null check; the text pointer inside may itself be null,
    /// which FileInfo turns into an empty string.
    /// </summary>
    internal static int Length(TString* s) { return s->m_nLength; }
    internal static char* Str(TString* s) { return s->m_pszText; }
  }

  /// <summary> Entry of a parsed (or included) file; FileInfo reads it by offset. </summary>
  internal struct TFileInfo
  {
  }

  /// <summary> Set of included files; FileSet reads it by offset. </summary>
  internal struct TFileSet
  {
  }

  /// <summary> Symbol table of the ASAP2 keywords; ConstructSymbols fills each with its own name. </summary>
  internal struct CSymbols
  {
    /// <summary>
    /// Only CSymbol fields may be declared in this struct, because ConstructSymbols and
    /// DeleteSymbols treat the record as an array of CSymbol with one slot per field.
    /// </summary>
    internal CSymbol A2ML;
    internal CSymbol A2ML_VERSION;
    internal CSymbol ADDR_EPK;
    internal CSymbol ADDRESS_MAPPING;
    internal CSymbol ALIGNMENT_BYTE;
    internal CSymbol ALIGNMENT_FLOAT32_IEEE;
    internal CSymbol ALIGNMENT_FLOAT64_IEEE;
    internal CSymbol ALIGNMENT_LONG;
    internal CSymbol ALIGNMENT_WORD;
    internal CSymbol ALIGNMENT_INT64;
    internal CSymbol ANNOTATION;
    internal CSymbol ANNOTATION_LABEL;
    internal CSymbol ANNOTATION_ORIGIN;
    internal CSymbol ANNOTATION_TEXT;
    internal CSymbol ARRAY_SIZE;
    internal CSymbol ASAP2_VERSION;
    internal CSymbol AXIS_DESCR;
    internal CSymbol AXIS_PTS;
    internal CSymbol AXIS_PTS_REF;
    internal CSymbol AXIS_PTS_X;
    internal CSymbol AXIS_PTS_Y;
    internal CSymbol AXIS_PTS_Z;
    internal CSymbol AXIS_PTS_4;
    internal CSymbol AXIS_PTS_5;
    internal CSymbol AXIS_RESCALE_X;
    internal CSymbol AXIS_RESCALE_Y;
    internal CSymbol AXIS_RESCALE_Z;
    internal CSymbol AXIS_RESCALE_4;
    internal CSymbol AXIS_RESCALE_5;
    internal CSymbol BIT_MASK;
    internal CSymbol BIT_OPERATION;
    internal CSymbol BYTE_ORDER;
    internal CSymbol CALIBRATION_ACCESS;
    internal CSymbol CALIBRATION_HANDLE;
    internal CSymbol CALIBRATION_HANDLE_TEXT;
    internal CSymbol CALIBRATION_METHOD;
    internal CSymbol CHARACTERISTIC;
    internal CSymbol CHECKSUM;
    internal CSymbol COEFFS;
    internal CSymbol COEFFS_LINEAR;
    internal CSymbol COMPARISON_QUANTITY;
    internal CSymbol COMPU_METHOD;
    internal CSymbol COMPU_TAB;
    internal CSymbol COMPU_TAB_REF;
    internal CSymbol COMPU_VTAB;
    internal CSymbol COMPU_VTAB_RANGE;
    internal CSymbol CPU_TYPE;
    internal CSymbol CUSTOMER;
    internal CSymbol CUSTOMER_NO;
    internal CSymbol DATA_SIZE;
    internal CSymbol DEF_CHARACTERISTIC;
    internal CSymbol DEFAULT_VALUE;
    internal CSymbol DEFAULT_VALUE_NUMERIC;
    internal CSymbol DEPENDENT_CHARACTERISTIC;
    internal CSymbol DEPOSIT;
    internal CSymbol DISCRETE;
    internal CSymbol DISPLAY_IDENTIFIER;
    internal CSymbol DIST_OP_X;
    internal CSymbol DIST_OP_Y;
    internal CSymbol DIST_OP_Z;
    internal CSymbol DIST_OP_4;
    internal CSymbol DIST_OP_5;
    internal CSymbol ECU;
    internal CSymbol ECU_ADDRESS;
    internal CSymbol ECU_CALIBRATION_OFFSET;
    internal CSymbol EPK;
    internal CSymbol ERROR_MASK;
    internal CSymbol EVENT_GROUP;
    internal CSymbol EXTENDED_LIMITS;
    internal CSymbol FIX_AXIS_PAR;
    internal CSymbol FIX_AXIS_PAR_DIST;
    internal CSymbol FIX_AXIS_PAR_LIST;
    internal CSymbol FIX_NO_AXIS_PTS_X;
    internal CSymbol FIX_NO_AXIS_PTS_Y;
    internal CSymbol FIX_NO_AXIS_PTS_Z;
    internal CSymbol FIX_NO_AXIS_PTS_4;
    internal CSymbol FIX_NO_AXIS_PTS_5;
    internal CSymbol FNC_VALUES;
    internal CSymbol FORMAT;
    internal CSymbol FORMULA;
    internal CSymbol FORMULA_INV;
    internal CSymbol FRAME;
    internal CSymbol FRAME_MEASUREMENT;
    internal CSymbol FUNCTION;
    internal CSymbol FUNCTION_LIST;
    internal CSymbol FUNCTION_VERSION;
    internal CSymbol GROUP;
    internal CSymbol GUARD_RAILS;
    internal CSymbol HEADER;
    internal CSymbol IDENTIFICATION;
    internal CSymbol IF_DATA;
    internal CSymbol IN_MEASUREMENT;
    internal CSymbol LAYOUT;
    internal CSymbol LEFT_SHIFT;
    internal CSymbol LOC_MEASUREMENT;
    internal CSymbol MAP_LIST;
    internal CSymbol MATRIX_DIM;
    internal CSymbol MAX_GRAD;
    internal CSymbol MAX_REFRESH;
    internal CSymbol MEASUREMENT;
    internal CSymbol MEMORY_LAYOUT;
    internal CSymbol MEMORY_SEGMENT;
    internal CSymbol MODULE;
    internal CSymbol MOD_COMMON;
    internal CSymbol MOD_PAR;
    internal CSymbol MONOTONY;
    internal CSymbol MULTIPLEX;
    internal CSymbol NO_AXIS_PTS_X;
    internal CSymbol NO_AXIS_PTS_Y;
    internal CSymbol NO_AXIS_PTS_Z;
    internal CSymbol NO_AXIS_PTS_4;
    internal CSymbol NO_AXIS_PTS_5;
    internal CSymbol NO_OF_INTERFACES;
    internal CSymbol NO_RESCALE_X;
    internal CSymbol NO_RESCALE_Y;
    internal CSymbol NO_RESCALE_Z;
    internal CSymbol NO_RESCALE_4;
    internal CSymbol NO_RESCALE_5;
    internal CSymbol NUMBER;
    internal CSymbol OFFSET_X;
    internal CSymbol OFFSET_Y;
    internal CSymbol OFFSET_Z;
    internal CSymbol OFFSET_4;
    internal CSymbol OFFSET_5;
    internal CSymbol OUT_MEASUREMENT;
    internal CSymbol PHONE_NO;
    internal CSymbol PHYS_UNIT;
    internal CSymbol PROJECT;
    internal CSymbol PROJECT_NO;
    internal CSymbol RASTER;
    internal CSymbol READ_ONLY;
    internal CSymbol READ_WRITE;
    internal CSymbol RECORD_LAYOUT;
    internal CSymbol REF_CHARACTERISTIC;
    internal CSymbol REF_GROUP;
    internal CSymbol REF_MEASUREMENT;
    internal CSymbol REF_MEMORY_SEGMENT;
    internal CSymbol REF_UNIT;
    internal CSymbol RESERVED;
    internal CSymbol RIGHT_SHIFT;
    internal CSymbol RIP_ADDR_X;
    internal CSymbol RIP_ADDR_Y;
    internal CSymbol RIP_ADDR_Z;
    internal CSymbol RIP_ADDR_4;
    internal CSymbol RIP_ADDR_5;
    internal CSymbol RIP_ADDR_W;
    internal CSymbol ROOT;
    internal CSymbol SEED_KEY;
    internal CSymbol SIGN_EXTEND;
    internal CSymbol SOURCE;
    internal CSymbol SHIFT_OP_X;
    internal CSymbol SHIFT_OP_Y;
    internal CSymbol SHIFT_OP_Z;
    internal CSymbol SHIFT_OP_4;
    internal CSymbol SHIFT_OP_5;
    internal CSymbol SI_EXPONENTS;
    internal CSymbol SRC_ADDR_X;
    internal CSymbol SRC_ADDR_Y;
    internal CSymbol SRC_ADDR_Z;
    internal CSymbol SRC_ADDR_4;
    internal CSymbol SRC_ADDR_5;
    internal CSymbol STATIC_RECORD_LAYOUT;
    internal CSymbol STATUS_STRING_REF;
    internal CSymbol STEP_SIZE;
    internal CSymbol SUB_FUNCTION;
    internal CSymbol SUB_GROUP;
    internal CSymbol SUPPLIER;
    internal CSymbol SYMBOL_LINK;
    internal CSymbol SYSTEM_CONSTANT;
    internal CSymbol S_REC_LAYOUT;
    internal CSymbol UNIT;
    internal CSymbol UNIT_CONVERSION;
    internal CSymbol USER;
    internal CSymbol USER_RIGHTS;
    internal CSymbol VARIANT_CODING;
    internal CSymbol VAR_ADDRESS;
    internal CSymbol VAR_CHARACTERISTIC;
    internal CSymbol VAR_CRITERION;
    internal CSymbol VAR_FORBIDDEN_COMB;
    internal CSymbol VAR_SELECTION_CHARACTERISTIC;
    internal CSymbol VAR_MEASUREMENT;
    internal CSymbol VAR_NAMING;
    internal CSymbol VAR_SEPARATOR;
    internal CSymbol VERSION;
    internal CSymbol VIRTUAL;
    internal CSymbol VIRTUAL_CHARACTERISTIC;
    internal CSymbol ASAP1B_ADDRESS;
    internal CSymbol ASAP1B_CAN;
    internal CSymbol KP_BLOB;
    internal CSymbol DP_BLOB;
    internal CSymbol PA_BLOB;
    internal CSymbol QP_BLOB;
    internal CSymbol FormatSpecification;
    internal CSymbol VersionNo;
    internal CSymbol UpgradNo;
    internal CSymbol Address;
    internal CSymbol Orig_Address;
    internal CSymbol Mapping_Address;
    internal CSymbol Length;
    internal CSymbol AlignmentBorder;
    internal CSymbol label;
    internal CSymbol origin;
    internal CSymbol annotation_text_;
    internal CSymbol Number_;
    internal CSymbol Attribute;
    internal CSymbol InputQuantity;
    internal CSymbol Conversion;
    internal CSymbol MaxAxisPoints;
    internal CSymbol LowerLimit;
    internal CSymbol UpperLimit;
    internal CSymbol Name;
    internal CSymbol LongIdentifier;
    internal CSymbol Deposit_;
    internal CSymbol MaxDiff;
    internal CSymbol AxisPoints;
    internal CSymbol Position;
    internal CSymbol Datatype;
    internal CSymbol IndexIncr_;
    internal CSymbol Addressing;
    internal CSymbol MaxNumberOfRescalePairs;
    internal CSymbol Mask;
    internal CSymbol ByteOrder;
    internal CSymbol Type;
    internal CSymbol Handle;
    internal CSymbol Method;
    internal CSymbol Version_;
    internal CSymbol Maxdiff_;
    internal CSymbol ChecksumDll;
    internal CSymbol a;
    internal CSymbol b;
    internal CSymbol c;
    internal CSymbol d;
    internal CSymbol e;
    internal CSymbol f;
    internal CSymbol ConversionType;
    internal CSymbol Format_;
    internal CSymbol Unit_;
    internal CSymbol NumberValuePairs;
    internal CSymbol InVal;
    internal CSymbol OutVal;
    internal CSymbol ConversionTable;
    internal CSymbol NumberValueTriples;
    internal CSymbol InValMin;
    internal CSymbol InValMax;
    internal CSymbol CPU;
    internal CSymbol Customer_;
    internal CSymbol Size;
    internal CSymbol display_string;
    internal CSymbol Formula_;
    internal CSymbol Characteristic_;
    internal CSymbol Mode;
    internal CSymbol display_name;
    internal CSymbol ControlUnit;
    internal CSymbol Offset;
    internal CSymbol RasterGrpName;
    internal CSymbol ShortName;
    internal CSymbol RasterID;
    internal CSymbol Shift;
    internal CSymbol Numberapo;
    internal CSymbol Distance;
    internal CSymbol AxisPts_Value;
    internal CSymbol NumberOfAxisPoints;
    internal CSymbol IndexMode;
    internal CSymbol Addresstype;
    internal CSymbol FormatString;
    internal CSymbol f_x;
    internal CSymbol g_x;
    internal CSymbol ScalingUnit;
    internal CSymbol Rate;
    internal CSymbol VersionIdentifier;
    internal CSymbol GroupName;
    internal CSymbol GroupLongIdentifier;
    internal CSymbol Comment;
    internal CSymbol MessageName;
    internal CSymbol MessageSize;
    internal CSymbol MessageSource;
    internal CSymbol Startbit;
    internal CSymbol DataSize;
    internal CSymbol bitcount;
    internal CSymbol xDim;
    internal CSymbol yDim;
    internal CSymbol zDim;
    internal CSymbol MaxGradient;
    internal CSymbol Resolution;
    internal CSymbol Accuracy;
    internal CSymbol PrgType;
    internal CSymbol MemoryType;
    internal CSymbol Monotony_;
    internal CSymbol Tag;
    internal CSymbol Num;
    internal CSymbol Telnum;
    internal CSymbol ProjectNumber;
    internal CSymbol RasterName;
    internal CSymbol CalDll;
    internal CSymbol DaqDll;
    internal CSymbol PgmDll;
    internal CSymbol Mass;
    internal CSymbol Time;
    internal CSymbol ElectricCurrent;
    internal CSymbol Temperature;
    internal CSymbol AmountOfSubstance;
    internal CSymbol LuminousIntensity;
    internal CSymbol Manufacturer;
    internal CSymbol Value;
    internal CSymbol Display;
    internal CSymbol Gradient;
    internal CSymbol UserName;
    internal CSymbol UserLevelId;
    internal CSymbol CriterionName;
    internal CSymbol CriterionValue;
    internal CSymbol Separator;
    internal CSymbol MeasuringChannel;
    internal CSymbol Identifier;
    internal CSymbol Project_;
    internal CSymbol ASAP2Version;
    internal CSymbol TextString;
    internal CSymbol display_value;
    internal CSymbol PhysUnit;
    internal CSymbol StepSize;
    internal CSymbol SymbolName;
    internal CSymbol ValuePairs;
    internal CSymbol ValueTriples;
    internal CSymbol CURVE_AXIS_REF;
    internal CSymbol CurveAxis;
    internal CSymbol ECU_ADDRESS_EXTENSION;
    internal CSymbol Extension;
    internal CSymbol Dim;
  }

  /// <summary> The parser's memory manager: the blocks it handed out. </summary>
  internal struct CMemMan
  {
    /// <summary>
    /// A GCHandle, stored as an IntPtr, to the List&lt;IntPtr&gt; that ConstructMemMan creates; it
    /// is zero in a record fresh from New.
    /// </summary>
    internal IntPtr m_hBlocks;
  }

  /// <summary> List of strings (the search paths). </summary>
  internal struct CStringList
  {
    /// <summary>
    /// A GCHandle, stored as an IntPtr, to the List&lt;string&gt; that ConstructStringList creates;
    /// DeleteStringList frees it and sets it back to zero.
    /// </summary>
    internal IntPtr m_hList;
  }

  /// <summary> Context of the file being parsed. </summary>
  internal struct CFileContext
  {
    internal IntPtr m_hFile;
  }

  /// <summary>
  /// Parser options: scheme version and force flag, the A2ML/IF_DATA/CrLf/block-error flags and
  /// the code page at the offsets Asap2Parser writes them, the scheme file and A2ML file set, and
  /// the file context at offset 112.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 120)]
  internal struct CCtxParser
  {
    /// <summary>
    /// The offsets are fixed with FieldOffset rather than taken from declaration order; offset 8
    /// and the gaps after 36 and 56 are declared by no field here.
    /// </summary>
    [FieldOffset(0)] internal uint m_eSchemeVersion;
    [FieldOffset(4)] internal uint m_bForce;
    [FieldOffset(12)] internal int m_bSkipA2MLBlock;
    [FieldOffset(16)] internal int m_bSkipIfDataBlocks;
    [FieldOffset(20)] internal int m_bAllowCrLf;
    [FieldOffset(24)] internal int m_bIgnoreBlockErrors;
    [FieldOffset(28)] internal uint m_dwCodePage;
    /// <summary>
    /// IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one, so this field ends at 36 or at
    /// 40, and in both cases it stays clear of the field at 48.
    /// </summary>
    [FieldOffset(32)] internal IntPtr m_hSchemeFile;
    [FieldOffset(48)] internal IntPtr m_hA2MLFileSet;
  }

  /// <summary> Licence state: the seed handed out and whether a key was accepted. </summary>
  internal struct CSeedAndKey
  {
    /// <summary>
    /// The seed that GetSeed hands to the caller, and against which a key is passed to FCheckKey.
    /// </summary>
    internal uint m_dwSeed;
    /// <summary>
    /// A nonzero value means a key was accepted; FCheckKey sets it to 0, and bIsLicensed reads it.
    /// </summary>
    internal int m_bLicensed;
    internal int m_nReserved;

    internal struct SInitRandomNumber
    {
      internal uint m_dwSeed;
    }
  }
}

/// <summary>
/// The class is declared outside any namespace, so Asap2Symbol can name it as NativeMethods without
/// a using directive.
/// </summary>
internal static unsafe class NativeMethods
{
  internal static void InitializeVTables()
  {
  }

  /// <summary>
  /// Returns size bytes of unmanaged memory with every byte set to zero, so records built in it
  /// start with zero fields and null pointers. Because size is cast to int for AllocHGlobal, it
  /// must not exceed int.MaxValue.
  /// </summary>
  internal static void* New(uint size)
  {
    byte* p = (byte*)Marshal.AllocHGlobal((int)size);
    for (uint i = 0; i < size; i++)
      p[i] = 0;
    return p;
  }

  /// <summary>
  /// A null pointer is ignored. Any other pointer must have come from New, because it is released
  /// with FreeHGlobal.
  /// </summary>
  internal static void Delete(void* p)
  {
    if (p != null)
      Marshal.FreeHGlobal((IntPtr)p);
  }

  internal static CMemMan* ConstructMemMan(CMemMan* p)
  {
    // The GCHandle keeps the list alive while only an IntPtr in unmanaged memory refers to it, and
    // it stays allocated until FreeHandle is called on m_hBlocks.
    p->m_hBlocks = GCHandle.ToIntPtr(GCHandle.Alloc(new System.Collections.Generic.List<IntPtr>()));
    return p;
  }

  internal static CStringList* ConstructStringList(CStringList* p, int capacity)
  {
    // The capacity only sizes the list's first buffer, and the list still grows past it.
    p->m_hList = GCHandle.ToIntPtr(GCHandle.Alloc(new System.Collections.Generic.List<string>(capacity)));
    return p;
  }

  internal static void DeleteStringList(CStringList* p)
  {
    // The handle is freed first and then the record itself, so p must have come from New, and
    // neither p nor its list may be used after this call.
    FreeHandle(ref p->m_hList);
    Delete(p);
  }

  internal static void CxxCallUnwindDelDtor(delegate*<CStringList*, void> dtor, CStringList* p)
  {
    // dtor is called only for a non-null p; for example, passing DeleteStringList releases a list
    // that was built and skips a null pointer.
    if (p != null)
      dtor(p);
  }

  internal static System.Collections.Generic.List<string> Strings(CStringList* p)
  {
    // Casts the handle's target back to List<string>. This is valid only between
    // ConstructStringList and DeleteStringList, and it returns the same list object, so changes
    // made to it are kept.
    return (System.Collections.Generic.List<string>)GCHandle.FromIntPtr(p->m_hList).Target;
  }

  /// <summary> The symbol record is larger than the block the parser asks for, so it is built in its own memory. </summary>
  internal static CSymbols* ConstructSymbols(CSymbols* block)
  {
    // The caller's block is freed here, so it must have come from New and must not be used again;
    // the caller has to keep the returned pointer instead.
    Delete(block);
    var p = (CSymbols*)New((uint)sizeof(CSymbols));
    // Slot i gets the name of the i-th instance field that reflection returns, so the order
    // reflection reports is taken as the layout order. For example, if A2ML comes first, slot 0
    // holds the text "A2ML".
    var fields = typeof(CSymbols).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
    var symbols = (CSymbol*)p;
    for (int i = 0; i < fields.Length; i++)
      symbols[i].m_pszText = (char*)Marshal.StringToHGlobalUni(fields[i].Name);
    return p;
  }

  internal static void DeleteSymbols(CSymbols* p)
  {
    var symbols = (CSymbol*)p;
    // The slot count is the record size divided by one symbol's size, which equals the field count
    // because every field is one CSymbol.
    for (int i = 0; i < sizeof(CSymbols) / sizeof(CSymbol); i++)
      Marshal.FreeHGlobal((IntPtr)symbols[i].m_pszText);
    Delete(p);
  }

  internal static CCtxParser* ConstructCtxParser(CCtxParser* p)
  {
    // p is returned unchanged and nothing is written, so the fields keep what the memory held,
    // which is all zero when p came from New.
    return p;
  }

  internal static CFileContext* ConstructFileContext(CFileContext* p)
  {
    // As with ConstructCtxParser, p is returned unchanged and m_hFile keeps whatever the memory
    // held.
    return p;
  }

  internal static void InitRandomNumber(CSeedAndKey.SInitRandomNumber* p)
  {
    // Random.Next returns a value from 0 to int.MaxValue - 1, so the stored seed never has its
    // high bit set.
    p->m_dwSeed = (uint)new Random().Next();
  }

  internal static uint GetSeed(CSeedAndKey* p)
  {
    // Returns whatever CSeedAndKey holds; nothing in this file copies the value drawn by
    // InitRandomNumber into it.
    return p->m_dwSeed;
  }

  /// <summary>
  /// Checks a licence key against the seed. The key algorithm is not part of this build, so no
  /// key is accepted: the parser stays unlicensed.
  /// </summary>
  internal static bool FCheckKey(CSeedAndKey* p, uint key, ulong vendorID)
  {
    // The flag is cleared on every call, so a record that held an accepted state loses it,
    // whatever key and vendorID are passed.
    p->m_bLicensed = 0;
    return false;
  }

  internal static bool bIsLicensed(CSeedAndKey* p)
  {
    // A null pointer counts as unlicensed rather than causing a throw.
    return p != null && p->m_bLicensed != 0;
  }

  internal static string SymbolStringMarshalCpp(char* text)
  {
    // A null pointer gives an empty string. Otherwise the text is read up to its first zero
    // character, which is how the keyword buffers from ConstructSymbols are terminated.
    return text == null ? String.Empty : new string(text);
  }

  /// <summary>
  /// This is a plain struct assignment: the value is copied as it stands and no other code runs, so
  /// no reference count changes here.
  /// </summary>
  internal static void ComReferenceCopy(ATL.ComReference* target, ATL.ComReference* source)
  {
    *target = *source;
  }

  /// <summary>
  /// The slot is reset to its default value, and nothing is called on the old value.
  /// </summary>
  internal static void ComReferenceRelease(ATL.ComReference* target)
  {
    *target = default(ATL.ComReference);
  }

  internal static void FreeHandle(ref IntPtr handle)
  {
    // A zero handle is skipped, and the handle is set to zero after it is freed, so a second call
    // does nothing instead of freeing the same GCHandle again.
    if (handle != IntPtr.Zero)
      GCHandle.FromIntPtr(handle).Free();
    handle = IntPtr.Zero;
  }
}

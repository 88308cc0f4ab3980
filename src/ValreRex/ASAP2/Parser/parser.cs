using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace ValreRex.ASAP2.Parser
{
  /// <summary>
  /// Structure describing a node in the tree of data blocks in
  /// an ASAP2 file. Can be pass by value without performance
  /// losses as it consists of two pointers.
  /// </summary>
  public partial struct Asap2Block
  {
    internal unsafe Asap2Block(TBlock* pScheme, byte* pbyData)
    {
      this.m_pScheme = pScheme;
      this.m_pbyData = pbyData;
    }
    
    public unsafe bool IsNULL
    {
      get
      {
        // Either pointer being zero counts as NULL; accessors other than this one dereference
        // without checking.
        return (m_pScheme == null || m_pbyData == null);
      }   
    }

    public unsafe Asap2BlockType Type // composed block type object
    {
      get
      {
        return new Asap2BlockType(m_pScheme);
      }
    }
    
    public unsafe FileInfo BlockFileInfo // information about filename
    {
      get
      {
        // The first 4 bytes of every block's data hold the file index, and the next 4 hold the
        // line number.
        return new FileInfo((TFileInfo*)(*((int *)m_pbyData)));
      }
    }

    public unsafe uint LineNumber // line number in preprocessed file, not original file    
    {
      get
      {
        return (uint)(*((int *)(m_pbyData + 4)));
      }
    }
    
    public unsafe override int GetHashCode()
    {
      // Hash and equality use only the data pointer, so two blocks with the same data but
      // different schemes compare equal; on 64-bit the pointer is truncated to int.
      return ((int)m_pbyData);
    }
      
    public unsafe static bool operator == (Asap2Block x, Asap2Block y)
    {
      // Two NULL blocks with null data compare equal here even if their schemes differ.
      return (x.m_pbyData == y.m_pbyData);
    }      
    public unsafe static bool operator != (Asap2Block x, Asap2Block y)
    {
      return (x.m_pbyData != y.m_pbyData);
    }      
    
    // members
    unsafe private  TBlock *m_pScheme; // zero if NULL, points to meta info
    unsafe private byte *m_pbyData; // zero serves as a second NULL-Flag
  }

  /// <summary>
  /// Structure describing a node in the tree of data elements in
  /// an ASAP2 file. Can be pass by value without performance
  /// losses as it consists of three pointers and an integer.
  /// </summary>
  public partial struct Asap2Element
  {
    internal unsafe Asap2Element(TElement *pScheme, byte *pbyBlockData)
    {
      this.m_pScheme = pScheme;
      this.m_pbyBlockData = pbyBlockData;
      // 0xFFFFFFFF means no instance has been visited yet; it is larger than any valid index, so
      // the first list access starts at the head.
      this.m_dwLastIndex = 0xFFFFFFFF;
      this.m_pbyLastInst = null;
    }
    
    public unsafe bool IsNULL
    {
      get
      {
        return (m_pScheme == null || m_pbyBlockData == null);
      }   
    }
    
    public unsafe  Asap2ElementType Type // composed type of element 
    {
      get
      {
        return new Asap2ElementType(m_pScheme);
      }
    }
    
    public unsafe bool IsExisting // true if instances available, for most instances this is obsolete and always true
    {
      get
      {
        // The count word sits at a per-element offset inside the parent block data; non-zero means
        // at least one instance.
        return 0 != (*((int *)(m_pbyBlockData+m_pScheme->m_dwCountOffset)));
      }
    }
    
    public unsafe uint Count // number of instances available
    {
      get
      {
        return (*((uint *)(m_pbyBlockData+m_pScheme->m_dwCountOffset)));
      }
    }
    
    // data accessors for instance 0
    public long Integer // integer value, in case of mismatched data type throws an exception
    {
      get
      {
        return GetInteger(0);
      }
    }
    public double Real // floating point value, in case of mismatched data type throws an exception
    {
      get
      {
        return GetReal(0);
      }
    }
    public string String // string value, in case of mismatched data type throws an exception
    {
      get
      {
        return GetString(0);
      }
    }

    public Asap2Symbol Ident // identifier value, in case of mismatched data type throws an exception
    {
      get
      {
        return GetIdent(0);
      }
    }
    public Asap2Block EmbeddedBlock // embedded block value, in case of mismatched data type throws an exception
    {
      get
      {
        return GetEmbeddedBlock(0);
      }
    }
    
    public unsafe Asap2Block GetEmbeddedBlock(uint dwIndex) // effective but not efficient by index, use enumerators for iteration
    {
      if (m_pScheme->m_eDataType != TElementDataType.EMBEDDEDBLOCK)
      {
        throw new Asap2ParserException(ErrorCodes.A2PARSER_E_DATATYPE_MISMATCH);
      }
      // The count word is followed by either the block data pointer or the list head pointer, at
      // offset 4.
      byte *pbyEmbeddedBlockInstanceData = m_pbyBlockData+m_pScheme->m_dwCountOffset;
      uint dwCnt = *((uint *)pbyEmbeddedBlockInstanceData);
      // Index checks come before any pointer is followed, so an empty element reports invalid data
      // rather than an out-of-range index.
      if (dwIndex >= dwCnt)
      {
        if (dwCnt == 0)
        {
          throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID);
        }
        throw new ArgumentOutOfRangeException("dwIndex");
      }
      // Only a non-repeatable block, or a repeatable one without a list offset, sits directly at
      // the count word plus 4; every other case is a linked list of instances that must be walked.
      if (m_pScheme->m_bInstanceList == 0 && (m_pScheme->m_bRepeatable == 0 || m_pScheme->m_dwFirstListElementOffset == 0xFFFFFFFF))
      {
        return new Asap2Block(m_pScheme->m_pNestingScheme, *((byte * *)(pbyEmbeddedBlockInstanceData + 4))); // then the block is always there, but may be repeatable
      }
      uint dwLastIndex = m_dwLastIndex;
      byte *pbyNestedBlockData;
      // Walking only goes forward, so a request below the cached index restarts from the list
      // head; the initial 0xFFFFFFFF makes the first call always take this branch.
      if (dwLastIndex > dwIndex)
      {
        m_dwLastIndex = dwIndex;
        pbyNestedBlockData = *((byte * *)(m_pbyBlockData+m_pScheme->m_dwCountOffset+4));
      }
      else
      {
        m_dwLastIndex = dwIndex;
        // Cached walk: with the last index 3 and a request for 5, only 2 steps are taken from the
        // cached instance.
        dwIndex-=dwLastIndex;
        pbyNestedBlockData = m_pbyLastInst;
      }
      for (; dwIndex > 0; --dwIndex)
      {
        // Each list node starts with a pointer to the next node, so one dereference moves one
        // instance forward.
        pbyNestedBlockData = *((byte * *)pbyNestedBlockData); // next instance
      }
      // The cache is written into this struct value, so only calls on the same variable benefit; a
      // copy keeps its own cache.
      m_pbyLastInst = pbyNestedBlockData;
      // The block data follows the next pointer, so the returned data pointer skips one pointer
      // size.
      return new Asap2Block(m_pScheme->m_pNestingScheme,pbyNestedBlockData+sizeof(IntPtr)); // nested second level blocks are list elements
    }
    public unsafe bool IsEnumValid(uint dwIndex) // checks instance index for validity and existence of IF_DATA definition
    {
      if (m_pScheme->m_eDataType != TElementDataType.ENUMERATOR)
      {
        throw new Asap2ParserException(ErrorCodes.A2PARSER_E_DATATYPE_MISMATCH);
      }
      uint dwCnt = *((uint *)(m_pbyBlockData+m_pScheme->m_dwCountOffset));
      if (dwIndex >= dwCnt)
      {
        if (dwCnt == 0)
        {
          throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID);
        }
        throw new ArgumentOutOfRangeException("dwIndex"); // index out of range
      }
      // A null member means the enumerator instance exists but has no matching definition.
      return null != _pGetEnumMember(dwIndex);
    }

    public long EnumValue // value of enumerator, exception in case of mismatched data type, other exceptions indicate wrong instance access
    {
      get
      {
        return GetEnumValue(0); // result for instance 0
      }
    }

    public unsafe long GetEnumValue(uint dwIndex) // access to enumerator instances to read value of IF_DATA definition (ASAP2 meta language), exception in case of mismatched data type
    {
      if (m_pScheme->m_eDataType != TElementDataType.ENUMERATOR)
      {
        throw new Asap2ParserException(ErrorCodes.A2PARSER_E_DATATYPE_MISMATCH);
      }
      uint dwCnt = *((uint *)(m_pbyBlockData+m_pScheme->m_dwCountOffset));
      if (dwIndex >= dwCnt)
      {
        if (dwCnt == 0)
        {
          throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID);
        }
        throw new ArgumentOutOfRangeException("dwIndex");
      }
      // The instance may be in range and still have no member, which is reported as invalid data
      // rather than a range error.
      TEnumMember *pEnumMember = _pGetEnumMember(dwIndex);
      if (pEnumMember == null)
      {
        throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUESTED_DATA_INVALID);
      }
      return pEnumMember->m_nEnumValue;
    }
    
    // information about block this element is a component of

    public unsafe Asap2Block Parent // parent block, never returns NULL element as each element has a parent
    {
      get
      {
        // The element shares its parent's data pointer, so the parent block is rebuilt from the
        // scheme's parent and the same data.
        return new Asap2Block(m_pScheme->m_pParent, m_pbyBlockData);
      }
    }
    
    public unsafe override int GetHashCode()
    {
      // Elements of the same parent block share this pointer, so they hash and compare equal to
      // each other.
      return ((int)m_pbyBlockData);
    }
      
    public unsafe static bool operator == (Asap2Element x, Asap2Element y)
    {
      return (x.m_pbyBlockData == y.m_pbyBlockData);
    }      
    public unsafe static bool operator != (Asap2Element x, Asap2Element y)
    {
      return (x.m_pbyBlockData != y.m_pbyBlockData);
    }      
    
    // members
    unsafe private TElement *m_pScheme; // zero if NULL, points to meta info
    unsafe private byte *m_pbyBlockData; // zero serves as a second NULL-Flag, points to data of parent block

    private uint m_dwLastIndex; // speeds up access to enumerators with different instances in an instance list
    unsafe private byte *m_pbyLastInst; // speeds up access to enumerators with different instances in an instance list
  }

  /// <summary>
  /// Used error codes.
  /// </summary>
  public enum ErrorCodes : int
  { // internal errors
    A2PARSER_E_INTERNAL_ERROR = 0x200, // as a rule: should never occur

    A2PARSER_E_CANCELLED = 0x201, // was cancelled by client

    // preprocessor exceptions

    A2PARSER_E_BUFFER_TOO_SMALL = 0x300, // internal buffer too small

    // exceptions on access to result tree

    A2PARSER_E_DATATYPE_MISMATCH = 0x301, // try to access value / collection if different type
    A2PARSER_E_REQUESTED_DATA_INVALID = 0x302, // try to access not existing value / collection, e.g. enum item if IF_DATA ASAP1B_DAMOS undefined

    
    A2PARSER_E_CANNOT_OPEN_FILE = 0x304,
    A2PARSER_E_REQUEST_INVALID_ON_DATATYPE = 0x305,

    A2PARSER_E_BLOCK_NOT_NAMED = 0x306,
    A2PARSER_E_PATH_NOT_ABSOLUTE = 0x307,
    A2PARSER_E_BLOCK_NOT_A_LIST = 0x308
  }

  // delegates defining client callback functions

  [return: MarshalAs(UnmanagedType.U1)]
  unsafe public delegate bool ErrorDelegate(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity, uint dwErrorNumber, string sErrorText);

  /// <summary>
  /// Both callbacks return a one-byte bool to native callers.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  unsafe public delegate bool ProgressDelegate(string sPathName, uint dwLineNumber);
}

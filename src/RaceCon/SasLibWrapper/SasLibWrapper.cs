/*
 * Declares managed mirrors of a native library's data so they can be marshaled: sequential-layout
 * structs whose field order, field types and MarshalAs attributes fix each native offset and size,
 * plus int-backed enums for the codes those structs carry. Every struct therefore has to keep its
 * fields in the same order and width as the native side, or every later field is read from the
 * wrong offset. Variable-length native arrays arrive as a count field next to a private IntPtr,
 * and a read-only property passes both to SAsLib.buildArray on every read. Four structs override
 * ToString to print their fields for diagnostics.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace RaceCon.SasLibWrapper
{
   #region Value Types
   /// <summary>
   /// Five shorts in a row with no padding give a 10-byte native block, so any field added or
   /// reordered shifts every following field of tRecordLayout2, which embeds this struct.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAlignment
   {
      public short Byte;
      public short Word;
      public short Long;
      public short Float32IEEE;
      public short Float64IEEE;

      /// <summary>
      /// Joins the labelled values with single spaces; for example Byte=1, Word=2, Long=4,
      /// Float32IEEE=4, Float64IEEE=8 prints "AlByte:1 AlWord:2 AlLong:4 AlFloat32IEEE:4
      /// AlFloat64IEEE:8". The labels carry an "Al" prefix that the field names lack.
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder retVal = new System.Text.StringBuilder();
         retVal.Append("AlByte:" + Byte);
         retVal.Append(" AlWord:" + Word);
         retVal.Append(" AlLong:" + Long);
         retVal.Append(" AlFloat32IEEE:" + Float32IEEE);
         retVal.Append(" AlFloat64IEEE:" + Float64IEEE);
         return retVal.ToString();
      }
   }

   /// <summary>
   /// The enums marshal as 4-byte ints, so with default packing Position sits at offset 0, two
   /// padding bytes follow, and DataType, IndexMode and AddrType land at 4, 8 and 12, for 16 bytes
   /// in all.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tFncValues
   {
      public Int16 Position;
      public TDataType DataType;
      public TIndexMode IndexMode;
      public TAddrType AddrType;

      /// <summary>
      /// Enum ToString prints the member name, or the bare number when the value matches no member,
      /// so DataType -1 prints "UNKNOWN" while 42 prints "42".
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder retVal = new System.Text.StringBuilder();
         retVal.Append("Position:" + Position);
         retVal.Append(" DataType:" + DataType.ToString());
         retVal.Append(" IndexMode:" + IndexMode.ToString());
         retVal.Append(" AddressType:" + AddrType.ToString());
         return retVal.ToString();
      }
   }

   /// <summary>
   /// No at offset 0, two padding bytes, then DataType at offset 4, for 8 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAblDataType
   {
      public Int16 No;
      public TDataType DataType;

      public override string ToString()
      {
         System.Text.StringBuilder retVal = new System.Text.StringBuilder();
         retVal.Append("No:" + No);
         retVal.Append(" DataType:" + DataType.ToString());
         return retVal.ToString();
      }
   }

   /// <summary>
   /// The same kinds of field as tFncValues but in a different order: the three enums take offsets
   /// 0, 4 and 8 and Position takes 12, with trailing padding to 16 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAxisPtsRl
   {
      public TDataType DataType;
      public TIndexIncrOrDecr IndexIncrOrDecr;
      public TAddrType AddrType;
      public Int16 Position;

      public override string ToString()
      {
         System.Text.StringBuilder retVal = new System.Text.StringBuilder();
         retVal.Append("DataType:" + DataType.ToString());
         retVal.Append(" IndexIncrOrDecr:" + IndexIncrOrDecr.ToString());
         retVal.Append(" AddressType:" + AddrType.ToString());
         retVal.Append(" Position:" + Position);
         return retVal.ToString();
      }
   }

   /// <summary>
   /// Carries a fixed block of record-layout entries inline rather than through a pointer.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct RL2
   {
      /// <summary>
      /// ByValArray embeds exactly 40 entries in the native block; when marshaling to native the
      /// managed array has to be non-null with exactly that length, and default(RL2) leaves Records
      /// null.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
      public RLIntern[] Records;

      /// <summary>
      /// Only a size of 40 fits the SizeConst above; any other size produces an array whose length
      /// differs from the declared inline block.
      /// </summary>
      public RL2(int size)
      {
         Records = new RLIntern[size];
      }

      /// <summary>
      /// Pairs a record-layout kind with its SubItem data: a 4-byte enum followed by the 16-byte
      /// SubItem.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct RLIntern
      {
         public TSAsLibRLType Type;
         public tRecordLayout2.SubItem Data;
      }
   }

    #endregion

    #region Ref Types

    /// <summary>
    /// The five single-byte fields occupy offsets 0 to 4, and because Optional starts with a 4-byte
    /// BOOL and holds a pointer, it begins at the next aligned offset, 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct XcpSegment
    {
        public byte segmentNumber;
        public byte numberOfPages;
        public byte addressExtension;
        public byte compressionMethod;
        public byte encryptionMethod;
        public Optional optional;


        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Optional
        {
            /// <summary>
            /// Marshals the flag as a 4-byte integer where any nonzero value reads as true, so each
            /// flag takes four bytes, not one.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool checksum;
            public ChecksumParam checksumParam;
            public uint numberPages;
            /// <summary>
            /// Native pointer to numberPages XcpPage records; it stays private so callers reach the
            /// records only through xcpPages.
            /// </summary>
            IntPtr pagesArr;

            public XcpPage[] xcpPages
            {
                get
                {
                    // Calls buildArray again on every read, passing the count and the pointer, so
                    // a loop that reads xcpPages repeatedly repeats that work; keep the result in
                    // a local instead.
                    return SAsLib.buildArray<XcpPage>(numberPages, pagesArr);
                }
            }

            public uint numberAddressMaps;
            /// <summary>
            /// Pointer to numberAddressMaps XcpAddressMapping records of 12 bytes each, read only
            /// through xcpAddressMaps.
            /// </summary>
            IntPtr addressMapArr;

            public XcpAddressMapping[] xcpAddressMaps
            {
                get
                {
                    return SAsLib.buildArray<XcpAddressMapping>(numberAddressMaps, addressMapArr);
                }
            }
            [MarshalAs(UnmanagedType.Bool)]
            public bool pgmVerify;
            public uint pgmVerifyParam;


            /// <summary>
            /// Has no StructLayout attribute, but C# structs default to sequential layout, so its
            /// fields still follow declaration order.
            /// </summary>
            public struct ChecksumParam
            {
                public ChecksumType checksumType;
                public uint maxBlockSize;
                public tAsapString externalFunction;
            }
        }
    }
    #endregion

   #region Var Types

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tDaqList
   {
      public UInt32 daqListNumber;

      public Optional optional;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct Optional
      {
         /// <summary>
         /// Each BOOL is followed by its parameter; the byte parameters are followed by three
         /// padding bytes so the next BOOL starts on a 4-byte boundary, giving offsets 0, 4, 8, 12,
         /// 16, 20, 24, 28, 32, 36 and predefined at 40.
         /// </summary>
         [MarshalAs(UnmanagedType.Bool)]
         public bool daqListType;
         public DaqListType daqListTypeParam;
         [MarshalAs(UnmanagedType.Bool)]
         public bool maxOdt;
         public byte maxOdtParam;
         [MarshalAs(UnmanagedType.Bool)]
         public bool maxOdtEntries;
         public byte maxOdtEntriesParam;
         [MarshalAs(UnmanagedType.Bool)]
         public bool firstPid;
         public byte firstPidParam;
         [MarshalAs(UnmanagedType.Bool)]
         public bool eventFixed;
         public uint eventFixedParam;

         public Predefined predefined;

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
         public struct Predefined
         {
            public uint numberOdt;

            /// <summary>
            /// Native pointer to numberOdt tPredefinedOdt records, exposed only through the odts
            /// property, which calls buildArray on each read.
            /// </summary>
            private IntPtr odtArr;

            public tPredefinedOdt[] odts
            {
               get
               {
                  return SAsLib.buildArray<tPredefinedOdt>(numberOdt, odtArr);
               }
            }
         }
      }
   }

    #endregion

   #region Enums and Const
   public static class Constants
   {
      /// <summary>
      /// All three sentinels share the value 0, so a real zero alignment or offset cannot be told
      /// apart from unknown by value alone.
      /// </summary>
      public const int
         SASLIB_ALIGNMENT_UNKNOWN = 0,
         SASLIB_RAM_OFFSET_UNKNOWN = 0,
         SASLIB_ROM_OFFSET_UNKNOWN = 0;

      /// <summary>
      /// 0xFFFFFFFF held in a 64-bit constant: the low 32 bits are set and the upper 32 are zero,
      /// so comparing against a full 64-bit all-ones value does not match.
      /// </summary>
      public const UInt64
         SASLIB_BIT_MASK_UNKNOWN = 0xFFFFFFFF,
         SASLIB_ADDRESS_UNKNOWN = 0xFFFFFFFF;

      /// <summary>
      /// MAX_NUM_COMPU_TAB_PAIRS and MAX_NUM_COMPU_VTAB_PAIRS serve as SizeConst in tCompuTab and
      /// tCompuVTab, so changing either changes those structs' native size.
      /// </summary>
      public const int
         SASLIB_NUM_MEMORY_SEGMENT_OFFSETS = 5,
         SASLIB_MAX_NUM_AXIS_DESCRIPTIONS = 3,
         SASLIB_NUM_COMPU_METHOD_COEFFS = 6,
         SASLIB_MAX_NUM_COMPU_TAB_PAIRS = 256,
         SASLIB_MAX_NUM_COMPU_VTAB_PAIRS = 20;
   }

   /// <summary>
   /// UNKNOWN is -1, outside the 0 to 10 range of the real types.
   /// </summary>
   public enum TDataType
   {
      UNKNOWN = -1,
      UBYTE = 0,
      SBYTE = 1,
      UWORD = 2,
      SWORD = 3,
      ULONG = 4,
      SLONG = 5,
      UTRIPLE = 6,
      STRIPLE = 7,
      FLOAT32_IEEE = 8,
      FLOAT64_IEEE = 9,
      STRING = 10
   }

   public enum TIndexMode
   {
      UNKNWN = 0,
      COLUMN_DIR = 1,
      ROW_DIR = 2
   }

   /// <summary>
   /// UNKNOWN (-1) and UNKNWN (0) are distinct values, so a check against one of them does not
   /// catch the other.
   /// </summary>
   public enum TAddrType
   {
      UNKNOWN = -1,
      UNKNWN = 0,
      PBYTE = 1,
      PWORD = 2,
      PLONG = 3,
      DIRECT = 4,
      INDIRECT = 5
   }

   public enum TAxisPtsType
   {
      UNKNOWN = -1,
      DEPOSIT = 0,
      FIX_AXIS_PAR = 1,
      FIX_AXIS_PAR_DIST = 2
   }

   /// <summary>
   /// The Description attributes attach display text that reflection can read; UNKNOWN has none.
   /// </summary>
   public enum TAxisType
   {
      UNKNOWN = -1,
      [Description("Standard axis points")]
      STD_AXIS = 0,
      [Description("Com axis points")]
      COM_AXIS = 1,
      [Description("Fix axis points")]
      FIX_AXIS = 2,
   }

   /// <summary>
   /// Three 4-byte unsigned fields, 12 bytes with no padding.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TBaudDef
   {
      public UInt32 baudeRate;
      public UInt32 diagMode;
      public UInt32 ikBaudRate;
   }

   /// <summary>
   /// Has both UNKNOWN (-1) and UNKNWN (0), like TAddrType.
   /// </summary>
   public enum TByteOrder
   {
      UNKNOWN = -1,
      UNKNWN = 0,
      LITTLE_ENDIAN = 1,
      BIG_ENDIAN = 2,
      MSB_FIRST = 3,
      MSB_LAST = 4
   }

   /// <summary>
   /// Numbers its members differently from TByteOrder, so a plain cast does not carry the name
   /// across: TByteOrder.MSB_FIRST is 3, and 3 cast to TIFDByteOrder matches no member.
   /// </summary>
   public enum TIFDByteOrder
   {
      UNKNOWN = 0,
      MSB_FIRST = 1,
      MSB_LAST = 2
   }

   public enum TCharacteristicType
   {
      UNKNOWN = -1,
      VALUE = 0,
      CURVE = 1,
      MAP = 2,
      CUBOID = 3,
      VAL_BLK = 4,
      ASCII = 5,
      NO_CHARACTERISTIC = 6
   }

   public enum TCompuMethodType
   {
      UNKNOWN = -1,
      TAB_INTP = 0,
      TAB_NOINTP = 1,
      RAT_FUNC = 2,
      FORM = 3,
      TAB_VERB = 4
   }

   /// <summary>
   /// The values 0x10 and 0x20 here and 0x40 and 0x80 in TCopyRamIntoFlash use separate bits, so
   /// values from the two enums do not overlap.
   /// </summary>
   public enum TCopyFlashIntoRam
   {
      UNKNOWN = -1,
      INITBYECU = 0x10,
      INITBYTOOL = 0x20
   }

   public enum TCopyRamIntoFlash
   {
      UNKNOWN = -1,
      NOFLASH = 0x00,
      AUTOFLASH = 0x40,
      TOOLFLASH = 0x80
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TFlashCopy
   {
      public TCopyRamIntoFlash modeCopyRamIntoFlash;
      public UInt32 numberLocalRoutine;
      public TLocalRoutine resultLocalRoutine;
      public TCopyFlashIntoRam modeCopyFlashIntoRam;
      public UInt32 diagnosticMode;

      /// <summary>
      /// The three private count and pointer pairs are never exposed, but they still take part in
      /// the sequential layout, so the struct's size includes them.
      /// </summary>
      private UInt32 numberCopyFrame;
      private IntPtr copyFrameArr;

      private UInt32 numberRncResult;
      private IntPtr rncResultArr;

      private UInt32 numberCopyPara;
      private IntPtr copyParaArr;

   }

   public enum TDepositType
   {
      UNKNOWN = -1,
      DIFFERENCE = 0,
      ABSOLUTE = 1
   }

   /// <summary>
   /// Unlike most enums here, the unknown member is 0 and there is no -1.
   /// </summary>
   public enum TIndexIncrOrDecr
   {
      UNKNWN = 0,
      INDEX_INCR = 1,
      INDEX_DECR = 2
   }



   public enum TLocalRoutine
   {
      REQUEST_UNKNOWN = -1,
      REQUEST = 0,
      START = 1
   }

   /// <summary>
   /// Each named member below ALL is a single bit, so combined kinds can be built with | and tested
   /// with HasFlag.
   /// </summary>
   [Flags]
   public enum TSAsLibElementType
   {
      PROJECT = 0x00000001,
      MODULE = 0x00000002,
      MEMORY_SEGMENT = 0x00000004,
      SYSTEM_CONSTANT = 0x00000008,
      CHARACTERISTIC = 0x00000010,
      MEASUREMENT = 0x00000020,
      FUNCTION = 0x00000040,
      COMPU_METHOD = 0x00000080,
      COMPU_TAB = 0x00000100,
      COMPU_VTAB = 0x00000200,
      RECORD_LAYOUT = 0x00000400,
      AXIS_PTS = 0x00000800,
      VARIANT_CODING = 0x00001000,
      CALIBRATION_METHOD = 0x00002000,
      ALL = 0x19999BCF
   }

   /// <summary>
   /// Values 1 to 30 follow the same order as the thirty named SubItem fields of tRecordLayout2,
   /// from FncValues to DistOpZ.
   /// </summary>
   public enum TSAsLibRLType
   {
      UNKNOWN = -1,
      RESERVED = 0,
      FNC_VALUES = 1,
      IDENTIFICATION = 2,
      AXIS_PTS_X = 3,
      AXIS_PTS_Y = 4,
      AXIS_PTS_Z = 5,
      AXIS_RESCALE_X = 6,
      AXIS_RESCALE_Y = 7,
      AXIS_RESCALE_Z = 8,
      NO_AXIS_PTS_X = 9,
      NO_AXIS_PTS_Y = 10,
      NO_AXIS_PTS_Z = 11,
      NO_RESCALE_X = 12,
      NO_RESCALE_Y = 13,
      NO_RESCALE_Z = 14,
      SRC_ADDR_X = 15,
      SRC_ADDR_Y = 16,
      SRC_ADDR_Z = 17,
      RIP_ADDR_X = 18,
      RIP_ADDR_Y = 19,
      RIP_ADDR_Z = 20,
      RIP_ADDR_W = 21,
      SHIFT_OP_X = 22,
      SHIFT_OP_Y = 23,
      SHIFT_OP_Z = 24,
      OFFSET_X = 25,
      OFFSET_Y = 26,
      OFFSET_Z = 27,
      DIST_OP_X = 28,
      DIST_OP_Y = 29,
      DIST_OP_Z = 30,
   }

    /// <summary>
    /// Error codes are negative, OK is 0, and the only positive member is EXECUTION_INTERRUPTED, so
    /// a test for "&lt; 0" and a test for "!= OK" give different answers for 1.
    /// </summary>
    public enum TSAsLibReturnCode
    {
        ENCODING_ERROR = -222,
        DECODING_ERROR = -221,
        IFDATA_NO_IF_DATA_MODULE_ACCESS = -220,
        IFDATA_NO_IFDATA_INSTANCE = -219,
        IFDATA_IFDATA_NOT_FOUND = -218,
        IFDATA_NULL_PTR = -217,
        INDEX_ERROR = -204,
        DATA_LENGTH_ERROR = -203,
        NEGATIVE_RESPONSE = -202,
        UNSUPPORTED_PROTOCOL = -201,
        EXISTING_PROJECT_ERROR = -118,
        NO_IF_DATA_ACCESS = -117,
        NO_SYSTEM_CONSTANT_ACCESS = -116,
        NO_REFERENCE_ACCESS = -115,
        NO_RECORD_LAYOUT_ACCESS = -114,
        NO_AXIS_PTS_ACCESS = -113,
        NO_COMPU_VTAB_ACCESS = -112,
        NO_COMPU_TAB_ACCESS = -111,
        NO_COMPU_METHOD_ACCESS = -110,
        NO_FUNCTION_ACCESS = -109,
        NO_MEASUREMENT_ACCESS = -108,
        NO_CHARACTERISTIC_ACCESS = -107,
        NO_MEMORY_SEGMENT_ACCESS = -106,
        NO_MODULE_ACCESS = -105,
        NO_PROJECT_ACCESS = -104,
        NO_INSTANCE = -103,
        ASAP_FILE_MISPLACED_OBJECT = -102,
        ASAP_FILE_SYNTAX_ERROR = -101,
        EOF = -7,
        INCLUDE_FILE_ACCESS_ERROR = -6,
        OUTFILE_ACCESS_ERROR = -5,
        INFILE_ACCESS_ERROR = -4,
        OUT_OF_MEMORY = -3,
        DEFAULT = -2,
        ERROR = -1,
        OK = 0,
        EXECUTION_INTERRUPTED = 1
    }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TSecurityAccess
   {
      public UInt32 accessMode;
      public UInt32 seedAndKeyMethod;
      public UInt32 delayTime;
   }

   /// <summary>
   /// The 4-element ByValArray is embedded inline, so the array has to hold exactly 4 values when
   /// marshaled to native; with the six uints after it the struct is 40 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TSeram
   {
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
      public UInt32[] seram;
      public UInt32 flashPage;
      public UInt32 ramPage;
      public UInt32 readAccessFData;
      public UInt32 verifyAccesFCode;
      public UInt32 readAccessFCode;
      public UInt32 upDownLoad;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TSourceKWP2000_QPBlob
   {
      public UInt32 number;
      public int mode;
      public UInt32 blockModeIdentifier;
      public UInt32 maxSamplingRate;
      public UInt32 maxNoOfSignals;
   }

   /// <summary>
   /// The leading underscore is there because a C# identifier cannot start with a digit;
   /// ScalingUnit uses the same convention.
   /// </summary>
   public enum TStimulationMode
   {
      UNKNOWN = 0,
      WUP = 1,
      _5BAUD = 2
   }

   /// <summary>
   /// Six 4-byte fields, 24 bytes with no padding.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct TTimeDef
   {
      public UInt32 p1Max;
      public UInt32 p2Min;
      public UInt32 p2Max;
      public UInt32 p3Min;
      public UInt32 p3Max;
      public UInt32 p4Min;
   }

   public enum XcpAccessType
   {
      NOT_ALLOWED = 0,
      WITHOUT_ECU_ONLY = 1,
      WITH_ECU_ONLY = 2,
      DONT_CARE = 3
   }

   /// <summary>
   /// Three uints, 12 bytes per record; XcpSegment reads arrays of these through buildArray.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct XcpAddressMapping
   {
      public uint sourceAddress;
      public uint destinationAddress;
      public uint length;
   }

   /// <summary>
   /// No explicit values, so SAS_IFD_AE_DAQ is 0 and SAS_IFD_AE_ODT is 1.
   /// </summary>
   public enum AddressExtension
   {
      SAS_IFD_AE_DAQ,
      SAS_IFD_AE_ODT
   }

   /// <summary>
   /// The value 2 is skipped: DAQ is 3, not 2.
   /// </summary>
   public enum AddressExtensionXCP
   {
      FREE = 0,
      ODT = 1,
      DAQ = 3
   }

   public enum AddressGranularity
   {
      BYTE = 0x01,
      WORD = 0x02,
      DWORD = 0x04
   }

   public enum ChecksumCalculation
   {
      ACTIVE_PAGE = 0x00,
      BIT_OR_WITH_OPT_PAGE = 0x01
   }

   /// <summary>
   /// USER_DEFINED breaks the 1 to 9 sequence with 0xFF.
   /// </summary>
   public enum ChecksumType
   {
      ADD_11 = 0x01,
      ADD_12 = 0x02,
      ADD_14 = 0x03,
      ADD_22 = 0x04,
      ADD_24 = 0x05,
      ADD_44 = 0x06,
      CRC_16 = 0x07,
      CRC_16_CITT = 0x08,
      CRC_32 = 0x09,
      USER_DEFINED = 0xFF
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAnnotation
   {
      public tAsapString Label;
      public tAsapString Origin;
      /// <summary>
      /// ByValTStr embeds a 2048-character ANSI buffer in the struct, which includes the
      /// terminating null, so at most 2047 characters fit and longer text is cut off when
      /// marshaled.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
      public string AnnotationText;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAnnotation2
   {
      public tAsapString Label;
      public tAsapString Origin;
      /// <summary>
      /// Unlike tAnnotation, the text travels as a pointer to a null-terminated ANSI string, so its
      /// length is not fixed by the struct.
      /// </summary>
      [MarshalAs(UnmanagedType.LPStr)] 
      public string AnnotationText;
   }

   public enum tAttribute
   {
      UNKNOWN = -1,
      INTERN = 0,
      EXTERN = 1
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAxisPts
   {
      public tAsapString Name;
      public tAsapString Description;
      public UInt32 Address;
      public tAsapString Measurement;
      public tAsapString RecordLayout;
      public tAsapDouble MaxDiff;
      public tAsapString CompuMethod;
      public Int16 MaxAxisPoints;
      public tAsapDouble LowerLimit;
      public tAsapDouble UpperLimit;
      /// <summary>
      /// A 16-bit integer rather than a bool, so any nonzero value has to be treated as set.
      /// </summary>
      public Int16 ReadOnly;
      public tAsapString Format;
      public TDepositType DepositType;
      public TByteOrder ByteOrder;
      public UInt32 UserData;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCalibrationMethod
   {
      public tAsapString Name;
      public Int32 Version;
      public UInt32 NumCalibrationHandles;
   }


   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCanParam
   {
      public UInt32 freq;
      /// <summary>
      /// Exactly two bytes inline after the 4-byte freq, so the array has to have length 2 when
      /// marshaled and the struct pads to 8 bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
      public byte[] btr;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tChecksumParam
   {
      public uint checksumCalcProc;
      public uint maxBlockLength;
      public ChecksumCalculation checksumCalculation;
   }

   public enum Clock
   {
      XCP_SLAVE_CLOCK = 0,
      ECU_CLOCK = 1,
      XCP_SLAVE_GRANDMASTER_CLOCK = 2,
      ECU_GRANDMASTER_CLOCK = 3
   }
   
   /// <summary>
   /// The eight uuid bytes fill offsets 0 to 7, the three enums take 8, 12 and 16, quality sits at
   /// 20 with three padding bytes, characterization spans 24 to 35, maxTsBeforeWrapAround is at 36
   /// and epoch at 40, for 44 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tClock
   {
      public byte uuid1;
      public byte uuid2;
      public byte uuid3;
      public byte uuid4;
      public byte uuid5;
      public byte uuid6;
      public byte uuid7;
      public byte uuid8;
      public Clock clock;
      public Readability readability;
      public SynchronizationFeatures synchronizationFeatures;
      public byte quality;
      public tTimestampCharacterization characterization;
      public uint maxTsBeforeWrapAround;
      public Epoch epoch;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCompuTab
   {
      public tAsapString Name;
      public tAsapString Description;
      public tCompuMethod.tCompuMethodType CompuTabType;
      public Int32 NumValuePairs;
      /// <summary>
      /// The inline array always has SASLIB_MAX_NUM_COMPU_TAB_PAIRS slots whatever NumValuePairs
      /// holds, and a managed array marshaled to native has to be that long.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.SASLIB_MAX_NUM_COMPU_TAB_PAIRS)]
      public tTab[] Tab;
      public tAsapString DefaultValue;
      public UInt32 UserData;
   }


   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCompuVTab
   {
      public tAsapString Name;
      public tAsapString Description;
      public tCompuMethod.tCompuMethodType CompuVTabType;
      public Int32 NumValuePairs;
      /// <summary>
      /// Same fixed inline scheme as tCompuTab, with SASLIB_MAX_NUM_COMPU_VTAB_PAIRS slots.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.SASLIB_MAX_NUM_COMPU_VTAB_PAIRS)]
      public tVTab[] VTab;
      public tAsapString DefaultValue;
      public UInt32 UserData;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tDaqListCanId
   {
      public Mode mode;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct Mode
      {
         /// <summary>
         /// BOOL followed by the nested Fixed struct, whose own BOOL and uint make 8 bytes, so Mode
         /// is 12 bytes.
         /// </summary>
         [MarshalAs(UnmanagedType.Bool)]
         public bool variable;
         public Fixed fixd;

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
         public struct Fixed
         {
            [MarshalAs(UnmanagedType.Bool)]
            public bool fixedSupported;
            public uint canId;
         }
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tDefinedPages_CCP
   {
      public uint logicalNumber;
      public tAsapString memoryPage;
      public uint addressExtension;
      public uint baseAddress;
      public uint numberOfBytes;
      public uint memoryPageInRAM;
      public uint memoryPageInROM;
      public uint memoryPageInFLASH;
      public uint memoryPageInEEPROM;
      public uint memoryPageRAM_INIT_BY_ECU;
      public uint memoryPageRAM_INIT_BY_TOOL;
      public uint memoryPageAUTO_FLASH_BACK;
      public uint memoryPageFLASH_BACK;
      public uint memoryPageDEFAULT;
   }

   /// <summary>
   /// DAQ_STIM is 3, the bitwise OR of DAQ (1) and STIM (2); DaqListType repeats these values,
   /// though neither enum carries [Flags].
   /// </summary>
   public enum Direction
   {
      DAQ = 0x01,
      STIM = 0x02,
      DAQ_STIM = 0x03
   }

   public enum DaqConfigType
   {
      STATIC = 0,
      DYNAMIC = 1
   }

   public enum DaqListType
   {
      DAQ = 0x01,
      STIM = 0x02,
      DAQ_STIM = 0x03
   }

   public enum DaqMode
   {
      ALTERNATING = 0,
      BURST = 1
   }

   /// <summary>
   /// No explicit values, so XCP_SLAVE_CLOCK is 0 and ECU_CLOCK is 1.
   /// </summary>
   public enum DaqTimestampsRelateTo
   {
      XCP_SLAVE_CLOCK,
      ECU_CLOCK,
   }

   public enum EcuAccessType
   {
      NOT_ALLOWED = 0,
      WITHOUT_XCP_ONLY = 1,
      WITH_XCP_ONLY = 2,
      DONT_CARE = 3
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tEvent
   {
      public tAsapString eventChannelName;
      public tAsapString eventChannelShortName;
      public uint eventChannelNumber;
      public Direction direction;
      public byte maxDaqList;
      public byte timeCycle;
      public byte timeUnit;
      public byte priority;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tExtVisualisation
   {
      public tVersion version;
      public tIFDIndexBase indexBase;
      /// <summary>
      /// tVersion takes 8 bytes and indexBase 4, so stepSize is aligned to offset 16 after four
      /// padding bytes.
      /// </summary>
      public Double stepSize;
      public int arrDim_X;
      public int arrDim_Y;
      public int eventChannelPreset;
      public tAsapString displayDirective;
      public int ramFixAddress;
   }

   public enum tIFDIndexBase
   {
      UNKNOWN = -1,
      ZERO = 0,
      ONE = 1
   }

   public enum OptimisationType
   {
      DEFAULT = 0,
      ODT_TYPE_16 = 1,
      ODT_TYPE_32 = 2,
      ODT_TYPE_64 = 3,
      ODT_TYPE_ALIGNMENT = 4,
      MAX_ENTRY_SIZE = 5
   }

   public enum OverloadIndication
   {
      NO_INDICATION = 0x00,
      PID = 0x01,
      EVENT = 0x02
   }

   public enum PgmMode
   {
      ABSOLUTE = 0x01,
      FUNCTIONAL = 0x02,
      ABSOLUTE_AND_FUNCTIONAL = 0x03
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tPredefinedOdtEntry
   {
      /// <summary>
      /// odtEntry is at offset 0, three padding bytes follow, address is at 4, and the three
      /// trailing bytes are at 8, 9 and 10, padded to 12 bytes.
      /// </summary>
      public byte odtEntry;
      public uint address;
      public byte addressExtension;
      public byte sizeOfElement;
      public byte bitOffset;
   }

   public enum Readability
   {
      RANDOMLY_READABLE = 0,
      LIMITED_READABLE = 1,
      NOT_READABLE = 2
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tLargeVTabValue
   {
      public int IntVal;
      /// <summary>
      /// A string field in an Ansi struct without MarshalAs marshals as a pointer to a
      /// null-terminated ANSI string.
      /// </summary>
      public string Str;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tOptionalCmd
   {
      public tAsapString functionName;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tProject
   {
      public tAsapString Name;
      public tAsapString Description;
      public Int32 VersionNo;
      public Int32 UpgradNo;
      public tAsapString FirstCommentLine;
      public tHeader Header;
      public UInt32 UserData;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tHeader
      {
         public tAsapString Description;
         public tAsapString Version;
         public tAsapString ProjectNo;
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tRaster
   {
      public tAsapString rasterChannelName;
      public tAsapString shortDisplayName;
      public byte eventChannelNumber;
      public int scalingUnit;
      public int rate;
      public uint exclusiveNum;
      /// <summary>
      /// Public native pointer paired with exclusiveNum; unlike the other count and pointer pairs
      /// it has no property that turns it into a managed array.
      /// </summary>
      public IntPtr exclusiveArr;
   }

   public enum SampleRate
   {
      SINGLE = 0x01,
      TRIPLE = 0x03
   }

   /// <summary>
   /// The time units run 0 to 10, the angle-based units start at 100, and the special modes are 998
   /// to 1000, so numeric order is not a single scale.
   /// </summary>
   public enum ScalingUnit
   {
      _Unknown = -1,
      _1USEC = 0,
      _10USEC = 1,
      _100USEC = 2,
      _1MSEC = 3,
      _10MSEC = 4,
      _100MSEC = 5,
      _1SEC = 6,
      _10SEC = 7,
      _1MIN = 8,
      _1HOUR = 9,
      _1DAY = 10,
      _ANGULAR_DEGREES = 100,
      _REVOLUTIONS_360DEGREES = 101,
      _CYCLE_720_DEGREES = 102,
      _CYLINDER_SEGMENT = 103,
      _WHEN_FRAME_AVAILABLE = 998,
      _ALWAYS_ON_NEW_VALUE = 999,
      _NON_DETERMINISTIC = 1000,
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tRecordLayout2
   {
      public tAsapString Name;
      public tAsapString Description;
      /// <summary>
      /// Ten SubItems of 16 bytes each precede the named entries, so they shift every following
      /// field by 160 bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
      public SubItem[] Reserved;
      public SubItem FncValues;
      public SubItem Identification;
      public SubItem AxisPtsX;
      public SubItem AxisPtsY;
      public SubItem AxisPtsZ;
      public SubItem AxisRescaleX;
      public SubItem AxisRescaleY;
      public SubItem AxisRescaleZ;
      public SubItem NoAxisPtsX;
      public SubItem NoAxisPtsY;
      public SubItem NoAxisPtsZ;
      public SubItem NoRescaleX;
      public SubItem NoRescaleY;
      public SubItem NoRescaleZ;
      public SubItem SrcAddrX;
      public SubItem SrcAddrY;
      public SubItem SrcAddrZ;
      public SubItem RipAddrX;
      public SubItem RipAddrY;
      public SubItem RipAddrZ;
      public SubItem RipAddrW;
      public SubItem ShiftOpX;
      public SubItem ShiftOpY;
      public SubItem ShiftOpZ;
      public SubItem OffsetX;
      public SubItem OffsetY;
      public SubItem OffsetZ;
      public SubItem DistOpX;
      public SubItem DistOpY;
      public SubItem DistOpZ;
      /// <summary>
      /// Has no access modifier, so it is private, yet it still occupies two bytes in the layout;
      /// the three of these sit between DistOpZ and Alignment.
      /// </summary>
      Int16 FixNoAxisPtsX;
      Int16 FixNoAxisPtsY;
      Int16 FixNoAxisPtsZ;
      public tAlignment Alignment;
      public UInt32 UserData;

      /// <summary>
      /// The two Int16 fields share the first 4 bytes and the three enums follow at 4, 8 and 12,
      /// for 16 bytes.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct SubItem
      {
         public Int16 Position;
         public Int16 MaxNumberOfRescalePairs;
         public TDataType DataType;
         public TA2LRecordLayoutMode Mode;
         public TAddrType AddrType;
      }
   }

   /// <summary>
   /// INDEX_INCR and COLUMN_DIR are both 1, and INDEX_DECR and ROW_DIR are both 2, so ToString on
   /// such a value returns one of the two names and which one is not guaranteed; compare by value,
   /// not by name.
   /// </summary>
   public enum TA2LRecordLayoutMode
   {
      SASLIN_IX_UNKNWN	   = 0x0000,
      INDEX_INCR			   = 0x0001,
      INDEX_DECR			   = 0x0002,
      COLUMN_DIR		   	= 0x0001,
      ROW_DIR			      = 0x0002
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tSector
   {
      public tAsapString sectorName;
      public byte sectorNumber;
      public uint address;
      public uint length;
      public byte clearSequenceNumber;
      public byte programSequenceNumber;
      public byte programMethod;
   }

   public enum SyncEdge
   {
      SINGLE = 0x00,
      DUAL = 0x01
   }

   public enum SynchronizationFeatures
   {
      SYN_UNSUPPORTED = 0x00,
      SYNCHRONIZATION_ONLY = 0x01,
      SYNTONIZATION_ONLY = 0x02,
      SYN_ALL = 0x03
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tSourceCCP_QPBlob
   {
      public uint numberDAQList;
      public uint lengthDAQList;
      public uint canIdVariable;
      public uint canIdFixed;
      /// <summary>
      /// Private count and pointer pair with no accessor; they still form part of the struct's
      /// layout and size.
      /// </summary>
      private uint rasterNum;
      private IntPtr rasterArr;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tTab
   {
      public Int32 IntVal;
      public tAsapDouble PhysVal;
   }

   /// <summary>
   /// Values run on implicitly, so UNIT_1S is 9 and UNIT_1PS, UNIT_10PS and UNIT_100PS are 10, 11
   /// and 12; numeric order does not follow the size of the unit.
   /// </summary>
   public enum TimestampResolution
   {
      UNIT_1NS = 0,
      UNIT_10NS,
      UNIT_100NS,
      UNIT_1US,
      UNIT_10US,
      UNIT_100US,
      UNIT_1MS,
      UNIT_10MS,
      UNIT_100MS,
      UNIT_1S,
      UNIT_1PS,
      UNIT_10PS,
      UNIT_100PS,
   }

   public enum TimestampSize
   {
      NO_TIME_STAMP = 0x00,
      SIZE_BYTE = 0x01,
      SIZE_WORD = 0x02,
      SIZE_DWORD = 0x04
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tTimestampCharacterization
   {
      public uint ticks;
      public TimestampResolution resolution;
      /// <summary>
      /// Holds byte counts as enum values, 4 or 8, rather than an index.
      /// </summary>
      public NativeTimestampSize size;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tVTab
   {
      public Int32 IntVal;
      public tAsapString Str;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tVTabValue
   {
      public UInt32 Index;
      public Int32 IntVal;
      public tAsapString Str;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tVersion
   {
      public uint mainIfDataVersion;
      public uint subIfDataVersion;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct XcpPage
   {
      public byte pageNumber;
      public EcuAccessType ecuAccess;
      public XcpAccessType xcpReadAccess;
      public XcpAccessType xcpWriteAccess;
      /// <summary>
      /// The 4-byte BOOL comes after three byte-sized fields and three 4-byte enums, so the
      /// single-byte pageNumber is followed by three padding bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.Bool)]
      public bool initSegment;
      public byte initSegmentParam;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct communicationModeSupported
   {
      [MarshalAs(UnmanagedType.Bool)]
      public bool slave;
      [MarshalAs(UnmanagedType.Bool)]
      public bool master;
      public MasterParam masterParam;
      [MarshalAs(UnmanagedType.Bool)]
      public bool interleave;
      public InterleaveParam interleaveParam;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct InterleaveParam
      {
         public byte queueSize;
      }

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct MasterParam
      {
         public byte maxBS;
         public byte minST;
      }
   }

   public enum Consistency
   {
      /// <summary>
      /// Explicit 0 and 1, matching the implicit numbering of AddressExtension.
      /// </summary>
      SAS_IFD_C_DAQ = 0, /* SAS_IFD_C<DAQ>			*/
      SAS_IFD_C_ODT = 1, /* SAS_IFD_C<ODT>			*/
   }

   public enum Epoch
   {
      ATOMIC_TIME = 0,
      UNIVERSAL_COORDINATED_TIME = 1,
      ARBITRARY = 2,
   }

   public enum EventType
   {
      FIXED = 0x00,
      VARIABLE = 0x01
   }

   /// <summary>
   /// Each value equals the entry size in bytes: 1, 2, 4 and 8.
   /// </summary>
   public enum GranularityOdtEntrySize
   {
      DAQ_BYTE = 1,
      DAQ_WORD = 2,
      DAQ_DWORD = 4,
      DAQ_DLONG = 8
   }

   public enum IdentificationField
   {
      ABSOLUTE = 0x00,
      RELATIVE_BYTE = 0x01,
      RELATIVE_WORD = 0x02,
      RELATIVE_WORD_ALIGNED = 0x03
   }

   public enum NativeTimestampSize
   {
      SIZE_FOUR_BYTE = 4,
      SIZE_EIGHT_BYTE = 8,
   }

    #endregion
}

using System;
using System.Runtime.InteropServices;

namespace RaceCon.SasLibWrapper
{
   /// <summary>
   /// Records that SAsLib.dll fills or reads (module, memory segment, characteristic, measurement,
   /// function, compu method, list elements and the IF_DATA of CCP, KWP2000 and XCP), with the
   /// fields its callers read. Strings travel inline as a fixed buffer.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAsapString
   {
      /// <summary>
      /// With CharSet.Ansi this is a 1024-byte inline buffer. Longer text is cut on marshalling to
      /// leave room for the terminating null.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
      public string Str;

      public override string ToString()
      {
         // A default-constructed value has Str null, so this can return null.
         return Str;
      }
   }

   /// <summary>
   /// A double and whether the file gave it.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAsapDouble
   {
      /// <summary>
      /// Valid is an Int32 placed first, so under the default packing four bytes of padding precede
      /// the 8-byte-aligned Dbl.
      /// </summary>
      public Int32 Valid;
      public Double Dbl;
   }

   /// <summary>
   /// One element of a list the library walks (system constants, IF_DATA entries): a name and its
   /// value as text.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAsapListElement
   {
      public tAsapString Name;
      /// <summary>
      /// Value is a pointer to separate native text, unlike the inline Name, so its length is not
      /// bound by the 1024-byte buffer.
      /// </summary>
      [MarshalAs(UnmanagedType.LPStr)]
      public string Value;
      public UInt32 Index;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCompuMethod
   {
      public tAsapString Name;
      public tAsapString Description;
      public tCompuMethodType CompuMethodType;
      public tAsapString Format;
      public tAsapString Unit;
      /// <summary>
      /// When a struct with a ByValArray goes to native code, the array must hold exactly SizeConst
      /// elements or marshalling throws. This holds for every fixed array in this file.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.SASLIB_NUM_COMPU_METHOD_COEFFS)]
      public tAsapDouble[] Coeffs;
      public tAsapString CompuTab;
      public UInt32 UserData;

      /// <summary>
      /// Same values as TCompuMethodType.
      /// </summary>
      public enum tCompuMethodType
      {
         /// <summary>
         /// Enums here marshal as their 4-byte underlying int, so each number must equal the
         /// library's value.
         /// </summary>
         UNKNOWN = -1,
         TAB_INTP = 0,
         TAB_NOINTP = 1,
         RATIONAL = 2,
         FORM = 3,
         VERBAL = 4
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tModule
   {
      /// <summary>
      /// Field order and types in every Sequential struct here must follow the native struct
      /// exactly. Inserting, removing or resizing a field shifts every field after it.
      /// </summary>
      public tAsapString Name;
      public tAsapString Description;
      public tModPar ModPar;
      public tModCommon ModCommon;
      public UInt32 UserData;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tModPar
      {
         public tAsapString Comment;
         public tAsapString Version;
         public tAsapString Epk;
         public UInt32 AddrEpk;
         public tAsapString Supplier;
         public tAsapString Customer;
         public tAsapString CustomerNo;
         public tAsapString User;
         public tAsapString PhoneNo;
         public tAsapString Ecu;
         public tAsapString CpuType;
         public Int32 NoOfInterfaces;
         public UInt32 EcuCalibrationOffset;
      }

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tModCommon
      {
         public tAsapString Description;
         public TDepositType DepositType;
         public TByteOrder ByteOrder;
         public tAsapString RecordLayout;
         public tAlignment Alignment;
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tMemorySegment
   {
      public tAsapString Name;
      public tAsapString Description;
      public tPrgType PrgType;
      public tMemoryType MemoryType;
      public tAttribute Attribute;
      public UInt32 Address;
      public UInt32 Size;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.SASLIB_NUM_MEMORY_SEGMENT_OFFSETS)]
      public Int32[] Offset;
      public UInt32 UserData;

      public enum tPrgType
      {
         MS_PRG_TYPE_UNKNOWN = -1,
         MS_PRG_TYPE_CODE = 0,
         MS_PRG_TYPE_DATA = 1,
         MS_PRG_TYPE_OFFLINE_DATA = 2,
         MS_PRG_TYPE_VARIABLES = 3,
         MS_PRG_TYPE_SERAM = 4,
         MS_PRG_TYPE_RESERVED = 5,
         MS_PRG_TYPE_CALIBRATION_VARIABLES = 6,
         MS_PRG_TYPE_EXCLUDE_FROM_FLASH = 7,
         MS_PRG_TYPE_PRG = 8
      }

      public enum tMemoryType
      {
         MS_MEMORY_TYPE_UNKNOWN = -1,
         MS_MEMORY_TYPE_EEPROM = 0,
         MS_MEMORY_TYPE_EPROM = 1,
         MS_MEMORY_TYPE_FLASH = 2,
         MS_MEMORY_TYPE_RAM = 3,
         MS_MEMORY_TYPE_ROM = 4,
         MS_MEMORY_TYPE_REGISTER = 5
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tMaxRefresh
   {
      public ScalingUnit ScalingUnit;
      public UInt32 Rate;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tExtendedLimits
   {
      public tAsapDouble LowerLimit;
      public tAsapDouble UpperLimit;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tMeasurement
   {
      public tAsapString Name;
      public tAsapString Description;
      public TDataType DataType;
      public tAsapString CompuMethod;
      public UInt16 Resolution;
      public tAsapDouble Precision;
      public tAsapDouble LowerLimit;
      public tAsapDouble UpperLimit;
      /// <summary>
      /// UInt64 and Double fields are 8-byte aligned under the default packing, so the native side
      /// must use the same packing.
      /// </summary>
      public UInt64 BitMask;
      public TByteOrder ByteOrder;
      public UInt32 EcuAddress;
      public UInt32 ArraySize;
      public tAsapString Format;
      public tMaxRefresh MaxRefresh;
      public UInt32 UserData;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tFunction
   {
      public tAsapString Name;
      public tAsapString Description;
      public UInt32 UserData;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tCharacteristic
   {
      public tAsapString Name;
      public tAsapString Description;
      public TCharacteristicType CharacteristicType;
      public UInt32 MemoryAddress;
      public tAsapString RecordLayout;
      public tAsapDouble MaxDiff;
      public tAsapString CompuMethod;
      public tAsapDouble LowerLimit;
      public tAsapDouble UpperLimit;
      public tExtendedLimits ExtendedLimits;
      public UInt64 BitMask;
      public TByteOrder ByteOrder;
      public tAsapString Format;
      public tMaxRefresh MaxRefresh;
      public UInt32 Number;
      /// <summary>
      /// An Int16 occupies two bytes. Marshalled as bool, the field would take four and shift every
      /// field after it.
      /// </summary>
      public Int16 ReadOnly;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.SASLIB_MAX_NUM_AXIS_DESCRIPTIONS)]
      public tAxisDescription[] AxisDescription;
      public UInt32 UserData;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tAxisDescription
   {
      public TAxisType AxisType;
      public tAsapString Measurement;
      public tAsapString CompuMethod;
      public Int16 MaxAxisPoints;
      public tAsapDouble LowerLimit;
      public tAsapDouble UpperLimit;
      public tExtendedLimits ExtendedLimits;
      public Int16 ReadOnly;
      public tAsapString Format;
      public tAsapString AxisPtsRef;
      public TDepositType DepositType;
      public TAxisPtsType AxisPtsType;
      public tFixAxisPar FixAxisPar;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tFixAxisPar
      {
         public Int32 Offset;
         public Int32 ShiftDistance;
         public Int32 NumberApo;
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tPredefinedOdt
   {
      public uint odtNumber;
      public uint numberOdtEntries;
      /// <summary> Native array of numberOdtEntries tPredefinedOdtEntry records. </summary>
      private IntPtr odtEntryArr;

      /// <summary>
      /// A property adds no field, so it leaves the layout alone. Each read calls buildArray again,
      /// so keep the result when reading it more than once.
      /// </summary>
      public tPredefinedOdtEntry[] odtEntries
      {
         get
         {
            return SAsLib.buildArray<tPredefinedOdtEntry>(numberOdtEntries, odtEntryArr);
         }
      }
   }

   /// <summary>
   /// IF_DATA of one object (measurement, characteristic, memory segment) for the interface named
   /// at construction; the library fills it in place and Dispose gives its resources back.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public class tObjIfData : IDisposable
   {
      [MarshalAs(UnmanagedType.LPStr)]
      public string ifDataName;
      [MarshalAs(UnmanagedType.LPStr)]
      public string protocolName;
      public uint Address;
      public XcpSegment xcpSegment;
      [MarshalAs(UnmanagedType.Bool)]
      private bool disposed;

      /// <summary>
      /// Both names are marshalled as pointers to ANSI text. The remaining fields keep their
      /// defaults until the library fills them.
      /// </summary>
      public tObjIfData(string ifDataName, string protocolName)
      {
         this.ifDataName = ifDataName;
         this.protocolName = protocolName;
      }

      /// <summary>
      /// Safe to call more than once.
      /// </summary>
      public void Dispose()
      {
         // disposed is set before the native call, so a second Dispose does nothing even if
         // freeing threw.
         if (!disposed)
         {
            disposed = true;
            // this cannot be passed by ref inside a class, so a local holding the same reference
            // is passed instead.
            tObjIfData self = this;
            SAsLib.freeObjIfData(ref self);
         }
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tSource_CCP
   {
      public tAsapString sourceName;
      public ScalingUnit scalingUnit;
      public uint rate;
      public tSourceCCP_QPBlob QP;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public struct tSource_KWP
   {
      public tAsapString sourceName;
      public ScalingUnit scalingUnit;
      public uint rate;
      public TSourceKWP2000_QPBlob QPBlob;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public class ModuleIfDataCCP
   {
      public tProtocolBlob pBlob;
      /// <summary>
      /// These fixed array sizes are part of the native layout and must match the library's
      /// exactly.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      public tSource_CCP[] SourceCCP;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      public tRaster[] Raster;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
      public tAsapString[] seedKey;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tProtocolBlob
      {
         public uint canMessageIdTx;
         public uint canMessageIdRx;
         public uint logicalCCPAddress;
         public uint byteOrder;
         public tChecksumParam checksumParam;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
         public tDefinedPages_CCP[] DefinedPages;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
         public uint[] OptionalCmds;
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public class ModuleIfDataKWP
   {
      public tProtocolBlob pBlob;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
      public tSource_KWP[] SourceKWP;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tProtocolBlob
      {
         public TIFDByteOrder byteOrder;
         public uint ecuAddress;
         public uint testerAddress;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
         public TBaudDef[] BaudDef;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
         public TTimeDef[] TimeDef;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
         public TSecurityAccess[] SecurityAccess;
         public TSeram Seram;
         public tChecksum Checksum;
         public TFlashCopy FlashCopy;
      }

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tChecksum
      {
         public uint resultChecksumRoutine;
         public uint numberLocalRoutine;
         public uint rncResult;
      }
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
   public class ModuleIfDataXCP
   {
      public tProtocolLayer protocolLayer;
      public tDaq daq;
      public tXcpOnIp xcpOnTcp;
      public tXcpOnIp xcpOnUdp;
      public TimeCorrelation timeCorrelation;

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tProtocolLayer
      {
         public uint version;
         public uint t1;
         public uint t2;
         public uint t3;
         public uint t4;
         public uint t5;
         public uint t6;
         public uint t7;
         public uint maxCto;
         public uint maxDto;
         public TByteOrder byteOrder;
         public AddressGranularity addressGranularity;
         public Optional optional;

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
         public struct Optional
         {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public uint[] optionalCmds;
            public communicationModeSupported communicationModeSupported;
            public tAsapString seedAndKeyExternalFunction;
         }
      }

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tDaq
      {
         public DaqConfigType daqConfigType;
         public Optional optional;

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
         public struct Optional
         {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public tDaqList[] daqs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public tEvent[] events;
            /// <summary>
            /// UnmanagedType.Bool is the 4-byte Win32 BOOL, so each such field takes four bytes in
            /// the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool timestampSupported;
            public TimestampSupportedParam timestampSupportedParam;
         }

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
         public struct TimestampSupportedParam
         {
            public uint timestampTicks;
            public TimestampSize timestampSize;
            public TimestampResolution timestampResolution;
         }
      }

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct tXcpOnIp
      {
         public uint version;
         public uint port;
         [MarshalAs(UnmanagedType.Bool)]
         public bool address;
         public tAsapString addressParam;
         [MarshalAs(UnmanagedType.Bool)]
         public bool hostName;
         public tAsapString hostNameParam;
      }

      /// <summary>
      /// TIME_CORRELATION of the XCP IF_DATA: how the slave's clocks relate.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      public struct TimeCorrelation
      {
         [MarshalAs(UnmanagedType.Bool)]
         public bool daqTimestampsRelateTo;
         public DaqTimestampsRelateTo daqTimestampsRelateToParam;
         public uint numberClocks;
         private IntPtr clockArr;

         /// <summary>
         /// Like odtEntries, this is rebuilt from clockArr on every read, with numberClocks as the
         /// element count passed to buildArray.
         /// </summary>
         public tClock[] clocks
         {
            get
            {
               return SAsLib.buildArray<tClock>(numberClocks, clockArr);
            }
         }
      }
   }
}

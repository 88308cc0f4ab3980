/*
 * Converts a parsed ASAP2 (A2L) tree from the ValreRex parser into RaceCon model objects.
 * ReadStandardData drives the main pass. It locates the module block, reads module parameters,
 * verbal tables and conversion methods, and then measurements. When characteristics are requested,
 * it also reads record layouts, axis points and characteristics, resolving each by name against
 * the dictionaries filled earlier before storing it. BuildInterfaces works on a provider that
 * ReadStandardData has already filled, since it reads the module EPK and patches measurement
 * addresses; it walks the module IF_DATA, where AnalyzeIfData flattens each vendor block into a
 * TagsType tree that the XCP, CCP and KWP parsers read by position. Objects that cannot be used
 * are reported through a shared ParserMessage list, and their readers return null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RaceCon.Model;
using ValreRex.ASAP2.Parser;
using static RaceCon.A2L.ValreRexFactory;

namespace RaceCon.A2L
{
    /// <summary>
    /// All members are static. The only shared state is the three read-only translator tables, so
    /// the readers carry nothing from one call to the next, and every result is returned or written
    /// into a collection the caller passes in.
    /// </summary>
    internal static class Readers
    {
        private const uint AdrPidMask = 0x00FFFFFF;
        /// <summary>
        /// Tag names as AnalyzeIfData records them from the element type names. The XCP, CAN and
        /// UDP parsers switch on these strings, so each must match the A2L keyword exactly,
        /// including case, or the tag is silently ignored.
        /// </summary>
        private const string PROTOCOL_LAYER = "PROTOCOL_LAYER";
        private const string OPTIONAL_CMD = "OPTIONAL_CMD";
        private const string SK_EXT_FUNCTION = "SEED_AND_KEY_EXTERNAL_FUNCTION";
        private const string DAQ = "DAQ";
        private const string PGM = "PGM";
        private const string PAG = "PAG";
        private const string SECTOR = "SECTOR";
        private const string TIME_CORRELATION = "TIME_CORRELATION";
        private const string CAN_ID_MASTER = "CAN_ID_MASTER";
        private const string CAN_ID_SLAVE = "CAN_ID_SLAVE";
        private const string BAUDRATE = "BAUDRATE";
        private const string CAN_FD = "CAN_FD";
        private const string SAMPLE_POINT = "SAMPLE_POINT";
        private const string BTL_CYCLES = "BTL_CYCLES";
        private const string SJW = "SJW";
        private const string SYNC_EDGE = "SYNC_EDGE";
        private const string MAX_DLC_REQUIRED = "MAX_DLC_REQUIRED";
        private const string DAQ_LIST_CAN_ID = "DAQ_LIST_CAN_ID";
        private const string XCP_ON_CAN = "XCP_ON_CAN";
        private const string XCP_ON_UDP_IP = "XCP_ON_UDP_IP";
        private const string ADDRESS = "ADDRESS";
        private const string TRANSPORT_LAYER_INSTANCE = "TRANSPORT_LAYER_INSTANCE";
        private const string TIMESTAMP_SUPPORTED = "TIMESTAMP_SUPPORTED";
        private const string DAQ_LIST = "DAQ_LIST";
        private const string EVENT = "EVENT";
        private const string COMM_MODE_SUPPORT = "COMMUNICATION_MODE_SUPPORTED";
        private const string CAN_ID_INC = "CAN_ID_MASTER_INCREMENTAL";
        private const string MAX_BUS_LOAD = "MAX_BUS_LOAD";

        /// <summary>
        /// Collected for each SOURCE entry in ParseCCP and later paired with a CCPRaster by raster
        /// number to form a DAQ source. Raster holds the number read from the third sub-tag of the
        /// source, and Name holds the source ident.
        /// </summary>
        private sealed class CCPSource
        {
            public ushort DaqNo;
            public uint Length;
            public uint CANId;
            public uint Raster;
            public string Name;
            public CCPConfiguration.ScalingUnit Period;
            public int SampleRate;
        }
        /// <summary>
        /// One RASTER entry, read from five consecutive values. No is the key that ParseCCP matches
        /// against CCPSource.Raster when it builds DAQ sources.
        /// </summary>
        private struct CCPRaster
        {
            public string LongName;
            public string ShortName;
            public ushort No;
            public int Period;
            public int SampleRate;
        }
        /// <summary>
        /// Parsed by name from the FLASH_COPY tag with Enum.Parse, so the member names must equal
        /// the A2L keywords. In ParseKWP, TOOLFLASHBACK makes the tool initialize the reference
        /// page; the other values leave that to the ECU.
        /// </summary>
        private enum FlashBack : int
        {
            NOFLASHBACK = 0,
            AUTOFLASHBACK = 1,
            TOOLFLASHBACK = 2
        }
        /// <summary>
        /// Parsed by name with Enum.Parse from the third FLASH_COPY value, so the member names must
        /// match the keywords in the file exactly.
        /// </summary>
        private enum FlashCopyRoutine : int
        {
            RequestRoutineResults = 0,
            StartRoutine = 1
        }
        /// <summary>
        /// Parsed by name from the fourth FLASH_COPY value. RAM_InitByTool makes ParseKWP mark the
        /// work page as initialized by the tool; RAM_InitByECU leaves it with the ECU.
        /// </summary>
        private enum RamInit : int
        {
            RAM_InitByECU = 0,
            RAM_InitByTool = 1
        }
        /// <summary>
        /// Holds the FLASH_COPY settings of a KWP TP_BLOB while ParseKWP runs. Back and Init decide
        /// who initializes the reference and work pages, and DiagnosticMode is also copied into the
        /// configuration's diagnostic mode as a byte.
        /// </summary>
        private struct FlashCopy
        {
            public FlashBack Back;
            public ushort Routine;
            public FlashCopyRoutine CopyRoutine;
            public RamInit Init;
            public ushort DiagnosticMode;
            public byte[] CopyFrame;
            public byte[] RncResult;
            public byte[] CopyPara;
        }
        /// <summary>
        /// Maps A2L keyword strings to boxed enum values. GetEnum unboxes each entry with a cast to
        /// T, so every value in a table must be exactly of the target enum type; a value of another
        /// enum type would make that cast throw.
        /// </summary>
        private class EnumTranslator : Dictionary<string, object> { }
        /// <summary>
        /// Used for BYTE_ORDER in MOD_COMMON, measurements, characteristics and axis points, so all
        /// four accept the same four keywords.
        /// </summary>
        private sealed class ByteOrderTranslator : EnumTranslator
        {
            internal ByteOrderTranslator()
            {
                this.Add("LITTLE_ENDIAN", ByteOrders.LittleEndian);
                this.Add("BIG_ENDIAN", ByteOrders.BigEndian);
                // MSB_LAST and MSB_FIRST are accepted as synonyms of little and big endian.
                this.Add("MSB_LAST", ByteOrders.LittleEndian);
                this.Add("MSB_FIRST", ByteOrders.BigEndian);
            }
        }
        /// <summary>
        /// Used only for MEMORY_LAYOUT entries, whose PRG_ prefixed keywords differ from the names
        /// in A2LPrgType. MEMORY_SEGMENT entries go through Enum.TryParse without a translator
        /// instead.
        /// </summary>
        private sealed class MemoryLayoutPrgTypeTramslator : EnumTranslator
        {
            internal MemoryLayoutPrgTypeTramslator()
            {
                this.Add("PRG_CODE", A2LPrgType.CODE);
                this.Add("PRG_DATA", A2LPrgType.DATA);
                this.Add("PRG_RESERVED", A2LPrgType.RESERVED);
            }
        }
        /// <summary>
        /// Translates A2L data type keywords to DataTypes for measurements and record layouts.
        /// ReadStandardData depends on the two 64-bit entries mapping to values ordered after
        /// FLOAT64, because it filters 64-bit measurements by comparing against FLOAT64.
        /// </summary>
        private sealed class DataTypeTranslator : EnumTranslator
        {
            internal DataTypeTranslator()
            {
                this.Add("UBYTE", DataTypes.BYTE);
                this.Add("SBYTE", DataTypes.SBYTE);
                this.Add("UWORD", DataTypes.WORD);
                this.Add("SWORD", DataTypes.SWORD);
                this.Add("ULONG", DataTypes.LONG);
                this.Add("SLONG", DataTypes.SLONG);
                this.Add("FLOAT32_IEEE", DataTypes.FLOAT32);
                this.Add("FLOAT64_IEEE", DataTypes.FLOAT64);
                this.Add("A_UINT64", DataTypes.A_UINT64);
                this.Add("A_INT64", DataTypes.A_INT64);
            }
        }
        /// <summary>
        /// Each table is created once when the class is first used and is only read afterwards, so
        /// all readers share the same instances.
        /// </summary>
        private static readonly EnumTranslator TransByteOrder = new ByteOrderTranslator();
        private static readonly EnumTranslator TransMemoryLayoutPrgType = new MemoryLayoutPrgTypeTramslator();
        private static readonly EnumTranslator TransDataType = new DataTypeTranslator();
        
        #region ParseModule

        /// <summary>
        /// One COMPU_VTAB. Default holds the DEFAULT_VALUE text, or null when the table has none,
        /// and Verbs maps each raw input value to its display text.
        /// </summary>
        private sealed class VerbalTabDict
        {
            public readonly string Default;
            public readonly Dictionary<long, string> Verbs = new Dictionary<long, string>();
            public VerbalTabDict(string _default) => this.Default = _default;
        }

        /// <summary>
        /// Verbal tables indexed by name. ReadCompuMethod looks up COMPU_TAB_REF here, so
        /// ReadStandardData builds this dictionary before it reads any conversion method.
        /// </summary>
        private sealed class VerbalTABs : Dictionary<string, VerbalTabDict>
        {
            internal VerbalTABs(
                ref DataAccess da, 
                ref Asap2Block modBlock)
            {
                // A module without COMPU_VTAB leaves the dictionary empty, and every TAB_VERB
                // conversion then resolves to null and is left out.
                Asap2Element elem = modBlock.GetElementByKey(da.COMPU_VTAB);
                if (elem.IsNULL || !elem.IsExisting)
                    return;
                // Later tables with the same name overwrite earlier ones. Duplicate input values
                // keep the last text.
                for (uint i=0; i<elem.Count; i++)
                {
                    Asap2Block subBlock = elem.GetEmbeddedBlock(i);
                    string name = GetIdent(ref subBlock, da.Name);
                    VerbalTabDict vTab = new VerbalTabDict(GetBlockString(ref subBlock, da.DEFAULT_VALUE, da.display_string));
                    Asap2Element subElem = subBlock.GetElementByKey(da.ValuePairs);
                    for (uint j=0; j<subElem.Count; j++)
                    {
                        Asap2Block blk = subElem.GetEmbeddedBlock(j);
                        // InVal is read through GetInt, so a real-valued input is rounded to the
                        // nearest integer with ties going to the even value; for example, 2.5
                        // becomes key 2 and 3.5 becomes key 4.
                        vTab.Verbs[GetInt(ref blk, da.InVal)] = GetString(ref blk, da.OutVal);
                    }
                    this[name] = vTab;
                }
            }
        }

        /// <summary>
        /// Builds the A2LModule from the first MOD_PAR and MOD_COMMON blocks of the module. The two
        /// optional dictionaries also act as switches: when one is null, the system constants or
        /// memory segments are not read at all. ValidateA2LFile passes neither, and
        /// ReadStandardData passes both only when characteristics are requested.
        /// </summary>
        private static A2LModule ReadModule(
            ref DataAccess da,
            ref Asap2Block block,
            IDictionary<string, double> constants = null,
            IDictionary<uint, A2LMemorySegment> segments = null)
        {
            A2LModule module = new A2LModule(GetIdent(ref block, da.Name), GetString(ref block, da.LongIdentifier));

            Asap2Element elem = block.GetElementByKey(da.MOD_PAR);
            // Only the first MOD_PAR block is read; further MOD_PAR blocks in the module have no
            // effect.
            Asap2Block subBlock = elem.GetEmbeddedBlock(0U);

            A2LModulePar modPar = new A2LModulePar();
            modPar.Comment = subBlock.GetElementByKey(da.Comment).GetString(0);
            modPar.Version = GetBlockString(ref subBlock, da.VERSION, da.VersionIdentifier);
            modPar.Supplier = GetBlockString(ref subBlock, da.SUPPLIER, da.Manufacturer);
            modPar.Customer = GetBlockString(ref subBlock, da.CUSTOMER, da.Customer_);
            modPar.CustomerNo = GetBlockString(ref subBlock, da.CUSTOMER_NO, da.Number_);
            modPar.User = GetBlockString(ref subBlock, da.USER, da.UserName);
            modPar.PhoneNo = GetBlockString(ref subBlock, da.PHONE_NO, da.Telnum);
            modPar.Ecu = GetBlockString(ref subBlock, da.ECU, da.ControlUnit);
            modPar.CpuType = GetBlockString(ref subBlock, da.CPU_TYPE, da.CPU);
            // The EPK string is assigned and tested in one expression. ADDR_EPK is read only when
            // an EPK is present, so an address given without an EPK string is ignored and AddrEpk
            // keeps its initial value.
            if (!String.IsNullOrEmpty(modPar.Epk = GetBlockString(ref subBlock, da.EPK, da.Identifier)))
            {
                modPar.AddrEpk = (uint)GetBlockInt(ref subBlock, da.ADDR_EPK, da.Address);
            }
            // The casts keep the low bits only: NO_OF_INTERFACES is reduced to 16 bits and
            // ECU_CALIBRATION_OFFSET to 32. Missing keywords give 0.
            modPar.NoOfInterfaces = (ushort)GetBlockInt(ref subBlock, da.NO_OF_INTERFACES, da.Num);
            modPar.EcuCalibrationOffset = (uint)GetBlockInt(ref subBlock, da.ECU_CALIBRATION_OFFSET, da.Offset);
            module.ModPar = modPar;

            if(constants != null)
            {
                elem = subBlock.GetElementByKey(da.SYSTEM_CONSTANT);
                if(!elem.IsNULL && elem.IsExisting)
                {
                    // The index is incremented inside the body.
                    for(uint i = 0; i < elem.Count; )
                    {
                        Asap2Block blk = elem.GetEmbeddedBlock(i++);
                        string name = blk.GetElementByKey(da.Name).String;
                        double value;
                        // Values are parsed with the invariant culture. Constants that are not
                        // numeric are silently ignored, and names compare case-insensitively
                        // because of the dictionary the caller supplies.
                        if (double.TryParse(blk.GetElementByKey(da.Value).String,
                            NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                            constants[name] = value;
                    }
                }
            }

            if(segments != null)
            {
                elem = subBlock.GetElementByKey(da.MEMORY_SEGMENT);
                if (!elem.IsNULL && elem.IsExisting)
                {
                    for (uint i = 0; i < elem.Count; )
                    {
                        Asap2Block blk = elem.GetEmbeddedBlock(i++);
                        uint sz = (uint)GetInt(ref blk, da.Size);
                        // Zero-sized segments are ignored. Segments are keyed by start address, so
                        // a later entry with the same address replaces the earlier one.
                        if (sz != 0)
                        {
                            // Address keeps the low 32 bits of the file value. Offset holds every
                            // OFFSET value in file order and is an empty array when OFFSET is
                            // absent, never null.
                            A2LMemorySegment seg = new A2LMemorySegment
                            {
                                Name = GetIdent(ref blk, da.Name),
                                Description = GetString(ref blk, da.LongIdentifier),
                                PrgType = GetEnum<A2LPrgType>(ref blk, da.PrgType),
                                MemoryType = GetEnum<A2LMemoryType>(ref blk, da.MemoryType),
                                Attribute = GetEnum<A2LAttribute>(ref blk, da.Attribute),
                                Address = (uint)GetInt(ref blk, da.Address),
                                Offset = GetIntArray(ref blk, da.Offset),
                                Size = sz
                            };

                            segments[seg.Address] = seg;
                        }
                        
                    }
                }

                elem = subBlock.GetElementByKey(da.MEMORY_LAYOUT);
                if (!elem.IsNULL && elem.IsExisting)
                {
                    // MEMORY_LAYOUT entries carry no name, so accepted entries are numbered by a
                    // running counter. Zero-sized entries do not advance it; for example, layouts
                    // of sizes 0x100, 0 and 0x200 are named "1" and "2".
                    int cnt = 0;
                    for (uint i = 0; i < elem.Count; )
                    {
                        Asap2Block blk = elem.GetEmbeddedBlock(i++);
                        uint sz = (uint)GetInt(ref blk, da.Size);
                        if (sz != 0)
                        {
                            // Layouts are always recorded as FLASH and use the PRG_ translator.
                            // They share the address-keyed dictionary with the MEMORY_SEGMENT
                            // entries read just before, so a layout with the same start address
                            // replaces that segment.
                            A2LMemorySegment seg = new A2LMemorySegment
                            {
                                Name = $"{++cnt}",
                                PrgType = GetEnum<A2LPrgType>(ref blk, da.PrgType, Readers.TransMemoryLayoutPrgType),
                                MemoryType = A2LMemoryType.FLASH,
                                Address = (uint)GetInt(ref blk, da.Address),
                                Size = sz,
                                Offset = GetIntArray(ref blk, da.Offset)
                            };

                            segments[seg.Address] = seg;
                        }
                    }
                }
            }

            elem = block.GetElementByKey(da.MOD_COMMON);
            // Only the first MOD_COMMON block is read.
            subBlock = elem.GetEmbeddedBlock(0U);

            // A missing S_REC_LAYOUT gives null, and a missing DEPOSIT or BYTE_ORDER gives the
            // enum's default value. Measurements, characteristics and axis points inherit this
            // byte order when they have no BYTE_ORDER of their own, and axis points also inherit
            // the deposit mode.
            A2LModuleCommon modCommon = new A2LModuleCommon(
                subBlock.GetElementByKey(da.Comment).GetString(0),
                GetBlockIdent(ref subBlock, da.S_REC_LAYOUT, da.Name),
                GetBlockEnum<A2LDepositType>(ref subBlock, da.DEPOSIT, da.Mode),
                GetBlockEnum<ByteOrders>(ref subBlock, da.BYTE_ORDER, da.ByteOrder, Readers.TransByteOrder));
            // Each ALIGNMENT keyword falls back to its own value when absent: 1 for bytes, 2 for
            // words, 4 for longs and 32-bit floats, and 8 for 64-bit floats. A file value is cast
            // to short, keeping the low 16 bits.
            A2LAlignment alignment = new A2LAlignment(
                (short)GetBlockInt(ref subBlock, da.ALIGNMENT_BYTE, da.AlignmentBorder, 1),
                (short)GetBlockInt(ref subBlock, da.ALIGNMENT_WORD, da.AlignmentBorder, 2),
                (short)GetBlockInt(ref subBlock, da.ALIGNMENT_LONG, da.AlignmentBorder, 4),
                (short)GetBlockInt(ref subBlock, da.ALIGNMENT_FLOAT32_IEEE, da.AlignmentBorder, 4),
                (short)GetBlockInt(ref subBlock, da.ALIGNMENT_FLOAT64_IEEE, da.AlignmentBorder, 8));
            modCommon.Alignment = alignment;
            module.ModCommon = modCommon;

            return module;
        }
        #endregion ParseModule

        #region Measurement

        /// <summary>
        /// Returns the conversion method for one COMPU_METHOD block, or null when it cannot be
        /// used. ReadStandardData leaves null results out of its name table, so measurements and
        /// axis points that refer to such a method are dropped later, and characteristics are
        /// skipped with a message.
        /// </summary>
        private static A2LCompuMethod ReadCompuMethod(
            ref DataAccess da,
            ref Asap2Block block, 
            VerbalTABs vTABs,
            List<ParserMessage> messages)
        {
            string name = GetIdent(ref block, da.Name);
            A2LCompuMethodType type = GetEnum<A2LCompuMethodType>(ref block, da.ConversionType);

            A2LCompuMethod compuMethod = null;

            // Unit and format are null when the block lacks them. ReadMeasurement and the
            // characteristic pass fall back to the method's format only when their own FORMAT is
            // missing.
            string unit = GetString(ref block, da.Unit_);
            string format = GetString(ref block, da.Format_);
            
            // A conversion type that matches no case also leaves compuMethod null, and no message
            // is added for it.
            switch (type)
            {
                case A2LCompuMethodType.IDENTICAL:
                    compuMethod = new A2LCompuMethodDefault(name);
                    break;
                case A2LCompuMethodType.RAT_FUNC:
                    // Each coefficient is read as the first real of the element at the same
                    // position in the COEFFS block, so the array keeps the file order. A COEFFS
                    // block with fewer than six values fails at GetElement.
                    double[] retVal = new double[6];
                    Asap2Block subBlock = block.GetElementByKey(da.COEFFS).GetEmbeddedBlock(0);
                    // RAT_FUNC always has six coefficients, read positionally from COEFFS.
                    for (uint i=0; i<6; i++)
                    {
                        retVal[i] = subBlock.GetElement(i).GetReal(0);
                    }
                    compuMethod = new A2LCompuMethodRational(retVal, unit, format, name);
                    break;
                case A2LCompuMethodType.TAB_VERB:
                    // COMPU_TAB_REF names the verbal table built earlier by VerbalTABs; the same
                    // name is also handed to the verbal method.
                    string tabRef = GetBlockIdent(ref block, da.COMPU_TAB_REF, da.ConversionTable);
                    VerbalTabDict vTab;
                    // A TAB_VERB that references an unknown verbal table yields null, so the
                    // conversion is left out without a message.
                    if(vTABs.TryGetValue(tabRef, out vTab))
                        compuMethod = new A2LCompuMethodVerbal(vTab.Verbs, unit, tabRef, format, vTab.Default, name);
                    break;

                case A2LCompuMethodType.LINEAR:
                case A2LCompuMethodType.TAB_INTP:
                case A2LCompuMethodType.TAB_NOINTP:
                case A2LCompuMethodType.FORM:
                    // These conversion types are reported as skipped and produce no method.
                    messages.Add(new ParserMessage(String.Format(
                        Properties.Resources.strSkipped2,
                        da.COMPU_METHOD.String, name)));
                    break;
            }

            return compuMethod;
        }

        /// <summary>
        /// Builds a measurement or returns null, with a message, when its conversion is not among
        /// the known methods. modByteOrder is the MOD_COMMON byte order, used when the measurement
        /// has no BYTE_ORDER. Limits, format, array size and address each have fallbacks.
        /// </summary>
        private static A2LMeasurement ReadMeasurement(
            ref DataAccess da, 
            ref Asap2Block block,
            ByteOrders modByteOrder,
            IDictionary<string, A2LCompuMethod> compuMethods,
            List<ParserMessage> messages)
        {
            string name = GetIdent(ref block, da.Name);
            string description = GetString(ref block, da.LongIdentifier);
            string format = GetBlockString(ref block, da.FORMAT, da.FormatString);

            // The limits are put in order, so LowerLimit 100 with UpperLimit -5 gives Min -5 and
            // Max 100. Measurements carry no extended limits.
            double min = GetDbl(ref block, da.LowerLimit), max = GetDbl(ref block, da.UpperLimit);
            double minExt = Math.Min(min, max);
            double maxExt = Math.Max(min, max);

            string conversion = GetIdent(ref block, da.Conversion);

            A2LCompuMethod compuMethod = A2LCompuMethod.Default;
            // NO_COMPU_METHOD keeps the default method. Any other unknown conversion drops the
            // measurement.
            if(conversion != "NO_COMPU_METHOD" && !compuMethods.TryGetValue(conversion, out compuMethod))
            {
                messages.Add(new ParserMessage(String.Format(
                    Properties.Resources.strSkipped2,
                    da.MEASUREMENT.String, name)));
                return null; 
            }

            // An empty FORMAT, not just a missing one, also takes the conversion method's format.
            if (String.IsNullOrEmpty(format))
                format = compuMethod.Format;
            
            // Without BIT_MASK, all 64 bits are used.
            ulong mask = GetBlockUInt(ref block, da.BIT_MASK, da.Mask, UInt64.MaxValue);

            // MATRIX_DIM wins over ARRAY_SIZE. For example, MATRIX_DIM 4 3 gives 12, while
            // MATRIX_DIM 1 1 yields 0 and ARRAY_SIZE is read instead. Without either keyword,
            // ArraySize is 0.
            int arraySz = (int)GetMatrixDimSize(ref da, ref block);
            if(arraySz < 1)
                arraySz = (int)GetBlockInt(ref block, da.ARRAY_SIZE, da.Number_);

            // The data type uses the translator, while the byte order falls back to the module
            // byte order when BYTE_ORDER is absent.
            DataTypes datatype = GetEnum<DataTypes>(ref block, da.Datatype, Readers.TransDataType);
            ByteOrders byteOrder = GetBlockEnum<ByteOrders>(ref block, da.BYTE_ORDER, da.ByteOrder, modByteOrder, Readers.TransByteOrder);

            // 0xFFFFFFFF marks a measurement without ECU_ADDRESS; UpdateMeasurements later fills
            // it from CCP or KWP IF_DATA.
            uint address = (uint)GetBlockInt(ref block, da.ECU_ADDRESS, da.Address, 0xFFFFFFFF);

            string physUnit = GetBlockString(ref block, da.PHYS_UNIT, da.PhysUnit);

            // This overload stops at the first EXT_VISUALISATION it finds, and any of the three
            // values that block does not set stays at -1.
            ParseExtVisualisation(
                ref da, ref block,
                out int eventChannelPreset,
                out int arrayDimX, out int arrayDimY);

            // RefCompuMethod is A2LCompuMethod.Default for NO_COMPU_METHOD and otherwise the
            // method found in the table.
            A2LMeasurement ret = new A2LMeasurement
            {
                Name = name,
                Description = description,
                Format = format,
                Bitmask = (uint)mask, // the model keeps 32-bit masks
                Min = minExt,
                Max = maxExt,
                CompuMethodName = conversion,
                ArraySize = arraySz,
                DataType = (FunctionLayer.BoxModel.ChannelDataType)datatype, // both enums list BYTE to FLOAT64 in the same order
                ByteOrder = byteOrder,
                EcuAddress = address,
                EventChannelPreset = eventChannelPreset,
                ArrayDimX = arrayDimX,
                ArrayDimY = arrayDimY,
                RefCompuMethod = compuMethod,
                PhysUnit = physUnit
            };
            return ret;
        }

        #endregion Measurement

        #region Characteristic

        /// <summary>
        /// Works as a block list. Every index mode except the three listed is accepted, so an enum
        /// member not named here also passes.
        /// </summary>
        private static bool IsIndexModeSuported(A2LIndexMode indexMode)
        {
            switch(indexMode)
            {
                case A2LIndexMode.INDEX_DIAG_COL_MAJOR:
                case A2LIndexMode.INDEX_DIAG_COL_MAJOR_UX:
                case A2LIndexMode.INDEX_ROW_MAJ_CYCLIC:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Works as an allow list: DIRECT is the only accepted address type.
        /// </summary>
        private static bool IsAddressTypeSuported(A2LAddrType addrType)
        {
            switch (addrType)
            {
                case A2LAddrType.DIRECT:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reads FNC_VALUES and up to three AXIS_PTS and NO_AXIS_PTS descriptors of one
        /// RECORD_LAYOUT. It returns null only from the FNC_VALUES checks. The two arrays list only
        /// the axes that are present, in X, Y, Z order, so a layout with only AXIS_PTS_Y has that
        /// descriptor at index 0.
        /// </summary>
        private static A2LRecordLayout ReadRecordLayout(
            string name, 
            ref DataAccess da,
            ref Asap2Block block,
            List<ParserMessage> messages)
        {
            // fncValues starts as default(A2LFunctionValue) and is stored unchanged when
            // FNC_VALUES is absent.
            A2LFunctionValue fncValues = default;
            Asap2Element elem = block.GetElementByKey(da.FNC_VALUES);
            // FNC_VALUES is optional. Without it, default values are kept and no index or address
            // mode check happens.
            if(elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);

                fncValues.Position = (short)GetInt(ref subBlock, da.Position);
                fncValues.DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType);
                // The index mode is checked before the address type is read, so a layout with both
                // unsupported gets only the index mode message.
                fncValues.IndexMode = GetEnum<A2LIndexMode>(ref subBlock, da.IndexMode);

                // An unsupported index mode or any address type other than DIRECT rejects the
                // whole record layout, and dependent objects are then skipped.
                if (!IsIndexModeSuported(fncValues.IndexMode))
                {
                    messages.Add(new ParserMessage(String.Format(
                        Properties.Resources.strSkipped3,
                        da.RECORD_LAYOUT.String, name, fncValues.IndexMode)));
                    return null;
                }

                fncValues.AddrType = GetEnum<A2LAddrType>(ref subBlock, da.Addresstype);

                if (!IsAddressTypeSuported(fncValues.AddrType))
                {
                    messages.Add(new ParserMessage(String.Format(
                        Properties.Resources.strSkipped3,
                        da.RECORD_LAYOUT.String, name, fncValues.AddrType)));
                    return null;
                }
            }

            List<A2LAxisPtsRecordLayout> alx = new List<A2LAxisPtsRecordLayout>();

            // For each axis, only the first embedded block is read. The axis address type comes
            // from Addressing and the index order from IndexIncr_, both parsed without a
            // translator.
            elem = block.GetElementByKey(da.AXIS_PTS_X);
            if(elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                alx.Add(new A2LAxisPtsRecordLayout
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType),
                    AddrType = GetEnum<A2LAddrType>(ref subBlock, da.Addressing),
                    IndexOrder = GetEnum<A2LIndexOrder>(ref subBlock, da.IndexIncr_)
                });
            }

            elem = block.GetElementByKey(da.AXIS_PTS_Y);
            if (elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                alx.Add(new A2LAxisPtsRecordLayout
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType),
                    AddrType = GetEnum<A2LAddrType>(ref subBlock, da.Addressing),
                    IndexOrder = GetEnum<A2LIndexOrder>(ref subBlock, da.IndexIncr_)
                });
            }

            elem = block.GetElementByKey(da.AXIS_PTS_Z);
            if (elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                alx.Add(new A2LAxisPtsRecordLayout
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType),
                    AddrType = GetEnum<A2LAddrType>(ref subBlock, da.Addressing),
                    IndexOrder = GetEnum<A2LIndexOrder>(ref subBlock, da.IndexIncr_)
                });
            }

            List<A2LAblDataType> ablDataTypes = new List<A2LAblDataType>();

            // NO_AXIS_PTS descriptors record only position and data type; like the AXIS_PTS list
            // above, absent axes leave no gap.
            elem = block.GetElementByKey(da.NO_AXIS_PTS_X);
            if (elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                ablDataTypes.Add(new A2LAblDataType
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType)
                });
            }

            elem = block.GetElementByKey(da.NO_AXIS_PTS_Y);
            if (elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                ablDataTypes.Add(new A2LAblDataType
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType)
                });
            }

            elem = block.GetElementByKey(da.NO_AXIS_PTS_Z);
            if (elem.Count > 0)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                ablDataTypes.Add(new A2LAblDataType
                {
                    Position = (short)GetInt(ref subBlock, da.Position),
                    DataType = GetEnum<DataTypes>(ref subBlock, da.Datatype, Readers.TransDataType)
                });
            }

            return new A2LRecordLayout
            {
                Name = name,
                FncValues = fncValues,
                AxisPts = alx.ToArray(),
                NoAxisPts = ablDataTypes.ToArray()
            };
        }

        /// <summary>
        /// Reads one AXIS_DESCR and appends it to axisDescs. It returns false, with a message
        /// already added, when the axis kind or its deposit cannot be used, and the caller then
        /// drops the whole characteristic. Conversion, axis point and measurement references are
        /// stored by name only; ReadStandardData resolves them later.
        /// </summary>
        private static bool ReadAxisDescription(
            ref DataAccess da,
            ref Asap2Block axisDescBlock,
            A2LModuleCommon common,
            string name,
            List<A2LAxisDescription> axisDescs,
            List<ParserMessage> messages)
        {
            // This single-symbol overload reads the Attribute value straight from the AXIS_DESCR
            // block, not from a sub-block, and returns the enum default when it is absent.
            A2LAxisType axisType = GetBlockEnum<A2LAxisType>(ref axisDescBlock, da.Attribute);
            string inputQuantity = GetIdent(ref axisDescBlock, da.InputQuantity);
            string conversion = GetIdent(ref axisDescBlock, da.Conversion);
            short maxAxisPoints = (short)GetInt(ref axisDescBlock, da.MaxAxisPoints);
            double min, max, minExt, maxExt;
            // GetLimits orders both the normal and the extended limits and copies the normal ones
            // into the extended pair when the extended pair is empty or degenerate.
            GetLimits(ref da, ref axisDescBlock, out min, out max, out minExt, out maxExt);
            string format = GetBlockString(ref axisDescBlock, da.FORMAT, da.FormatString);
            // Monotony defaults to STRICT_INCREASE when MONOTONY is absent.
            MonotonyType monotony = GetBlockEnum<MonotonyType>(ref axisDescBlock, da.MONOTONY, da.Monotony_, MonotonyType.STRICT_INCREASE);
            string physUnit = GetBlockString(ref axisDescBlock, da.PHYS_UNIT, da.PhysUnit);

            string axisPtsRef = null;
            A2LAxisDescription.A2LFixAxisPar fixAxisPar = null;
            // Starts as the module deposit. It keeps that value for COM_AXIS, FIX_AXIS and any
            // type without a case, and only STD_AXIS reads its own DEPOSIT.
            A2LDepositType depositType = common.DepositType;
            // Axis types that match no case fall through and are added without an axis point
            // reference or fixed axis data.
            switch (axisType)
            {
                case A2LAxisType.STD_AXIS:
                    // Axis deposit defaults to default(A2LDepositType) when DEPOSIT is absent, not
                    // to the module deposit; anything but ABSOLUTE rejects the axis.
                    depositType = GetBlockEnum<A2LDepositType>(ref axisDescBlock, da.DEPOSIT, da.Mode);
                    if (depositType != A2LDepositType.ABSOLUTE)
                    {
                        messages.Add(
                            new ParserMessage(
                                String.Format(
                                Properties.Resources.strSkippedUnsupportedDeposit,
                                da.CHARACTERISTIC.String, name, depositType)));
                        return false;
                    }
                    break;
                case A2LAxisType.COM_AXIS:
                    // A COM_AXIS only records the AXIS_PTS name here; the characteristic pass
                    // later rejects the characteristic if no axis points of that name were
                    // accepted.
                    axisPtsRef = GetBlockIdent(ref axisDescBlock, da.AXIS_PTS_REF, da.AxisPoints);
                    break;
                case A2LAxisType.CURVE_AXIS:
                case A2LAxisType.RES_AXIS:
                    messages.Add(
                        new ParserMessage(
                            String.Format(
                            Properties.Resources.strSkipped3,
                            da.CHARACTERISTIC.String, name, axisType)));
                    return false;
                case A2LAxisType.FIX_AXIS:
                    // Fixed axis forms are tried in order: FIX_AXIS_PAR, FIX_AXIS_PAR_DIST, then
                    // FIX_AXIS_PAR_LIST. The first one present wins.
                    Asap2Element elem = axisDescBlock.GetElementByKey(da.FIX_AXIS_PAR);
                    if (!elem.IsNULL && elem.IsExisting)
                    {
                        // FIX_AXIS_PAR is read as offset, shift and point count, with
                        // MaxAxisPoints passed in front. FIX_AXIS_PAR_DIST below uses a distance
                        // instead of a shift and does not pass MaxAxisPoints.
                        fixAxisPar = new A2LAxisDescription.A2LFixAxisPar(
                            maxAxisPoints,
                            GetBlockDbl(ref axisDescBlock, da.FIX_AXIS_PAR, da.Offset),
                            GetBlockDbl(ref axisDescBlock, da.FIX_AXIS_PAR, da.Shift),
                            (int)GetBlockInt(ref axisDescBlock, da.FIX_AXIS_PAR, da.Numberapo));
                        break;
                    }
                    elem = axisDescBlock.GetElementByKey(da.FIX_AXIS_PAR_DIST);
                    if (!elem.IsNULL && elem.IsExisting)
                    {
                        fixAxisPar = new A2LAxisDescription.A2LFixAxisPar(
                            GetBlockDbl(ref axisDescBlock, da.FIX_AXIS_PAR_DIST, da.Offset),
                            GetBlockDbl(ref axisDescBlock, da.FIX_AXIS_PAR_DIST, da.Distance),
                            (int)GetBlockInt(ref axisDescBlock, da.FIX_AXIS_PAR_DIST, da.Numberapo));
                        break;
                    }
                    // A FIX_AXIS_PAR_LIST counts only when it has exactly MaxAxisPoints entries;
                    // otherwise the helper returns null and the axis is rejected below.
                    double[] axisPts = GetFixAxisParList(ref da, ref axisDescBlock, maxAxisPoints);
                    if(axisPts != null)
                    {
                        fixAxisPar = new A2LAxisDescription.A2LFixAxisPar(axisPts);
                        break;
                    }
                        
                    messages.Add(
                        new ParserMessage(
                           String.Format(Properties.Resources.strSkippedUnsupportedFixAxis,
                            da.CHARACTERISTIC.String, name)));
                    return false;
            }

            axisDescs.Add(new A2LAxisDescription
            {
                Measurement = inputQuantity,
                CompuMethod = conversion,
                AxisPtsRef = axisPtsRef,
                Format = format,
                MaxAxisPoints = maxAxisPoints,
                LowerLimit = min,
                UpperLimit = max,
                LowerLimitExt = minExt,
                UpperLimitExt = maxExt,
                AxisType = axisType,
                FixAxisPar = fixAxisPar,
                DepositType = depositType,
                Monotony = monotony,
                PhysUnit = physUnit
            });

            return true;
        }

        /// <summary>
        /// Builds a characteristic with its axes from one CHARACTERISTIC block. The record layout,
        /// conversion, axis points and input measurements are kept by name and resolved by
        /// ReadStandardData. It returns null, with a message, for unsupported types, too few
        /// AXIS_DESCR entries, or an axis that ReadAxisDescription rejects.
        /// </summary>
        private static A2LCharacteristic ReadCharacteristic(
            ref DataAccess da, 
            ref Asap2Block block,
            A2LModuleCommon common,
            bool maskAddressMSB,
            List<ParserMessage> messages)
        {
            string name = GetIdent(ref block, da.Name);
            string description = GetString(ref block, da.LongIdentifier);
            A2LCharacteristicType type = GetEnum<A2LCharacteristicType>(ref block, da.Type);
            // Types ordered after MAP in the enum are not supported, and those
            // characteristics are skipped.
            if((int)type > (int)A2LCharacteristicType.MAP)
            {
                messages.Add(new ParserMessage(String.Format(
                    Properties.Resources.strSkipped3, 
                    da.CHARACTERISTIC.String, name, type)));
                return null;
            }
            // When maskAddressMSB is set, the top byte is cleared, keeping 24 bits. Example:
            // 0x80123456 becomes 0x00123456.
            uint address = (uint)GetInt(ref block, da.Address) & (maskAddressMSB ? 0x00FFFFFF : 0xFFFFFFFF);
            string recordLayout = GetIdent(ref block, da.Deposit_);
            string conversion = GetIdent(ref block, da.Conversion);
            double min, max, minExt, maxExt;
            GetLimits(ref da, ref block, out min, out max, out minExt, out maxExt);
            // The MATRIX_DIM product is cast to ushort, keeping its low 16 bits; for example, 300
            // x 300 = 90000 becomes 24464.
            ushort number = (ushort)GetMatrixDimSize(ref da, ref block);
            // When neither MATRIX_DIM nor NUMBER gives a value, Number stays 0.
            if (number == 0)
                number = (ushort)GetBlockInt(ref block, da.NUMBER, da.Number_);
            string format = GetBlockString(ref block, da.FORMAT, da.FormatString);
            // Without BIT_MASK, all 32 bits are selected.
            uint mask = (uint)GetBlockInt(ref block, da.BIT_MASK, da.Mask, 0xFFFFFFFF);
            // READ_ONLY is a flag whose presence alone sets Readonly; it carries no value.
            bool readonly_ = block.GetElementByKey(da.READ_ONLY).IsExisting;
            // -1 marks the refresh scaling unit as absent when MAX_REFRESH is missing.
            A2LScalingUnit sclUnit = (A2LScalingUnit)GetBlockInt(ref block, da.MAX_REFRESH, da.ScalingUnit, -1);
            // Rate is 0 when MAX_REFRESH is absent, together with the -1 scaling unit above.
            uint rate = (uint)GetBlockInt(ref block, da.MAX_REFRESH, da.Rate);
            A2LMaxRefresh maxRefresh = new A2LMaxRefresh(sclUnit, rate);
            ByteOrders byteOrder = GetBlockEnum<ByteOrders>(ref block, da.BYTE_ORDER, da.ByteOrder, common.ByteOrder, Readers.TransByteOrder);
            string physUnit = GetBlockString(ref block, da.PHYS_UNIT, da.PhysUnit);
            // Without any visualisation data, StepSize ends as 0 and IndexBase as 1. IndexBase
            // only changes when an EXT_VISUALISATION gives INDEXBASE.
            double stepSize = 0;
            int indexBase = 1;
            // A step size from EXT_VISUALISATION takes precedence; STEP_SIZE is read only when the
            // former is missing or not positive.
            ParseExtVisualisation(ref da, ref block, ref stepSize, ref indexBase);
            if (stepSize <= 0)
                stepSize = GetBlockDbl(ref block, da.STEP_SIZE, da.StepSize, 0);

            List<A2LAxisDescription> axisDescrs = new List<A2LAxisDescription>();
            
            // Only types from CURVE up to MAP read AXIS_DESCR, since larger types were rejected
            // above. VALUE and any type ordered before CURVE get an empty axis array.
            if(type >= A2LCharacteristicType.CURVE)
            {
                Asap2Element elem = block.GetElementByKey(da.AXIS_DESCR);
                // The number of axes required is the type's distance from VALUE, based on the enum
                // order; for example, CURVE needs one. Fewer AXIS_DESCR entries skip the
                // characteristic.
                if((elem.Count < type - A2LCharacteristicType.VALUE))
                {
                    messages.Add(new ParserMessage(String.Format(
                        Properties.Resources.strSkippedMissingAxis,
                        da.CHARACTERISTIC.String, name)));
                    return null;
                }

                // Every AXIS_DESCR entry is read, even beyond the number the type needs; for
                // example, a CURVE with two entries keeps both axes.
                for (uint i=0; i<elem.Count; i++)
                {
                    Asap2Block axisDesc = elem.GetEmbeddedBlock(i);

                    // One unsupported axis rejects the whole characteristic; its warning has
                    // already been added.
                    if(!ReadAxisDescription(
                        ref da, 
                        ref axisDesc, 
                        common, name, 
                        axisDescrs, messages))
                        return null;
                }
            }

            A2LCharacteristic ret = new A2LCharacteristic
            {
                Name = name,
                CompuMethodName = conversion,
                RecordLayoutName = recordLayout,
                Description = description,
                Min = min,
                Max = max,
                ExtendedMin = minExt,
                ExtendedMax = maxExt,
                Bitmask = mask,
                Readonly = readonly_,
                A2LCharacteristicType = type,
                Number = number,
                Format = format,
                AxisDescription = axisDescrs.ToArray(),
                MaxRefresh = maxRefresh,
                ByteOrder = byteOrder,
                Address = address,
                StepSize = stepSize,
                IndexBase = indexBase,
                PhysUnit = physUnit
            };
            return ret;
        }

        /// <summary>
        /// Builds one AXIS_PTS or returns null, with a message, when its deposit is not ABSOLUTE.
        /// The record layout and conversion are resolved by name in ReadStandardData.
        /// </summary>
        private static A2LAxisPts ReadAxisPts(
            ref DataAccess da,
            ref Asap2Block block,
            A2LModuleCommon common,
            bool maskAddressMSB,
            List<ParserMessage> messages)
        {
            string name = GetIdent(ref block, da.Name);
            string description = GetString(ref block, da.LongIdentifier);
            // As in ReadCharacteristic, maskAddressMSB clears the top byte of the address.
            uint address = (uint)GetInt(ref block, da.Address) & (maskAddressMSB ? 0x00FFFFFF : 0xFFFFFFFF);
            string conversion = GetIdent(ref block, da.Conversion);
            string recordLayout = GetIdent(ref block, da.Deposit_);
            string measurementName = GetIdent(ref block, da.InputQuantity);
            short maxAxisPoints = (short)GetInt(ref block, da.MaxAxisPoints);
            string format = GetBlockString(ref block, da.FORMAT, da.FormatString);
            // The limits are put in order, but unlike characteristics, AXIS_PTS read no
            // EXTENDED_LIMITS.
            double lowerLimit = GetDbl(ref block, da.LowerLimit), upperLimit = GetDbl(ref block, da.UpperLimit);
            double min = Math.Min(lowerLimit, upperLimit);
            double max = Math.Max(lowerLimit, upperLimit);
            bool readonly_ = block.GetElementByKey(da.READ_ONLY).IsExisting;
            // MaxDiff is 0 when the block has no such value.
            double maxDiff = GetDbl(ref block, da.MaxDiff);
            ByteOrders byteOrder = GetBlockEnum<ByteOrders>(ref block, da.BYTE_ORDER, da.ByteOrder, common.ByteOrder, Readers.TransByteOrder);
            MonotonyType monotony = GetBlockEnum<MonotonyType>(ref block, da.MONOTONY, da.Monotony_, MonotonyType.STRICT_INCREASE);
            // Unlike axis descriptions, AXIS_PTS inherit the module deposit type when DEPOSIT is
            // absent.
            A2LDepositType depositType = GetBlockEnum<A2LDepositType>(ref block, da.DEPOSIT, da.Mode, common.DepositType);
            string physUnit = GetBlockString(ref block, da.PHYS_UNIT, da.PhysUnit);
            if (depositType != A2LDepositType.ABSOLUTE)
            {
                messages.Add(
                    new ParserMessage(
                        String.Format(
                        Properties.Resources.strSkippedUnsupportedDeposit,
                        da.AXIS_PTS.String, name, depositType)));
                return null;
            }
            A2LAxisPts ret = new A2LAxisPts
            {
                Name = name,
                Description = description,
                Address = address,
                CompuMethodName = conversion,
                RecordLayoutName = recordLayout,
                MeasurementName = measurementName,
                MaxAxisPts = maxAxisPoints,
                Format = format,
                Min = min,
                Max = max,
                Readonly = readonly_,
                MaxDiff = maxDiff,
                DepositType = depositType,
                ByteOrder = byteOrder,
                Monotony = monotony,
                PhysUnit = physUnit
            };
            return ret;
        }
        #endregion Characteristic

        #region Funktionsgruppen

        /// <summary>
        /// Returns the group and hands back, through references, every object name the group lists.
        /// The names of all five lists are appended to one flat list in the order
        /// DEF_CHARACTERISTIC, REF_CHARACTERISTIC, IN_MEASUREMENT, LOC_MEASUREMENT,
        /// OUT_MEASUREMENT, so the list a name came from is lost and duplicates are kept.
        /// </summary>
        static A2LFG ReadFunctionGroup(
            ref DataAccess da,
            ref Asap2Block block,
            out List<string> references)
        {
            references = new List<string>();
            string name = GetIdent(ref block, da.Name);
            string description = GetString(ref block, da.LongIdentifier);
            GetBlockIdentArray(ref block, da.DEF_CHARACTERISTIC, da.Identifier, references);
            GetBlockIdentArray(ref block, da.REF_CHARACTERISTIC, da.Identifier, references);
            GetBlockIdentArray(ref block, da.IN_MEASUREMENT, da.Identifier, references);
            GetBlockIdentArray(ref block, da.LOC_MEASUREMENT, da.Identifier, references);
            GetBlockIdentArray(ref block, da.OUT_MEASUREMENT, da.Identifier, references);

            return new A2LFG(name, description);
        }
        #endregion Funktionsgruppen

        #region Annotation

        /// <summary>
        /// Collects every ANNOTATION block of one object under its name. An object without
        /// ANNOTATION adds no entry, so absence means no annotations rather than an empty array.
        /// Label and origin are null when missing, and the text is an empty string.
        /// </summary>
        private static void ReadAnnotation(
            string name,
            ref Asap2Block block,
            ref DataAccess da,
            IDictionary<string, A2LAnnotation[]> annotations)
        {
            Asap2Element elem = block.GetElementByKey(da.ANNOTATION);
            if(!elem.IsNULL && elem.IsExisting)
            {
                List<A2LAnnotation> annotationList = new List<A2LAnnotation>();
                for (uint i = 0; i < elem.Count; i++)
                {
                    Asap2Block annotationBlock = elem.GetEmbeddedBlock(i);
                    // Null annotation blocks are skipped and leave no entry, so the array can be
                    // shorter than the element count.
                    if (!annotationBlock.IsNULL)
                    {
                        var label = GetBlockString(ref annotationBlock, da.ANNOTATION_LABEL, da.label);
                        var origin = GetBlockString(ref annotationBlock, da.ANNOTATION_ORIGIN, da.origin);
                        var textElem = annotationBlock.GetElementByKey(da.ANNOTATION_TEXT);
                        var result = new System.Text.StringBuilder();
                        if(!textElem.IsNULL && textElem.IsExisting)
                        {
                            // Only the first ANNOTATION_TEXT block is read.
                            var textBlock = textElem.GetEmbeddedBlock(0);
                            var textArray = textBlock.GetElementByKey(da.annotation_text_);
                            if (!textArray.IsNULL && textArray.IsExisting)
                            {
                                // Annotation text lines are concatenated without separators.
                                for (uint j = 0; j < textArray.Count; j++)
                                    result.Append(textArray.GetString(j));
                            }
                        }
                        annotationList.Add(new A2LAnnotation(
                            label,
                            origin,
                            result.ToString()));
                    }
                }
                // Annotations are stored per object name, and a repeated name replaces the earlier
                // list.
                annotations[name] = annotationList.ToArray();
            }
        }

        #endregion Annotation

        #region IF_DATA
        /// <summary>
        /// Variant used by characteristics. It never stops early and assigns only the parameters it
        /// finds, so values that no EXT_VISUALISATION gives stay exactly as the caller set them.
        /// </summary>
        private static void ParseExtVisualisation(
            ref DataAccess da,
            ref Asap2Block block,
            ref double stepSize,
            ref int indexBase)
        {
            var ifDataBlocks = GetIfDataBlocks(ref da, ref block);
            foreach(var ifDataBlock in ifDataBlocks)
            {
                for (uint i = 0; i < ifDataBlock.Count; i++)
                {
                    var ifDataKey = ifDataBlock.GetElement(i);
                    // The IF_DATA kind is the element's type name, such as EXT_VISUALISATION, and
                    // other kinds are passed over.
                    var ifDataType = ifDataKey.Type.TypeName.String;
                    switch (ifDataType)
                    {
                        case "EXT_VISUALISATION":
                            var tag = new TagsType(ifDataType);
                            AnalyzeIfData(ref ifDataKey, tag);
                            foreach (var paramTag in tag.Tags)
                            {
                                switch (paramTag.Name)
                                {
                                    case "STEPSIZE":
                                        // Each parameter uses only its first value; later
                                        // EXT_VISUALISATION blocks overwrite earlier ones.
                                        stepSize = Convert.ToDouble(paramTag.Values[0].Value);
                                        break;
                                    case "INDEXBASE":
                                        indexBase = Convert.ToInt32(paramTag.Values[0].Value);
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Variant used by measurements. It returns whether an EXT_VISUALISATION was found, and
        /// ReadMeasurement relies only on the out values.
        /// </summary>
        private static bool ParseExtVisualisation(
            ref DataAccess da,
            ref Asap2Block block,
            out int eventChannelPreset,
            out int arrayDimX,
            out int arrayDimY)
        {
            // -1 marks each value as not given. Only the first EXT_VISUALISATION is evaluated.
            eventChannelPreset = arrayDimX = arrayDimY = -1;
            var ifDataBlocks = GetIfDataBlocks(ref da, ref block);
            foreach (var ifDataBlock in ifDataBlocks)
            {
                for(uint i=0; i<ifDataBlock.Count; i++)
                {
                    var ifDataKey = ifDataBlock.GetElement(i);
                    var ifDataType = ifDataKey.Type.TypeName.String;
                    switch(ifDataType)
                    {
                        case "EXT_VISUALISATION":
                            var tag = new TagsType(ifDataType);
                            AnalyzeIfData(ref ifDataKey, tag);
                            foreach(var paramTag in tag.Tags)
                            {
                                switch(paramTag.Name)
                                {
                                    case "EVENT_CHANNEL_PRESET":
                                        eventChannelPreset = Convert.ToInt32(paramTag.Values[0].Value);
                                        break;
                                    case "ARRDIM_X":
                                        arrayDimX = Convert.ToInt32(paramTag.Values[0].Value);
                                        break;
                                    case "ARRDIM_Y":
                                        arrayDimY = Convert.ToInt32(paramTag.Values[0].Value);
                                        break;
                                }
                            }
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// One scalar of an IF_DATA element. Name is the element's A2L type name, not a parameter
        /// label, so the protocol parsers locate values by their position in the list rather than
        /// by name.
        /// </summary>
        private struct ParameterValue
        {
            public readonly string Name;
            public readonly object Value;
            public ParameterValue(string name, object value)
            {
                this.Name = name;
                this.Value = value;
            }

            public override string ToString() => $"{Name}={Value}";
        }

        /// <summary>
        /// A node of the IF_DATA tree. Values keeps the node's own scalars and Tags its nested
        /// blocks, each in file order. The two lists are independent, so readers that pair a value
        /// with a tag, as in the CCP SOURCE and CAN DAQ_LIST_CAN_ID code, depend on both keeping
        /// the same order.
        /// </summary>
        private sealed class TagsType
        {
            public readonly string Name;
            public readonly IList<TagsType> Tags = new List<TagsType>();
            public readonly IList<ParameterValue> Values = new List<ParameterValue>();
            public TagsType(string name) => this.Name = name;
            public override string ToString() => this.Name;
        }

        /// <summary>
        /// Scans the module-level IF_DATA and appends device configurations to
        /// dp.DeviceConfigurations for each protocol allowed by the flags in type. It needs
        /// dp.Module and dp.Measurements from ReadStandardData. Several IF_DATA entries of the same
        /// protocol each add their own configurations.
        /// </summary>
        internal static void BuildInterfaces(DeviceConfigurationType type, ref DataAccess da, A2LDataProvider dp)
        {
            // The module EPK, which may be null, is handed to every configuration that is built.
            string epk = dp.Module.ModPar.Epk;
            Asap2Block modBlock;

            GetModuleBlock(ref da, out modBlock);

            var ifDataBlocks = GetIfDataBlocks(ref da, ref modBlock);
            foreach (var ifDataBlock in ifDataBlocks)
            {
                for (uint i = 0; i < ifDataBlock.Count; i++)
                {
                    var ifDataKey = ifDataBlock.GetElement(i);
                    var ifDataType = ifDataKey.Type.TypeName.String;
                    switch (ifDataType)
                    {
                        case "XCP":
                            // continue moves on to the next IF_DATA element of this block,
                            // skipping protocols not requested in the type flags.
                            if ((type & DeviceConfigurationType.XCP) == 0)
                                continue;
                            // XCP and XCPplus share one parser. It can return several
                            // configurations, one per usable transport layer instance, or none at
                            // all when no DAQ source was found.
                            dp.DeviceConfigurations.AddRange(
                                ParseXCP(epk, ref da, ref modBlock, ref ifDataKey));
                            break;
                        case "XCPplus":
                            if ((type & DeviceConfigurationType.XCPplus) == 0)
                                continue;
                            dp.DeviceConfigurations.AddRange(
                                ParseXCP(epk, ref da, ref modBlock, ref ifDataKey));
                            break;
                        case "ASAP1B_KWP2000":
                            if ((type & DeviceConfigurationType.KWP) == 0)
                                continue;
                            // ParseKWP returns null when the blob lacks SERAM or any usable
                            // source, and nothing is added in that case.
                            var kwp = ParseKWP(epk, ref ifDataKey);
                            if(kwp != null)
                            {
                                dp.DeviceConfigurations.Add(kwp);
                                // The addresses are filled in after each accepted KWP or CCP
                                // configuration. Once they are set, the next call exits early
                                // because no placeholder addresses remain.
                                UpdateMeasurements(dp, ref da, ref modBlock);
                            }
                            break;
                        case "ASAP1B_CCP":
                            if ((type & DeviceConfigurationType.CCP) == 0)
                                continue;
                            var ccp = ParseCCP(epk, ref ifDataKey);
                            if (ccp != null)
                            {
                                dp.DeviceConfigurations.Add(ccp);
                                UpdateMeasurements(dp, ref da, ref modBlock);
                            }
                            
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gives measurements read without ECU_ADDRESS the address in the KP_BLOB of their own CCP
        /// or KWP IF_DATA. Measurements whose IF_DATA has no such blob keep the placeholder
        /// 0xFFFFFFFF.
        /// </summary>
        private static void UpdateMeasurements(A2LDataProvider dp, ref DataAccess da, ref Asap2Block modBlock)
        {
            // This is a quick exit. The scan only runs when at least one measurement still has the
            // placeholder address 0xFFFFFFFF that ReadMeasurement assigns when ECU_ADDRESS is
            // absent.
            var kwpMeasurement = dp.Measurements.Values.FirstOrDefault((x) => x.EcuAddress == 0xFFFFFFFF);
            if (kwpMeasurement == null)
                return;
            // The measurement blocks are walked again, because the model objects do not keep a
            // reference to the block they were read from.
            var elem = modBlock.GetElementByKey(da.MEASUREMENT);
            for (uint i = 0; i < elem.Count; i++)
            {
                Asap2Block meas = elem.GetEmbeddedBlock(i);
                var name = GetIdent(ref meas, da.Name);
                A2LMeasurement measurement;
                // Measurements absent from dp.Measurements, such as ones dropped for an unknown
                // conversion, are skipped.
                if (dp.Measurements.TryGetValue(name, out measurement)
                    && measurement.EcuAddress == 0xFFFFFFFF)
                {
                    var ifDataBlocks = GetIfDataBlocks(ref da, ref meas);
                    foreach (var ifDataBlock in ifDataBlocks)
                    {
                        for (uint j = 0; j < ifDataBlock.Count; j++)
                        {
                            var ifDataKey = ifDataBlock.GetElement(j);
                            var ifDataType = ifDataKey.Type.TypeName.String;
                            switch (ifDataType)
                            {
                                case "ASAP1B_CCP":
                                case "ASAP1B_KWP2000":
                                    var tag = new TagsType(ifDataType);
                                    AnalyzeIfData(ref ifDataKey, tag);
                                    // Only the first tag of the measurement IF_DATA is inspected.
                                    // In the CCP blob the address is the second value (offset 1);
                                    // in KWP2000 it is the first.
                                    var segment = tag.Tags[0];
                                    if (segment.Name == "KP_BLOB")
                                    {
                                        // If a measurement carries both a CCP and a KWP KP_BLOB,
                                        // the one later in the file wins, since the loop keeps
                                        // going after the first match.
                                        int offset = (ifDataType == "ASAP1B_CCP" ? 1 : 0);
                                        // The value arrives as a boxed long from AnalyzeIfData, so
                                        // it must be unboxed to long before narrowing to uint.
                                        measurement.EcuAddress = (uint)((long)segment.Values[offset].Value);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only module data. Any exception from the parser marks the file invalid instead of
        /// propagating.
        /// </summary>
        internal static bool ValidateA2LFile(ref DataAccess da, ref A2LModule moduleInfo)
        {
            try
            {
                Asap2Block modBlock;
                GetModuleBlock(ref da, out modBlock);

                //parse A2L file content
                moduleInfo = ReadModule(ref da, ref modBlock);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only the first PROJECT and its first MODULE are used, so every reader in this class sees
        /// the same single module.
        /// </summary>
        private static void GetModuleBlock(ref DataAccess da, out Asap2Block modBlock)
        {
            Asap2Element elem = da.RootBlock.GetElementByKey(da.PROJECT);
            Asap2Block subBlock = elem.GetEmbeddedBlock(0U);
            elem = subBlock.GetElementByKey(da.MODULE);
            modBlock = elem.GetEmbeddedBlock(0U);
        }
        /// <summary>
        /// Main reader. Without the Characteristics flag, the constants, memory segments, record
        /// layouts, axis points and characteristics stay empty; without Measurements64, 64-bit
        /// measurements are dropped. Measurements and function groups are always read. The returned
        /// provider's ParserMessages copy every entry of messages, including any that were already
        /// there when it was passed in.
        /// </summary>
        internal static A2LDataProvider ReadStandardData(
            List<ParserMessage> messages,
            ref DataAccess da,
            bool maskAddressMSB,
            A2LContent content)
        {
            Asap2Block modBlock;

            GetModuleBlock(ref da, out modBlock);

            var a2lConstants = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            // Segments are keyed by start address and filled by ReadModule from both
            // MEMORY_SEGMENT and MEMORY_LAYOUT.
            var memorySegments = new Dictionary<uint, A2LMemorySegment>();

            // Constants and memory segments are only collected when characteristics are requested;
            // otherwise ReadModule gets null and skips them.
            A2LModule module = ReadModule(ref da, ref modBlock,
                (content & A2LContent.Characteristics) == 0 ? null: a2lConstants, 
                (content & A2LContent.Characteristics) == 0 ? null: memorySegments);

            VerbalTABs vTABs = new VerbalTABs(ref da, ref modBlock);
            Dictionary<string, A2LCompuMethod> compuMethods = new Dictionary<string, A2LCompuMethod>();
            // Registered up front so that references to NO_COMPU_METHOD resolve to the default
            // method.
            compuMethods["NO_COMPU_METHOD"] = A2LCompuMethod.Default;

            Asap2Element elem = modBlock.GetElementByKey(da.COMPU_METHOD);
            // Methods are stored by name, so a later method with the same name replaces an earlier
            // one, and a method in the file named NO_COMPU_METHOD would replace the default
            // registered above.
            for (uint i = 0; i < elem.Count; i++)
            {
                Asap2Block compuMethod = elem.GetEmbeddedBlock(i);
                A2LCompuMethod method = ReadCompuMethod(ref da, ref compuMethod, vTABs, messages);
                if(method != null)
                    compuMethods[method.Name] = method;
            }

            var annotations = new Dictionary<string, A2LAnnotation[]>();

            A2LMeasurementDict measurements = new A2LMeasurementDict();
            elem = modBlock.GetElementByKey(da.MEASUREMENT);
            for (uint i = 0; i < elem.Count; i++)
            {
                Asap2Block meas = elem.GetEmbeddedBlock(i);
                // The MOD_COMMON byte order is passed so that measurements without BYTE_ORDER
                // inherit it.
                var measurement = ReadMeasurement(ref da, ref meas, module.ModCommon.ByteOrder, compuMethods, messages);
                if(measurement != null)
                {
                    // 64-bit integer types are enum values after FLOAT64; they are kept only when
                    // Measurements64 is requested.
                    if ((int)measurement.DataType <= (int)DataTypes.FLOAT64
                        || (content & A2LContent.Measurements64) != 0)
                    {
                        // Duplicate names keep the last measurement. Annotations are read only for
                        // accepted measurements, so those of dropped measurements never enter the
                        // dictionary.
                        measurements[measurement.Name] = measurement;
                        ReadAnnotation(measurement.Name, ref meas, ref da, annotations);
                    }
                }
            }

            var recordLayouts = new Dictionary<string, A2LRecordLayout>();
            var axisPts = new Dictionary<string, A2LAxisPts>();
            var charsitics = new Dictionary<string, A2LCharacteristic>();
            // Order matters: record layouts come first, then axis points, then characteristics,
            // because each later group resolves references to the earlier ones.
            if ((content & A2LContent.Characteristics) > 0)
            {
                elem = modBlock.GetElementByKey(da.RECORD_LAYOUT);
                for (uint i = 0; i < elem.Count; i++)
                {
                    Asap2Block recordLayout = elem.GetEmbeddedBlock(i);
                    string name = GetIdent(ref recordLayout, da.Name);
                    // Layouts that fail the FNC_VALUES checks are absent from recordLayouts, and
                    // every AXIS_PTS or CHARACTERISTIC that names them is skipped below with a
                    // message.
                    A2LRecordLayout recordLayoutObj = ReadRecordLayout(name, ref da, ref recordLayout, messages);
                    if(recordLayoutObj != null)
                        recordLayouts[name] = recordLayoutObj;
                }

                elem = modBlock.GetElementByKey(da.AXIS_PTS);
                for (uint i = 0; i < elem.Count; i++)
                {
                    Asap2Block axis = elem.GetEmbeddedBlock(i);
                    var axisPt = ReadAxisPts(ref da, ref axis, module.ModCommon, maskAddressMSB, messages);
                    if (axisPt != null)
                    {
                        A2LRecordLayout recordLayout;
                        if(!recordLayouts.TryGetValue(axisPt.RecordLayoutName, out recordLayout))
                        {
                            messages.Add(new ParserMessage(String.Format(
                                Properties.Resources.strSkipped2,
                                da.AXIS_PTS.String, axisPt.Name)));
                            continue;
                        }
                        axisPt.RefRecordLayout = recordLayout;
                        A2LCompuMethod compuMethods_;
                        // AXIS_PTS with an unknown conversion are dropped without a message,
                        // unlike unknown record layouts.
                        if (!compuMethods.TryGetValue(axisPt.CompuMethodName, out compuMethods_))
                            continue;
                        axisPt.RefCompuMethod = compuMethods_;
                        // An empty or missing FORMAT takes the format of the resolved conversion
                        // method.
                        if (String.IsNullOrEmpty(axisPt.Format))
                            axisPt.Format = compuMethods_.Format;
                        ReadAnnotation(axisPt.Name, ref axis, ref da, annotations);
                        // Storing by name lets a later AXIS_PTS with the same name replace an
                        // earlier one; characteristics resolve COM_AXIS references against this
                        // final dictionary.
                        axisPts[axisPt.Name] = axisPt;
                    }
                }

                elem = modBlock.GetElementByKey(da.CHARACTERISTIC);
                for (uint i = 0; i < elem.Count; i++)
                {
                    Asap2Block charsitic = elem.GetEmbeddedBlock(i);
                    var characteristic = ReadCharacteristic(ref da, ref charsitic, module.ModCommon, maskAddressMSB, messages);
                    if (characteristic != null)
                    {
                        A2LRecordLayout recordLayout;
                        if(!recordLayouts.TryGetValue(characteristic.RecordLayoutName, out recordLayout))
                        {
                            messages.Add(
                                new ParserMessage(
                                    String.Format(
                                        Properties.Resources.strSkipped2,
                                        da.CHARACTERISTIC.String, characteristic.Name)));
                            continue;
                        }
                        characteristic.RefRecordLayout = recordLayout;

                        A2LCompuMethod compuMethod;
                        // Unlike AXIS_PTS, a characteristic with an unknown conversion is reported
                        // before it is skipped.
                        if (!compuMethods.TryGetValue(characteristic.CompuMethodName, out compuMethod))
                        {
                            messages.Add(
                                new ParserMessage(
                                    String.Format(
                                        Properties.Resources.strSkipped2,
                                        da.CHARACTERISTIC.String, characteristic.Name)));
                            continue;
                        }
                        characteristic.RefCompuMethod = compuMethod;
                        if (String.IsNullOrEmpty(characteristic.Format))
                            characteristic.Format = compuMethod.Format;

                        bool success = true;
                        if(characteristic.A2LCharacteristicType >= A2LCharacteristicType.CURVE)
                        {
                            // The && success condition ends the loop right after a failure; each
                            // continue below only jumps to that check.
                            for(int j=0; j<characteristic.AxisDescription.Length && success; j++)
                            {
                                var axisDescr = characteristic.AxisDescription[j];
                                // A missing axis conversion or COM_AXIS reference stops the loop,
                                // and the characteristic is then skipped with a message.
                                if (!compuMethods.TryGetValue(axisDescr.CompuMethod, out compuMethod))
                                {
                                    success = false;
                                    continue;
                                }
                                // Resolved values are written into the axis description objects as
                                // the loop goes, and a later axis can still reject the
                                // characteristic afterwards.
                                axisDescr.RefCompuMethod = compuMethod;
                                if (String.IsNullOrEmpty(axisDescr.Format))
                                    axisDescr.Format = compuMethod.Format;
                                A2LMeasurement measurement;
                                if (axisDescr.AxisType == A2LAxisType.COM_AXIS)
                                {
                                    A2LAxisPts axisPts_;
                                    if (!axisPts.TryGetValue(axisDescr.AxisPtsRef, out axisPts_))
                                    {
                                        success = false;
                                        continue;
                                    }
                                    axisDescr.RefAxisPts = axisPts_;
                                }

                                // An unknown input quantity leaves the axis without a measurement
                                // reference instead of rejecting it.
                                if (axisDescr.Measurement != "NO_INPUT_QUANTITY"
                                    && measurements.TryGetValue(axisDescr.Measurement, out measurement))
                                    axisDescr.RefMeasurement = measurement;
                            }
                        }
                        if (!success)
                        {
                            messages.Add(
                                new ParserMessage(
                                    String.Format(
                                        Properties.Resources.strSkipped2,
                                        da.CHARACTERISTIC.String, characteristic.Name)));
                            continue;
                        }

                        ReadAnnotation(characteristic.Name, ref charsitic, ref da, annotations);
                        charsitics[characteristic.Name] = characteristic;
                    }
                }
            }

            // The group name and description become the key, and the flat reference list from
            // ReadFunctionGroup becomes the value.
            A2LfgDict functionGroups = new A2LfgDict();
            elem = modBlock.GetElementByKey(da.FUNCTION);
            for (uint i = 0; i < elem.Count; i++)
            {
                Asap2Block functionGroup = elem.GetEmbeddedBlock(i);
                List<string> refs;
                var fg = ReadFunctionGroup(ref da, ref functionGroup, out refs);
                // Function groups are keyed by the group object, so two groups with the same name
                // remain separate entries.
                functionGroups[fg] = refs;
            }

            // A2lConstants and MemorySegments are never null; they are simply empty when
            // characteristics were not requested.
            var result = new A2LDataProvider
            {
                Module = module,
                A2lConstants = a2lConstants,
                MemorySegments = memorySegments,
                ComputMethods = compuMethods,
                Measurements = measurements,
                RecordLayouts = recordLayouts,
                Characteristics = charsitics,
                A2LAxisPts = axisPts,
                A2LFunctionGroups = functionGroups,
                A2LAnnotations = annotations
            };

            foreach(var message in messages)
            {
                result.ParserMessages.Add(message.ToString());
            }

            return result;
        }

        

        /// <summary>
        /// Builds one CCP configuration from an ASAP1B_CCP IF_DATA. TP_BLOB supplies the CAN ids,
        /// station address, byte order, checksum type, pages and optional commands. SOURCE and
        /// RASTER entries are collected separately and paired afterwards into DAQ sources, and
        /// SEED_KEY enables seed requests. It returns null when no DAQ source results.
        /// </summary>
        private static DeviceConfiguration ParseCCP(string epk, ref Asap2Element ifDataKey)
        {
            var tag = new TagsType(ifDataKey.Type.TypeName.String);
            AnalyzeIfData(ref ifDataKey, tag);
            CCPConfiguration ccp = new CCPConfiguration(epk);
            List<CCPRaster> rasters = new List<CCPRaster>();
            List<CCPSource> ccpSources = new List<CCPSource>();
            foreach (TagsType topLevelTag in tag.Tags)
            {
                switch (topLevelTag.Name)
                {
                    case "SOURCE":
                        // The loop steps by three values per source, so two sources give six plain
                        // values and two embedded tags.
                        for (int i = 0; i < topLevelTag.Values.Count; i += 3)
                        {
                            // Each SOURCE contributes three plain values (ident, scaling unit,
                            // rate) and one embedded tag; i / 3 maps the value triple to its tag.
                            // Inside that tag the first value is the DAQ number and the next three
                            // sub-tags hold length, CAN id and raster, in that order.
                            var tttag = topLevelTag.Tags[i / 3];
                            int j = 0;                            
                            // DaqNo keeps 16 bits, and Raster is converted through UInt16 before
                            // it is stored, so a raster number above 65535 throws
                            // OverflowException.
                            ccpSources.Add(new CCPSource
                            {
                                DaqNo = Convert.ToUInt16(tttag.Values[0].Value),
                                Length = Convert.ToUInt32(tttag.Tags[j++].Values[0].Value),
                                CANId = Convert.ToUInt32(tttag.Tags[j++].Values[0].Value),
                                Raster = Convert.ToUInt16(tttag.Tags[j++].Values[0].Value),
                                Name = (string)topLevelTag.Values[i + 0].Value, //source ident                               
                                Period = (CCPConfiguration.ScalingUnit)Convert.ToInt32(topLevelTag.Values[i + 1].Value),
                                SampleRate = Convert.ToInt32(topLevelTag.Values[i + 2].Value)
                            });
                        }
                        break;
                    case "RASTER":
                        // Values come in groups of five: long name, short name, number, period and
                        // sample rate. For example, two rasters give ten values.
                        for (int i = 0; i < topLevelTag.Values.Count; i += 5)
                        {
                            rasters.Add(new CCPRaster
                            {
                                LongName = (string)topLevelTag.Values[i + 0].Value,
                                ShortName = (string)topLevelTag.Values[i + 1].Value,
                                No = Convert.ToUInt16(topLevelTag.Values[i + 2].Value),
                                Period = Convert.ToInt32(topLevelTag.Values[i + 3].Value),
                                SampleRate = Convert.ToInt32(topLevelTag.Values[i + 4].Value)
                            });
                        }
                        break;
                    case "TP_BLOB":
                        {
                            int j = 0;
                            // The first two values are read only to advance the index; their
                            // result is discarded.
                            Convert.ToUInt16(topLevelTag.Values[j++].Value); //Byte order unknown (0x0100)
                            Convert.ToUInt16(topLevelTag.Values[j++].Value); //Addressing Standard (MOTOROLA)
                            // CCPCanIDs holds the third and fourth TP_BLOB values in file order.
                            ccp.CCPCanIDs = new uint[] {
                                Convert.ToUInt32(topLevelTag.Values[j++].Value),
                                Convert.ToUInt32(topLevelTag.Values[j++].Value)};
                            ccp.StationAddress = Convert.ToUInt32(topLevelTag.Values[j++].Value); //CCP station address
                            // A value of 1 means big endian; every other value falls back to
                            // little endian.
                            ccp.ByteOrder = (Convert.ToInt32(topLevelTag.Values[j++].Value) == 1) ? ByteOrders.BigEndian : ByteOrders.LittleEndian;

                            foreach (TagsType sub_tag in topLevelTag.Tags)
                            {
                                switch (sub_tag.Name)
                                {
                                    case "CHECKSUM_PARAM":
                                        // Bit 0x4000 is masked out before comparing, so both
                                        // 0x9001 and 0xD001 select CRC_16; any other value leaves
                                        // the checksum type unchanged.
                                        if ((Convert.ToUInt16(sub_tag.Values[0].Value) & 0xBFFF) != 0x9001)
                                            continue;
                                        ccp.ChecksumType = CalcChecksumType.CRC_16;
                                        break;
                                    case "DEFINED_PAGES":
                                        // DEFINED_PAGES is a flat list. Each entry starts with a
                                        // type and a name. Only EPK and WORK entries consume three
                                        // further values (extension, address, size), so any other
                                        // page type is assumed to carry only the two leading
                                        // values.
                                        for (int k = 0; k < sub_tag.Values.Count; )
                                        {
                                            // The page type number is cast to A2LPageType; the
                                            // second value of each entry, the page name, is
                                            // converted on the next line only to move k on, and
                                            // the string is discarded.
                                            ushort type = Convert.ToUInt16(sub_tag.Values[k++].Value); //type
                                            sub_tag.Values[k++].Value.ToString();

                                            switch ((A2LPageType)type)
                                            {
                                                case A2LPageType.EPK:
                                                    // Each page takes an extension byte, an address and
                                                    // a size, in file order, and a later entry of the
                                                    // same type replaces an earlier one.
                                                    ccp.RefPage = new RaceCon.Model.sPage(
                                                        FunctionLayer.BoxModel.DevicePage.RefPage,
                                                        RaceCon.Model.sPage.InitByType.Ecu,
                                                        Convert.ToByte(sub_tag.Values[k++].Value),
                                                        Convert.ToUInt32(sub_tag.Values[k++].Value),
                                                        Convert.ToUInt32(sub_tag.Values[k++].Value));
                                                    break;
                                                case A2LPageType.WORK:
                                                    ccp.WorkPage = new RaceCon.Model.sPage(
                                                        FunctionLayer.BoxModel.DevicePage.WorkPage,
                                                        RaceCon.Model.sPage.InitByType.Ecu,
                                                        Convert.ToByte(sub_tag.Values[k++].Value),
                                                        Convert.ToUInt32(sub_tag.Values[k++].Value),
                                                        Convert.ToUInt32(sub_tag.Values[k++].Value));
                                                    break;
                                            }
                                        }
                                        break;
                                    case OPTIONAL_CMD:
                                        foreach (ParameterValue value in sub_tag.Values)
                                        {
                                            // Each value must fit in a byte, and only codes for
                                            // which Enum.IsDefined succeeds on
                                            // CCPConfiguration.CmdCodes are kept.
                                            byte cmd = Convert.ToByte(value.Value);
                                            if (Enum.IsDefined(typeof(CCPConfiguration.CmdCodes), cmd))
                                                ccp.OptionalCMDs.Add(cmd);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case "SEED_KEY":
                        // SEED_KEY values are only tested for content here; the strings themselves
                        // are not stored.
                        foreach (var param in topLevelTag.Values)
                        {
                            // Any non-empty parameter enables seed-and-key; the first one found is
                            // enough.
                            if (!String.IsNullOrEmpty(Convert.ToString(param.Value)))
                            {
                                ccp.RequestSeed = true;
                                break;
                            }
                        }
                        break;
                }
            }

            List<CCPConfiguration.DAQSource> daqSources = new List<CCPConfiguration.DAQSource>();
            foreach (var raster in rasters)
            {
                // A raster is paired with the source whose raster number matches. Rasters with no
                // matching source are dropped, except when there is exactly one raster and one
                // source, which are then paired regardless of number.
                var src = ccpSources.FirstOrDefault(x => x.Raster == raster.No);
                if(src == null)
                {
                    if (rasters.Count == 1 && ccpSources.Count == 1)
                        src = ccpSources[0];
                    else
                        continue;
                }
                // The DAQ source takes names and number from the raster and its CAN id, DAQ
                // number, sample rate, period and length from the source. FirstOrDefault does not
                // remove the source, so several rasters can pair with the same source.
                daqSources.Add(new CCPConfiguration.DAQSource(
                    raster.LongName, raster.ShortName, src.CANId, raster.No, src.DaqNo,
                    src.SampleRate, src.Period, src.Length));
            }
            daqSources.Sort(CCPConfiguration.RasterComparer);
            ccp.DAQSources = daqSources;

            // A CCP configuration without any usable DAQ source is discarded, so the caller adds
            // nothing.
            return (ccp.DAQSources.Count > 0) ? ccp : null;
        }
        
        /// <summary>
        /// Returns null instead of throwing when the element is missing, which is how optional A2L
        /// strings stay null in the model.
        /// </summary>
        private static string GetString(ref Asap2Block block, Asap2Symbol type)
        {
            Asap2Element elem = block.GetElementByKey(type);
            return (elem.IsNULL || !elem.IsExisting) ? null : elem.String;
        }

        /// <summary>
        /// For keywords wrapped in their own block, such as FORMAT or PHYS_UNIT. It reads subType
        /// from the first embedded block and returns null when the keyword is absent.
        /// </summary>
        private static string GetBlockString(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetString(ref subBlock, subType);
            }
            return null;
        }

        /// <summary>
        /// Enum.Parse matches names exactly, with case, and also accepts numeric strings. A value
        /// that is not a string throws InvalidCastException, and an unknown name throws
        /// ArgumentException.
        /// </summary>
        private static T ParseEnum<T>(object value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), (string)value);
        }
       
        /// <summary>
        /// Returns only the first identifier of the element.
        /// </summary>
        private static string GetIdent(ref Asap2Block block, Asap2Symbol type)
        {
            Asap2Element elem = block.GetElementByKey(type);
            return (elem.IsNULL || !elem.IsExisting) ? null : elem.GetIdent(0).String;
        }

        private static string GetBlockIdent(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetIdent(ref subBlock, subType);
            }
            return null;
        }

        /// <summary>
        /// Without a translator, parsing ignores case and also accepts numeric strings, so "direct"
        /// parses to DIRECT. A missing element gives a null value, which TryParse rejects, and the
        /// result stays default(T).
        /// </summary>
        private static T GetEnum<T>(ref Asap2Block block, Asap2Symbol type, EnumTranslator translator = null) where T: struct
        {
            T ret = default(T);
            string value = GetIdent(ref block, type);
            // With a translator, an unknown or missing key throws KeyNotFoundException. Without
            // one, an unparsable value yields default(T).
            if (translator != null)
                return (T)translator[value];
            else
                Enum.TryParse<T>(value, true, out ret);
            return ret;
        }       

        /// <summary>
        /// Delegates with default(T) as the fallback used when the outer keyword is absent.
        /// </summary>
        private static T GetBlockEnum<T>(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType, EnumTranslator translator = null) where T : struct
        {
            return GetBlockEnum<T>(ref block, type, subType, default(T), translator);
        }

        /// <summary>
        /// Unlike the other overloads, this one reads the value directly from the keyed element,
        /// not from an embedded sub-block.
        /// </summary>
        private static T GetBlockEnum<T>(ref Asap2Block block, Asap2Symbol type, EnumTranslator translator = null) where T : struct
        {
            T ret = default(T);
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
                return GetEnum<T>(ref block, type, translator);
            return ret;
        }

        /// <summary>
        /// The fallback applies only when the outer keyword is missing. When it exists, the inner
        /// value goes through GetEnum, which yields default(T) or a translator exception rather
        /// than defaultValue.
        /// </summary>
        private static T GetBlockEnum<T>(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType, T defaultValue, EnumTranslator translator = null) where T : struct
        {
            T ret = defaultValue;
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetEnum<T>(ref subBlock, subType, translator);
            }
            return ret;
        }

        /// <summary>
        /// Real-typed elements are rounded to the nearest integer with ties to even by
        /// Convert.ToInt64; for example, 2.5 gives 2 and 2.6 gives 3. Only the element's first
        /// value is read.
        /// </summary>
        private static long GetInt(ref Asap2Block block, Asap2Symbol type, long _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (elem.IsNULL || !elem.IsExisting)
                return _default;
            return (!elem.Type.IsReal) ? elem.GetInteger(0) : Convert.ToInt64(elem.GetReal(0));
        }

        /// <summary>
        /// Integer elements are read with GetUInt64 so that 64-bit values such as an all-ones mask
        /// keep every bit. A negative real that does not round to zero throws OverflowException in
        /// Convert.ToUInt64.
        /// </summary>
        private static ulong GetUInt(ref Asap2Block block, Asap2Symbol type, ulong _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (elem.IsNULL || !elem.IsExisting)
                return _default;
            return (!elem.Type.IsReal) ? elem.GetUInt64(0) : Convert.ToUInt64(elem.GetReal(0));
        }

        /// <summary>
        /// The same _default is returned whether the outer keyword or the inner value is missing,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        private static long GetBlockInt(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType, long _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if(!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetInt(ref subBlock, subType, _default);
            }
            return _default;
        }

        private static ulong GetBlockUInt(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType, ulong _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetUInt(ref subBlock, subType, _default);
            }
            return _default;
        }

        private static long GetMatrixDimSize(ref DataAccess da, ref Asap2Block block)
        {
            Asap2Element elem = block.GetElementByKey(da.MATRIX_DIM);
            if (elem.IsNULL || !elem.IsExisting)
                return 0;
            
            Asap2Block subBlock = elem.GetEmbeddedBlock(0);
            elem = subBlock.GetElementByKey(da.Dim);
            if (elem.IsNULL || !elem.IsExisting)
                return 0;

            // The product starts at 1 and multiplies every dimension in file order, so a single
            // dimension of 5 gives 5.
            long ret = 1;
            for(uint i=0; i<elem.Count; i++)
                ret *= elem.GetInteger(i);

            // This returns the product of all MATRIX_DIM dimensions. A product of 1 or less is
            // reported as 0, so callers fall back to ARRAY_SIZE or NUMBER. Example: 4 x 3 x 1
            // gives 12.
            return (ret <= 1) ? 0 : ret;
        }

        /// <summary>
        /// Returns the FIX_AXIS_PAR_LIST points, or null when the list is missing, empty or not
        /// exactly axisPtsCount long. ReadAxisDescription treats null as an unusable fixed axis.
        /// </summary>
        private static double[] GetFixAxisParList(ref DataAccess da, ref Asap2Block block, short axisPtsCount)
        {
            Asap2Element elem = block.GetElementByKey(da.FIX_AXIS_PAR_LIST);
            if (elem.IsNULL || !elem.IsExisting)
                return null;

            Asap2Block subBlock = elem.GetEmbeddedBlock(0);
            elem = subBlock.GetElementByKey(da.AxisPts_Value);
            if (elem.IsNULL || !elem.IsExisting || elem.Count == 0)
                return null;

            // The point list is accepted only when its count equals the axis's maximum number of
            // points; otherwise the caller skips the axis.
            if (elem.Count != axisPtsCount)
                return null;

            double[] ret = new double[elem.Count];
            for (uint i = 0; i < elem.Count; i++)
                ret[i] = elem.GetReal(i);

            return ret;
        }

        /// <summary>
        /// Reads the first value as a real and returns _default only when the element is missing.
        /// </summary>
        private static double GetDbl(ref Asap2Block block, Asap2Symbol type, double _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (elem.IsNULL || !elem.IsExisting)
                return _default;
            return elem.GetReal(0);
        }

        private static double GetBlockDbl(ref Asap2Block block, Asap2Symbol type, Asap2Symbol subType, double _default = 0)
        {
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                Asap2Block subBlock = elem.GetEmbeddedBlock(0);
                return GetDbl(ref subBlock, subType, _default);
            }
            return _default;
        }

        /// <summary>
        /// Each value goes through Convert.ToInt32, which throws OverflowException outside the int
        /// range; for example, an offset of 0x80000000 throws. A missing element gives an empty
        /// array.
        /// </summary>
        private static int[] GetIntArray(ref Asap2Block block, Asap2Symbol type)
        {
            var result = new List<int>();
            Asap2Element elem = block.GetElementByKey(type);
            if(!elem.IsNULL && elem.IsExisting)
            {
                for (uint i = 0; i < elem.Count; )
                    result.Add(Convert.ToInt32(elem.GetInteger(i++)));
            }
            return result.ToArray();
        }

        private static double[] GetDblArray(ref Asap2Block block, Asap2Symbol type)
        {
            var result = new List<double>();
            Asap2Element elem = block.GetElementByKey(type);
            if (!elem.IsNULL && elem.IsExisting)
            {
                for (uint i = 0; i < elem.Count; )
                    result.Add(elem.GetReal(i++));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it, which is how ReadFunctionGroup
        /// gathers five keywords into one list.
        /// </summary>
        private static void GetBlockIdentArray(
            ref Asap2Block block, 
            Asap2Symbol symbol, 
            Asap2Symbol subSymbol,
            IList<string> idents)
        {
            var elem = block.GetElementByKey(symbol);
            if(!elem.IsNULL && elem.IsExisting)
            {
                var subBlock = elem.GetEmbeddedBlock(0);
                elem = subBlock.GetElementByKey(subSymbol);
                if (!elem.IsNULL && elem.IsExisting)
                {
                    for (uint i = 0; i < elem.Count; i++)
                        idents.Add(elem.GetIdent(i).String);
                }
            }
        }

        /// <summary>
        /// Example: LowerLimit 0, UpperLimit 100 and EXTENDED_LIMITS -10 110 give min 0, max 100,
        /// minExt -10 and maxExt 110. With EXTENDED_LIMITS 5 5, the extended range becomes 0 to
        /// 100.
        /// </summary>
        private static void GetLimits(ref DataAccess da, ref Asap2Block block, out double min, out double max, out double minExt, out double maxExt)
        {
            var lowerlimit = GetDbl(ref block, da.LowerLimit);
            var upperlimit = GetDbl(ref block, da.UpperLimit);

            // Limits are ordered, so a file with swapped lower and upper values still gives min <=
            // max.
            min = Math.Min(lowerlimit, upperlimit);
            max = Math.Max(lowerlimit, upperlimit);

            lowerlimit = GetBlockDbl(ref block, da.EXTENDED_LIMITS, da.LowerLimit);
            upperlimit = GetBlockDbl(ref block, da.EXTENDED_LIMITS, da.UpperLimit);

            minExt = Math.Min(lowerlimit, upperlimit);
            maxExt = Math.Max(lowerlimit, upperlimit);

            // Equal extended limits (also when EXTENDED_LIMITS is absent and both are 0) fall back
            // to the normal limits.
            if(minExt == maxExt)
            {
                minExt = min;
                maxExt = max;
            }
        }

        /// <summary>
        /// Returns a new list, so callers can enumerate it freely. It is empty when the block has
        /// no IF_DATA.
        /// </summary>
        private static IEnumerable<Asap2Block> GetIfDataBlocks(ref DataAccess da, ref Asap2Block block)
        {
            var ret = new List<Asap2Block>();
            var elem = block.GetElementByKey(da.IF_DATA);
            if (!elem.IsNULL && elem.IsExisting)
            {
                for (uint i = 0; i < elem.Count; i++)
                {
                    var ifDataBlock = elem.GetEmbeddedBlock(i);
                    // Empty IF_DATA blocks are skipped so that callers only iterate blocks with
                    // elements.
                    if(!ifDataBlock.IsNULL && ifDataBlock.Count > 0)
                        ret.Add(ifDataBlock);
                }
            }
            return ret;
        }

        /// <summary>
        /// Recursively flattens an IF_DATA element into a tag tree. Embedded blocks become child
        /// tags; every other element becomes a value. Enum elements are stored with a null value,
        /// and values keep the library types (long, double, string).
        /// </summary>
        private static void AnalyzeIfData(ref Asap2Element parent, TagsType tags, int level = 1, bool print = false)
        {
            // Each embedded block of the parent is walked in order, so the values of several
            // blocks end up in one flat Values list of the same tag.
            for (uint j = 0; j < parent.Count; ++j)
            {
                Asap2Block block = parent.GetEmbeddedBlock(j);
                if (!block.IsNULL)
                {
                    for (uint i = 0; i < block.Count; ++i)
                    {
                        Asap2Element element = block.GetElement(i);
                        if (!element.IsNULL && element.IsExisting)
                        {
                            if (element.Type.IsEmbeddedBlock)
                            {
                                // Child tags take the element's type name, which is how names such
                                // as TP_BLOB, SEGMENT or DAQ_LIST arise for the parsers to match.
                                var tag = new TagsType(element.Type.TypeName.String);
                                tags.Tags.Add(tag);
                                AnalyzeIfData(ref element, tag, level + 1, print);
                            }
                            else
                            {
                                // Identifiers are stored as their string, so callers cannot tell
                                // an identifier from a quoted string.
                                object value = null;
                                if (element.Type.IsIdent)
                                    value = element.Ident.String;
                                else if (!element.Type.IsEnum)
                                {
                                    if (element.Type.IsInteger)
                                        value = element.Integer;
                                    else if (element.Type.IsReal)
                                        value = element.Real;
                                    else if (element.Type.IsString)
                                        value = element.String;
                                }
                                tags.Values.Add(new ParameterValue(element.Type.TypeName.String, value));
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one KWP2000 configuration from an ASAP1B_KWP2000 IF_DATA. TP_BLOB supplies
        /// addresses, byte order, SERAM range, flash copy, baud, timing, security and checksum
        /// settings. SOURCE entries supply the DAQ sources. It returns null when SERAM or every
        /// source is missing, or when a source has no local identifier.
        /// </summary>
        private static DeviceConfiguration ParseKWP(string epk, ref Asap2Element ifDataKey)
        {
            var tag = new TagsType(ifDataKey.Type.TypeName.String);
            AnalyzeIfData(ref ifDataKey, tag);
            KWPConfiguration kwp = new KWPConfiguration(epk);
            FlashCopy fc = new FlashCopy();
            // uint.MaxValue marks SERAM as not yet seen; the page setup and the final check both
            // test against it.
            uint start = uint.MaxValue;
            uint size = 0;
            List<KWPConfiguration.KWPSource> sources = new List<KWPConfiguration.KWPSource>();
            foreach (TagsType topLevelTag in tag.Tags)
            {
                // The value cursor restarts for each top-level tag, and the sub-tag cases below
                // reset it again before reusing it.
                int valueIndex = 0;
                switch (topLevelTag.Name)
                {
                    case "TP_BLOB":
                        // Only a blob whose first value is 0x0100 is parsed. Any other value skips
                        // this TP_BLOB, which leaves start unset and makes the method return null.
                        if (Convert.ToUInt16(topLevelTag.Values[valueIndex++].Value) != 0x0100)
                            continue;
                        // After the version come the ECU address, the tester address, a skipped
                        // diagnostic address and the byte order keyword, each at a fixed position.
                        kwp.EcuAddress = Convert.ToByte(topLevelTag.Values[valueIndex++].Value);
                        kwp.TesterAddress = Convert.ToByte(topLevelTag.Values[valueIndex++].Value);
                        valueIndex++; //Last Diag address
                        // Only MSB_LAST gives little endian; any other string means big endian.
                        kwp.ByteOrder = ((string)topLevelTag.Values[valueIndex++].Value == "MSB_LAST") ? ByteOrders.LittleEndian : ByteOrders.BigEndian;

                        foreach (TagsType sub_tag in topLevelTag.Tags)
                        {
                            switch (sub_tag.Name)
                            {
                                case "SERAM":
                                    // SERAM values are start at index 0 and end at index 2; the
                                    // value at index 1 is not read.
                                    start = Convert.ToUInt32(sub_tag.Values[0].Value);
                                    // SERAM carries start and end addresses, and the end is
                                    // inclusive. Example: 0x1000..0x1FFF gives size 0x1000.
                                    size = Convert.ToUInt32(sub_tag.Values[2].Value) - start + 1;
                                    break;
                                case "FLASH_COPY":
                                    valueIndex = 0;
                                    fc.Back = Readers.ParseEnum<FlashBack>(sub_tag.Values[valueIndex++].Value);
                                    fc.Routine = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value);
                                    fc.CopyRoutine = Readers.ParseEnum<FlashCopyRoutine>(sub_tag.Values[valueIndex++].Value);
                                    fc.Init = Readers.ParseEnum<RamInit>(sub_tag.Values[valueIndex++].Value);
                                    fc.DiagnosticMode = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value);
                                    // DiagMode keeps only the low byte of the 16-bit diagnostic
                                    // mode.
                                    kwp.DiagMode = (byte)fc.DiagnosticMode;
                                    foreach (var subsub_tag in sub_tag.Tags)
                                    {
                                        // tgt points at the array just stored in fc, so filling
                                        // tgt fills that FlashCopy field. Unknown sub-tags leave
                                        // tgt null and are skipped.
                                        byte[] tgt = null;
                                        switch (subsub_tag.Name)
                                        {
                                            case "COPY_FRAME":
                                                fc.CopyFrame = tgt = new byte[subsub_tag.Values.Count];
                                                break;
                                            case "RNC_RESULT":
                                                fc.RncResult = tgt = new byte[subsub_tag.Values.Count];
                                                break;
                                            case "COPY_PARA":
                                                fc.CopyPara = tgt = new byte[subsub_tag.Values.Count];
                                                break;
                                        }
                                        if (tgt != null)
                                        {
                                            for (int t = 0; t < tgt.Length; t++)
                                                tgt[t] = Convert.ToByte(subsub_tag.Values[t].Value);
                                        }

                                    }
                                    break;
                                case "BAUD_DEF":
                                    valueIndex = 0;
                                    var baudrates = new List<KWPConfiguration.BaudRateType>();
                                    // Values come in triples: baudrate, diagnostic mode, baud id.
                                    // A count that is not a multiple of three throws.
                                    while (valueIndex < sub_tag.Values.Count)
                                    {
                                        baudrates.Add(new KWPConfiguration.BaudRateType
                                        {
                                            BaudRate = Convert.ToUInt32(sub_tag.Values[valueIndex++].Value),
                                            DiagMode = Convert.ToByte(sub_tag.Values[valueIndex++].Value),
                                            BaudId = Convert.ToByte(sub_tag.Values[valueIndex++].Value)
                                        });
                                    }
                                    kwp.BaudRates = baudrates.ToArray();
                                    break;
                                case "TIME_DEF":
                                    valueIndex = 0;
                                    var timeDefs = new List<KWPConfiguration.TimeDefType>();

                                    // Values come in groups of six timing parameters, P1Max
                                    // through P4Min.
                                    while (valueIndex < sub_tag.Values.Count)
                                    {
                                        timeDefs.Add(new KWPConfiguration.TimeDefType
                                        {
                                            P1Max = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value),
                                            P2Min = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value),
                                            P2Max = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value),
                                            P3Min = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value),
                                            P3Max = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value),
                                            P4Min = Convert.ToUInt16(sub_tag.Values[valueIndex++].Value)
                                        });
                                    }
                                    kwp.TimeDefs = timeDefs.ToArray();
                                    break;
                                case "SECURITY_ACCESS":
                                    valueIndex = 0;
                                    var securAccess = new List<KWPConfiguration.SecurityAccessType>();
                                    // Values come in triples: access mode, seed-and-key method,
                                    // delay.
                                    while (valueIndex < sub_tag.Values.Count)
                                    {
                                        securAccess.Add(new KWPConfiguration.SecurityAccessType
                                        {
                                            AccessMode = Convert.ToUInt32(sub_tag.Values[valueIndex++].Value),
                                            SeedAndKeyMethod = Convert.ToUInt32(sub_tag.Values[valueIndex++].Value),
                                            DelayTime = Convert.ToUInt32(sub_tag.Values[valueIndex++].Value)
                                        });
                                    }
                                    kwp.SecurityAccesses = securAccess.ToArray();
                                    break;
                                case "CHECKSUM":
                                    // Only values 2 and 3 are used; the first two are skipped.
                                    kwp.NumberLocalRoutine = Convert.ToByte(sub_tag.Values[2].Value);
                                    // The checksum routine is parsed by name, so the value must
                                    // equal a member name of KWPConfiguration.LocalRoutine.
                                    kwp.CheckSumRoutine = Readers.ParseEnum<KWPConfiguration.LocalRoutine>(sub_tag.Values[3].Value);
                                    foreach (var subsub_tag in sub_tag.Tags)
                                    {
                                        if (subsub_tag.Name == "RNC_RESULT")
                                        {
                                            kwp.RncResult = new byte[subsub_tag.Values.Count];
                                            for (int t = 0; t < kwp.RncResult.Length; t++)
                                                kwp.RncResult[t] = Convert.ToByte(subsub_tag.Values[t].Value);
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case "SOURCE":
                        try
                        {
                            // The source ident is the first value of SOURCE; the address and the
                            // local identifier are the third and fifth values of its first
                            // sub-tag.
                            sources.Add(new KWPConfiguration.KWPSource(
                                (string)topLevelTag.Values[0].Value, //source ident
                                Convert.ToUInt16(topLevelTag.Tags[0].Values[2].Value), //source addr
                                Convert.ToUInt16(topLevelTag.Tags[0].Values[4].Value))); //local identifier
                        }
                        catch
                        { return null; } //No local identifiers -> no DAQ, source not relevant
                        break;
                }
            }
            if (start < uint.MaxValue)
            {
                // Both pages cover the same SERAM range. Which side initializes them follows the
                // FLASH_COPY settings, and the ECU is the default.
                RaceCon.Model.sPage.InitByType type = (fc.Back == FlashBack.TOOLFLASHBACK) ?
                    RaceCon.Model.sPage.InitByType.Tool : RaceCon.Model.sPage.InitByType.Ecu;
                // Both pages use address extension 0 and the SERAM start and size.
                kwp.RefPage = new RaceCon.Model.sPage(
                    FunctionLayer.BoxModel.DevicePage.RefPage, type, 0, start, size);
                type = (fc.Init == RamInit.RAM_InitByTool) ? 
                    RaceCon.Model.sPage.InitByType.Tool : RaceCon.Model.sPage.InitByType.Ecu;
                kwp.WorkPage = new RaceCon.Model.sPage(
                    FunctionLayer.BoxModel.DevicePage.WorkPage, type, 0, start, size);
            }

            kwp.KWPSources = sources;

            // A configuration without SERAM or without any source is discarded.
            return (start == uint.MaxValue || sources.Count == 0) ? null : kwp;
        }

        /// <summary>
        /// Finds the first MEMORY_SEGMENT with PRG type DATA and non-zero size that has XCP or
        /// XCPplus IF_DATA, and copies its pages, checksum type and address mappings onto config.
        /// AddressMaps is created as soon as any MEMORY_SEGMENT exists, even when no segment
        /// qualifies.
        /// </summary>
        private static void ParseSegment(ref DataAccess da, ref Asap2Block block, XCPConfiguration config)
        {
            Asap2Element elem = block.GetElementByKey(da.MOD_PAR);
            elem = elem.GetEmbeddedBlock(0).GetElementByKey(da.MEMORY_SEGMENT);

            if(elem.IsNULL || !elem.IsExisting)
                return;
            
            config.AddressMaps = new XCPConfiguration.AddressMapping();
            for (uint i = 0; i < elem.Count; i++)
            {
                Asap2Block segment = elem.GetEmbeddedBlock(i);
                // The segment address is taken as 32 bits without the MSB masking that
                // characteristics may use.
                uint start = (uint)GetInt(ref segment, da.Address);
                uint size = (uint)GetInt(ref segment, da.Size);
                // Without a translator, the PRG type is parsed by name ignoring case; an
                // unparsable value gives the enum default, which then has to equal DATA for the
                // segment to be used.
                var type = GetEnum<A2LPrgType>(ref segment, da.PrgType);
                if(size != 0 && type == A2LPrgType.DATA)
                {
                    IEnumerable<Asap2Block> ifDataBlocks = GetIfDataBlocks(ref da, ref segment);
                    foreach (Asap2Block ifDataBlock in ifDataBlocks)
                    {
                        for (uint j = 0; j < ifDataBlock.Count; j++)
                        {
                            var ifDataKey = ifDataBlock.GetElement(j);
                            if (ifDataKey.IsNULL || !ifDataKey.IsExisting)
                                continue;
                            string t = ifDataKey.Type.TypeName.String;
                            if (t != "XCP" && t != "XCPplus")
                                continue;
                            var tag = new TagsType(ifDataKey.Type.TypeName.String);
                            AnalyzeIfData(ref ifDataKey, tag);
                            // First() throws when an XCP IF_DATA of a DATA segment has no SEGMENT
                            // tag.
                            var seg = tag.Tags.First((x) => x.Name == "SEGMENT");
                            // The paging flag is passed into both pages and every address mapping
                            // of this segment.
                            byte pagingSupported = Convert.ToByte(seg.Values[0].Value); // Paging supported
                            Convert.ToByte(seg.Values[1].Value); //Freeze mode supported
                            // The third SEGMENT value is the segment number, which both pages
                            // carry.
                            byte segNo = Convert.ToByte(seg.Values[2].Value);

                            foreach (var segData in seg.Tags)
                            {
                                switch (segData.Name)
                                {
                                    case "CHECKSUM":
                                        // The first four characters of the checksum identifier are
                                        // dropped, and the remainder is parsed as
                                        // CalcChecksumType.
                                        var chksum = ((string)segData.Values[0].Value).Substring(4);
                                        config.ChecksumType = (CalcChecksumType)Enum.Parse(typeof(CalcChecksumType), chksum);
                                        break;
                                    case "PAGE":
                                        // k advances by one value per iteration, so each integer
                                        // in the PAGE list is checked on its own.
                                        for (int k = 0; k < segData.Values.Count; )
                                        {
                                            var ecuData = segData.Values[k++].Value;
                                            // Only integer values are page numbers: 0 becomes the
                                            // reference page and 1 the working page. Non-integer
                                            // values are stepped over.
                                            if (ecuData is Int64)
                                            {
                                                var ecu = (Int64)ecuData;
                                                switch (ecu)
                                                {
                                                    case 0:
                                                        config.RefPage = new RaceCon.Model.sPage(
                                                            FunctionLayer.BoxModel.DevicePage.RefPage,
                                                            RaceCon.Model.sPage.InitByType.Ecu,
                                                            segNo, start, size, pagingSupported, (byte)ecu);
                                                        break;
                                                    case 1:
                                                        config.WorkPage = new RaceCon.Model.sPage(
                                                            FunctionLayer.BoxModel.DevicePage.WorkPage,
                                                            RaceCon.Model.sPage.InitByType.Ecu,
                                                            segNo, start, size, pagingSupported, (byte)ecu);
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "ADDRESS_MAPPING":
                                        // An address mapping takes source address, destination
                                        // address and length in that order; every ADDRESS_MAPPING
                                        // tag adds one entry.
                                        config.AddressMaps.Add(new XCPConfiguration.AddressMap(
                                            Convert.ToUInt32(segData.Values[0].Value), //Source_Addr
                                            Convert.ToUInt32(segData.Values[1].Value), // Dest_Addr
                                            Convert.ToUInt32(segData.Values[2].Value), // Length
                                            pagingSupported));
                                        break;
                                }
                            }

                            // Only the first DATA segment that has XCP IF_DATA is used.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads PROTOCOL_LAYER strictly by position: version, seven timeouts, MaxCto, MaxDto and
        /// byte order. It runs for the top-level XCP tag and again for PROTOCOL_LAYER tags inside a
        /// transport instance, where it overwrites the values copied from the template.
        /// </summary>
        private static void ParseProtocolLayer(TagsType tag, XCPConfiguration config)
        {
            var values = tag.Values;
            int index = 0;
            config.ProtocolVersion = Convert.ToUInt16(values[index++].Value);

            config.Timeouts = new uint[7];
            // Exactly seven timeouts are read, so MaxCto, MaxDto and the byte order must follow
            // them at values 8 to 10.
            for (int i = 0; i < config.Timeouts.Length; i++) //last 3 timeouts are obsolete
                config.Timeouts[i] = Convert.ToUInt32(values[index++].Value);
            config.MaxCto = Convert.ToByte(values[index++].Value);
            config.MaxDto = Convert.ToUInt16(values[index++].Value);

            // Only BYTE_ORDER_MSB_FIRST selects big endian; everything else is little endian.
            config.ByteOrder = ((string)values[index++].Value == "BYTE_ORDER_MSB_FIRST") ? ByteOrders.BigEndian : ByteOrders.LittleEndian;

            foreach (var prot_tag in tag.Tags)
            {
                switch (prot_tag.Name)
                {
                    case SK_EXT_FUNCTION:
                        // RequestSeed is true only when the first value is a non-empty string, and
                        // false for an empty tag.
                        config.RequestSeed = (prot_tag.Values.Count > 0) && !String.IsNullOrEmpty((string)prot_tag.Values[0].Value);
                        break;
                    case OPTIONAL_CMD:
                        foreach(ParameterValue value in prot_tag.Values)
                        {
                            XCPConfiguration.CmdCodes cmd;
                            // This TryParse call is case-sensitive; names not found in
                            // XCPConfiguration.CmdCodes are dropped without a message.
                            if (Enum.TryParse<XCPConfiguration.CmdCodes>((string)value.Value, out cmd))
                                config.OptionalCMDs.Add((byte)cmd);
                        }
                        break;
                    case COMM_MODE_SUPPORT:
                        // A fresh BMConfig replaces any earlier block mode, even when neither
                        // BLOCK nor INTERLEAVED follows.
                        XCPConfiguration.BMConfig bmConfig = new XCPConfiguration.BMConfig();
                        foreach(var bm_tag in prot_tag.Tags)
                        {
                            switch (bm_tag.Name)
                            {
                                case "BLOCK":
                                    foreach (var x in bm_tag.Tags)
                                    {
                                        switch (x.Name)
                                        {
                                            case "SLAVE":
                                                bmConfig.Support |= XCPConfiguration.BMType.Slave;
                                                break;
                                            case "MASTER":
                                                bmConfig.Support |= XCPConfiguration.BMType.Master;
                                                // Only the first two MASTER values are kept, as
                                                // MaxBS and then MinST; further values are converted
                                                // but not stored.
                                                for (int i = 0; i < x.Values.Count; ++i)
                                                {
                                                    var value = Convert.ToByte(x.Values[i].Value);
                                                    switch (i)
                                                    {
                                                        case 0:
                                                            bmConfig.MaxBS = value;
                                                            break;
                                                        case 1:
                                                            bmConfig.MinST = value;
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case "INTERLEAVED":
                                    bmConfig.Support |= XCPConfiguration.BMType.Interleaved;
                                    // Only the first INTERLEAVED value is kept, as the queue size.
                                    for (int i = 0; i < bm_tag.Values.Count; ++i)
                                    {
                                        var x = Convert.ToByte(bm_tag.Values[i].Value);
                                        if (i == 0)
                                            bmConfig.QueueSize = x;
                                    }
                                    break;
                            }
                        }
                        config.BlockMode = bmConfig;
                        break;
                }
            }
        }

        /// <summary>
        /// Expands XCP_ON_UDP_IP into one configuration per TRANSPORT_LAYER_INSTANCE, each built
        /// from the module-level template src.
        /// </summary>
        private static IEnumerable<XCPConfiguration> ParseUdpIp(TagsType tag, XCPConfiguration src)
        {
            List<XCPConfiguration> result = new List<XCPConfiguration>();
            XCPConfiguration config = new XCPConfiguration(src) { Media = MediaTypes.XCPonUDP };

            int tlIndex = 0;

            // The local function reads and advances the captured config and tlIndex, so it sees
            // whichever configuration is current when it runs.
            void TryAddConfig()
            {
                // A UDP instance is only kept when it has an IP address; otherwise its index is
                // still consumed.
                if(!String.IsNullOrEmpty(config.IPAddress))
                {
                    config.TransportLayerIdx = tlIndex++;
                    result.Add(config);
                }
                else
                    tlIndex++;
            }

            int i = 0;
            Convert.ToUInt16(tag.Values[i++].Value); //Protocol version
            // Port is read once from the outer tag and stays on every configuration built from
            // this tag.
            config.Port = Convert.ToUInt16(tag.Values[i++].Value); //Port
            // For UDP the per-instance settings sit one level deeper, in the first sub-tag.
            foreach (TagsType subTag in tag.Tags[0].Tags)
            {
                switch (subTag.Name)
                {
                    case TRANSPORT_LAYER_INSTANCE:
                        config.TransportLayerInstance = subTag.Values[0].Value as string;
                        TryAddConfig();
                        // After each instance marker, a new configuration built from src collects
                        // the next instance's settings.
                        config = new XCPConfiguration(src) { Media = MediaTypes.XCPonUDP };
                        break;
                    case ADDRESS:
                        config.IPAddress = (string)subTag.Values[0].Value;
                        break;
                    case MAX_BUS_LOAD:
                        config.MaxBusLoad = Convert.ToUInt32(subTag.Values[0].Value);
                        break;
                    case PROTOCOL_LAYER:
                        ParseProtocolLayer(subTag, config);
                        break;
                    case DAQ:
                        ParseDAQ(subTag, config);
                        break;
                }
            }

            // If no instance was kept, the last collected settings are tried once more. For
            // example, a block with ADDRESS but no TRANSPORT_LAYER_INSTANCE gives one
            // configuration with index 0.
            if (result.Count == 0)
                TryAddConfig();

            return result;
        }

        /// <summary>
        /// Expands XCP_ON_CAN into one configuration per complete transport layer instance, each
        /// built from src and each tagged with its position in the file.
        /// </summary>
        private static IEnumerable<XCPConfiguration> ParseCAN(TagsType tag, XCPConfiguration src)
        {
            List<XCPConfiguration> result = new List<XCPConfiguration>();
            XCPConfiguration config = new XCPConfiguration(src) { Media = MediaTypes.XCPonCAN };

            int tlIndex = 0;

            void TryAddConfig()
            {
                // An instance counts as complete only with both CAN ids set (below 0xFFFFFFFF) and
                // a non-zero baudrate. Incomplete instances still consume a transport layer index,
                // so the indices stay aligned with the file order.
                if (config.CANIdCmd < 0xFFFFFFFF && config.CANIdRsp < 0xFFFFFFFF && config.Baudrate != 0)
                {
                    config.TransportLayerIdx = tlIndex++;
                    // All() is used only to visit every source; the lambda always returns true.
                    // Sources without their own CAN id get the response id.
                    config.DAQSources.All((x) =>
                    {
                        if (x.CANId == 0xFFFFFFFF)
                            x.CANId = config.CANIdRsp;
                        return true;
                    });
                    result.Add(config);
                }
                else
                    tlIndex++;
            }

            int i = 0;
            // The protocol version is read only to step past it and is not stored.
            Convert.ToUInt16(tag.Values[i++].Value); //Protocol version
            foreach (TagsType subTag in tag.Tags)
            {
                switch (subTag.Name)
                {
                    // Settings read before a TRANSPORT_LAYER_INSTANCE belong to that instance.
                    // After it, a fresh configuration copied from src collects the next instance.
                    case TRANSPORT_LAYER_INSTANCE:
                        config.TransportLayerInstance = subTag.Values[0].Value as string;
                        TryAddConfig();
                        config = new XCPConfiguration(src) { Media = MediaTypes.XCPonCAN };
                        break;
                    case CAN_ID_MASTER:
                        config.CANIdCmd = Convert.ToUInt32(subTag.Values[0].Value);
                        break;
                    case CAN_ID_SLAVE:
                        config.CANIdRsp = Convert.ToUInt32(subTag.Values[0].Value);
                        break;
                    case CAN_ID_INC:
                        // CAN_ID_MASTER_INCREMENTAL is a flag that is set by its presence alone.
                        config.CANIdCmdIncremental = true;
                        break;
                    case MAX_BUS_LOAD:
                        config.MaxBusLoad = Convert.ToUInt32(subTag.Values[0].Value);
                        break;
                    case BAUDRATE:
                        config.Baudrate = Convert.ToUInt32(subTag.Values[0].Value);
                        break;
                    case SAMPLE_POINT:
                        config.SamplePoint = Convert.ToByte(subTag.Values[0].Value);
                        break;
                    case BTL_CYCLES:
                        config.BTLCycles = Convert.ToByte(subTag.Values[0].Value);
                        break;
                    case SJW:
                        config.SJW = Convert.ToByte(subTag.Values[0].Value);
                        break;
                    case SYNC_EDGE:
                        // The edge is parsed with case-sensitive Enum.Parse, so an unknown keyword
                        // throws.
                        config.SyncEdge = (Edge)Enum.Parse(typeof(Edge), (string)subTag.Values[0].Value);
                        break;
                    case MAX_DLC_REQUIRED:
                        config.MaxDLCRequired = true;
                        break;
                    case DAQ_LIST_CAN_ID:
                        // Each DAQ list number in Values pairs with the Tags entry at the same
                        // position that carries its CAN id. Lists not present in DAQSources are
                        // ignored.
                        for (int j = 0; j < subTag.Tags.Count; j++)
                        {
                            var daqNo = Convert.ToUInt16(subTag.Values[j].Value);
                            var source = config.DAQSources.FirstOrDefault((x) => x.DaqNumber == daqNo);
                            if(source != null && subTag.Tags[j].Values.Count > 0)
                            {
                                source.CANId = Convert.ToUInt32(subTag.Tags[j].Values[0].Value);
                            }
                        }
                        break;
                    case PROTOCOL_LAYER:
                        ParseProtocolLayer(subTag, config);
                        break;
                    case DAQ:
                        ParseDAQ(subTag, config);
                        break;
                    case Readers.CAN_FD:
                        // A new CAN_FD object replaces any earlier one on the configuration.
                        var cfd = config.CANFd = new CAN_FD();
                        foreach (TagsType canFdTag in subTag.Tags)
                        {
                            // val is null for a tag without values, and the numeric conversions
                            // below turn null into 0.
                            object val = canFdTag.Values.Count > 0 ? canFdTag.Values[0].Value : null;
                            switch (canFdTag.Name)
                            {
                                case "MAX_DLC":
                                    cfd.MaxDLC = Convert.ToUInt16(val);
                                    break;
                                case "CAN_FD_DATA_TRANSFER_BAUDRATE":
                                    cfd.DataBaudrate = Convert.ToUInt32(val);
                                    break;
                                case SAMPLE_POINT:
                                    cfd.SamplePoint = Convert.ToByte(val);
                                    break;
                                case BTL_CYCLES:
                                    cfd.BTLCycles = Convert.ToByte(val);
                                    break;
                                case SJW:
                                    cfd.SJW = Convert.ToByte(val);
                                    break;
                                case SYNC_EDGE:
                                    cfd.SyncEdge = (Edge)Enum.Parse(typeof(Edge), (string)val);
                                    break;
                                case MAX_DLC_REQUIRED:
                                    // MAX_DLC_REQUIRED inside CAN_FD sets the same configuration
                                    // flag as the top-level tag.
                                    config.MaxDLCRequired = true;
                                    break;
                                case "SECONDARY_SAMPLE_POINT":
                                    cfd.SecondarySamplePoint = Convert.ToByte(val);
                                    break;
                                case "TRANSCEIVER_DELAY_COMPENSATION":
                                    cfd.TransceiverDelayCompensation = (Compensation)Enum.Parse(typeof(Compensation), (string)val);
                                    break;
                            }
                        }
                        break;
                }
            }

            // When no instance was added, the trailing settings form one last candidate
            // configuration.
            if (result.Count == 0)
                TryAddConfig();

            return result;
        }

        /// <summary>
        /// Parsed by name from the file, so member names must equal the A2L keywords.
        /// </summary>
        private enum DAQ_LIST_TYPE : int
        {
            DAQ = 0,
            STIM = 1,
            DAQ_STIM = 2
        }
        /// <summary>
        /// One EVENT entry from eight consecutive values; ParseDAQ pairs it with a DAQ list to form
        /// a DAQ source.
        /// </summary>
        private struct XcpEvent
        {
            public string Name;
            public string ShortName;
            public ushort EvtNo;
            public DAQ_LIST_TYPE Type;
            public byte MaxDaqList;
            public byte TimeCycle;
            public TimeUnit TimeUnit;
            public byte Priority;
        }

        private sealed class XcpDaqList
        {
            public ushort DaqNo;
            public DAQ_LIST_TYPE Type;
            /// <summary>
            /// These defaults (0xFC, and 0xFFFF meaning "not fixed to an event") apply when the
            /// file omits MAX_ODT, MAX_ODT_ENTRIES or EVENT_FIXED.
            /// </summary>
            public byte MaxOdt = 0xFC;
            public byte MaxOdtEntries = 0xFC;
            public ushort EventFixed = 0xFFFF;
        }

        /// <summary>
        /// Reads the DAQ header by position, then the DAQ_LIST and EVENT descriptors, and pairs
        /// each event with a DAQ list to build config.DAQSources, replacing any earlier list.
        /// </summary>
        private static void ParseDAQ(TagsType tag, XCPConfiguration config)
        {

            int i = 0;
            // The header positions are fixed: type, MaxDAQ, MaxEVT, MinDAQ, two skipped values, ID
            // field, a skipped rule, MaxODTEntrySizeDAQ and a skipped counter.
            config.DAQType = ParseEnum<XCPConfiguration.DAQ_TYPE>(tag.Values[i++].Value);
            config.MaxDAQ = Convert.ToUInt16(tag.Values[i++].Value);
            config.MaxEVT = Convert.ToUInt16(tag.Values[i++].Value);
            config.MinDAQ = Convert.ToByte(tag.Values[i++].Value);
            i++; //OptimisationType
            i++; //AddressExtension
            // The first 26 characters of the ID field identifier are dropped, and the remainder is
            // parsed as IDFieldType.
            config.IDField = ParseEnum<XCPConfiguration.IDFieldType>(((string)tag.Values[i++].Value).Substring(26));
            i++; //DirectionRule
            config.MaxODTEntrySizeDAQ = Convert.ToByte(tag.Values[i++].Value);
            i++; //DTO_CTR

            var daqLists = new List<XcpDaqList>();
            var evts = new List<XcpEvent>();
            foreach (TagsType subTag in tag.Tags)
            {
                // Each sub-tag reads its own values from index 0.
                i = 0;
                switch (subTag.Name)
                {
                    case TIMESTAMP_SUPPORTED:
                        config.TimestampTicks = Convert.ToUInt32(subTag.Values[i++].Value);
                        config.TimestampSize = ParseEnum<TimestampSize>(subTag.Values[i++].Value);
                        config.TimestampResolution = ParseEnum<TimeUnit>(subTag.Values[i++].Value);
                        foreach (TagsType ss_tag in subTag.Tags)
                        {
                            if (ss_tag.Name == "TIMESTAMP_FIXED")
                            {
                                config.TimestampFixed = true;
                            }
                        }
                        break;
                    case DAQ_LIST:
                        // j is shared by all lists of this tag, so each list's descriptors start
                        // where the previous list stopped.
                        int j = 0;
                        while (i < subTag.Values.Count)
                        {
                            var daqList = new XcpDaqList();
                            // The list number comes from the tag's values, one per list, while the
                            // descriptors come from the tag's sub-tags.
                            daqList.DaqNo = Convert.ToUInt16(subTag.Values[i++].Value);
                            // The DAQ_LIST sub-tags are one flat sequence. A new list's
                            // descriptors start at each DAQ_LIST_TYPE tag, so j runs up to the
                            // next DAQ_LIST_TYPE or the end. This assumes every list begins with
                            // DAQ_LIST_TYPE.
                            do
                            {
                                TagsType dsc = subTag.Tags[j];
                                switch (dsc.Name)
                                {
                                    case "DAQ_LIST_TYPE":
                                        daqList.Type = ParseEnum<DAQ_LIST_TYPE>(dsc.Values[0].Value);
                                        break;
                                    case "MAX_ODT":
                                        daqList.MaxOdt = Convert.ToByte(dsc.Values[0].Value);
                                        break;
                                    case "MAX_ODT_ENTRIES":
                                        daqList.MaxOdtEntries = Convert.ToByte(dsc.Values[0].Value);
                                        break;
                                    case "EVENT_FIXED":
                                        daqList.EventFixed = Convert.ToUInt16(dsc.Values[0].Value);
                                        break;
                                }
                                j++;
                            } while (j < subTag.Tags.Count && subTag.Tags[j].Name != "DAQ_LIST_TYPE");

                            if (daqList.Type != DAQ_LIST_TYPE.STIM) //stim currently unsupported
                                daqLists.Add(daqList);
                        }
                        break;
                    case EVENT:
                        // Each event occupies eight consecutive values, in this order: name, short
                        // name, number, type, max lists, cycle, unit, priority.
                        for (i = 0; i < subTag.Values.Count; i += 8)
                        {
                            // The event type is parsed by name, while the time unit is a numeric
                            // byte cast to TimeUnit.
                            var evt = new XcpEvent()
                            {
                                Name = (string)subTag.Values[i + 0].Value,
                                ShortName = (string)subTag.Values[i + 1].Value,
                                EvtNo = Convert.ToUInt16(subTag.Values[i + 2].Value),
                                Type = ParseEnum<DAQ_LIST_TYPE>(subTag.Values[i + 3].Value),
                                MaxDaqList = Convert.ToByte(subTag.Values[i + 4].Value),
                                TimeCycle = Convert.ToByte(subTag.Values[i + 5].Value),
                                TimeUnit = (TimeUnit)Convert.ToByte(subTag.Values[i + 6].Value),
                                Priority = Convert.ToByte(subTag.Values[i + 7].Value)
                            };

                            if (evt.Type != DAQ_LIST_TYPE.STIM) //stim currently unsupported
                                evts.Add(evt);
                        }
                        break;
                }
            }

            // This caps how many events may get a synthesized DAQ list when no declared list fits.
            // For example, with MaxDAQ=4 and MaxEVT=2, at most 2 are created.
            ushort maxCfgList = Math.Min(config.MaxDAQ, config.MaxEVT); // sets maximum number of DaqList&Event pairs

            //filter used lists/event:
            var sources = new List<XCPConfiguration.DAQSource>();
            foreach (var evt in evts)
            {
                // List choice per event, in priority order: a list fixed to this event number,
                // then any list not fixed to an event (0xFFFF), then a newly created list numbered
                // after the event while the cap allows.
                var daqList = daqLists.FirstOrDefault((x) => x.EventFixed == evt.EvtNo);
                if (daqList == null)
                {
                    daqList = daqLists.FirstOrDefault((x) => x.EventFixed == 0xFFFF);
                }
                if (daqList == null)
                {
                    if (maxCfgList == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // Example: MaxDAQ 2, MaxEVT 3, no declared lists and events 0, 1 and 2.
                        // Events 0 and 1 get new lists numbered 0 and 1, and event 2 is skipped.
                        maxCfgList--;
                        daqList = new XcpDaqList() { DaqNo = evt.EvtNo };
                    }
                }

                // Removing the list keeps it from being assigned to a second event.
                daqLists.Remove(daqList);
                // IsFixed is true only for a declared list bound to an event; free and newly
                // created lists carry 0xFFFF.
                sources.Add(new XCPConfiguration.DAQSource()
                {
                    Name = evt.Name,
                    ShortName = evt.ShortName,
                    DaqNumber = daqList.DaqNo,
                    EventChannelNumber = evt.EvtNo,
                    MaxODTs = daqList.MaxOdt,
                    MaxODTEntries = daqList.MaxOdtEntries,
                    TimeCyle = evt.TimeCycle,
                    TimeUnit = evt.TimeUnit,
                    Priority = evt.Priority,
                    IsFixed = (daqList.EventFixed != 0xFFFF)
                });
            }
            config.DAQSources = sources;
        }

        /// <summary>
        /// The first PAG value becomes the byte passed to PAG.
        /// </summary>
        private static void ParsePAG(TagsType tag, XCPConfiguration config)
        {
            PAGProperties prop = PAGProperties.NONE;

            foreach (TagsType ss_tag in tag.Tags) //PAG properties can be extended in future versions
            {
                // Only FREEZE_SUPPORTED is recognized; other sub-tags are ignored.
                if (ss_tag.Name == PAGProperties.FREEZE_SUPPORTED.ToString())
                    prop |= PAGProperties.FREEZE_SUPPORTED;
            }
            config.PAG = new PAG(
                Convert.ToByte(tag.Values[0].Value),
                prop);
        }

        private static void ParsePGM(TagsType tag, XCPConfiguration config)
        {
            int i = 0;
            // The first nine characters of the mode keyword are dropped before it is parsed as
            // PGMMode; the maximum sector count and the PGM MaxCto follow as bytes.
            config.PGM = new PGM(
                   ParseEnum<PGMMode>(((string)tag.Values[i++].Value).Substring(9)), //PGMMode
                   Convert.ToByte(tag.Values[i++].Value), //MaxSector
                   Convert.ToByte(tag.Values[i++].Value) //MaxCtoPGM
                   );
            var sectors = new List<SECTOR>();
            foreach (var ss_tag in tag.Tags)
            {
                if (ss_tag.Name == "SECTOR")
                {
                    i = 0;
                    // Each SECTOR reads seven values in order: name, number, address, length,
                    // clear sequence, program sequence and program method.
                    sectors.Add(new SECTOR()
                    {
                        Name = ss_tag.Values[i++].Value.ToString(),
                        No = Convert.ToByte(ss_tag.Values[i++].Value),
                        Address = Convert.ToUInt32(ss_tag.Values[i++].Value),
                        Length = Convert.ToUInt32(ss_tag.Values[i++].Value),
                        ClearSequenceNo = Convert.ToByte(ss_tag.Values[i++].Value),
                        ProgramSequenceNo = Convert.ToByte(ss_tag.Values[i++].Value),
                        ProgramMethod = Convert.ToByte(ss_tag.Values[i++].Value)
                    });
                }
            }
            config.PGM.Sectors = sectors;
        }

        /// <summary>
        /// Replaces any earlier time correlation. Only DAQ_TIMESTAMPS_RELATE_TO and CLOCK are read,
        /// and a later CLOCK replaces an earlier one.
        /// </summary>
        private static void ParseTimeCorrelation(TagsType tag, XCPConfiguration config)
        {
            var tc = config.TimeCorrelation = new TimeCorrelation();
            foreach (var prop in tag.Tags)
            {
                switch (prop.Name)
                {
                    case "DAQ_TIMESTAMPS_RELATE_TO":
                        tc.RelateTo = ParseEnum<DaqTimestampsRelateTo>(prop.Values[0].Value);
                        break;
                    case "CLOCK":
                        var clock = tc.Clock = new ClockType();
                        clock.Uuid = new byte[8];
                        int i;
                        // The loop reads eight UUID bytes and leaves i at 8, so the clock fields
                        // follow at index 8 onward.
                        for (i = -1; ++i < 8;)
                            clock.Uuid[i] = Convert.ToByte(prop.Values[i].Value);
                        clock.Clock = ParseEnum<Clock>(prop.Values[i++].Value);
                        clock.Readability = ParseEnum<Readability>(prop.Values[i++].Value);
                        clock.Features = ParseEnum<SynchronizationFeatures>(prop.Values[i++].Value);
                        clock.Quality = Convert.ToByte(prop.Values[i++].Value);
                        clock.MaxTsBeforeWrapAround = Convert.ToUInt64(prop.Values[i++].Value);
                        clock.Epoch = ParseEnum<Epoch>(prop.Values[i++].Value);

                        foreach (var cl_prop in prop.Tags)
                        {
                            if (cl_prop.Name == "TIMESTAMP_CHARACTERIZATION")
                            {
                                i = 0;
                                // A later TIMESTAMP_CHARACTERIZATION replaces an earlier one; its
                                // values are ticks, unit and native size, in that order.
                                clock.Characterization = new TimestampCharacterization(
                                    Convert.ToUInt16(cl_prop.Values[i++].Value),
                                    ParseEnum<TimeUnit>(cl_prop.Values[i++].Value),
                                    ParseEnum<NativeTimestampSize>(cl_prop.Values[i++].Value));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the XCP configurations for one XCP or XCPplus IF_DATA. A template configuration
        /// collects segment data and the protocol, DAQ, PGM, PAG and time correlation settings, and
        /// the transport parsers then build one configuration per transport instance from it. The
        /// result is empty when no DAQ source was found.
        /// </summary>
        private static IEnumerable<DeviceConfiguration> ParseXCP(
            string epk,
            ref DataAccess da,
            ref Asap2Block modBlock, 
            ref Asap2Element ifDataKey)
        {
            var result = new List<DeviceConfiguration>();
            XCPConfiguration config = new XCPConfiguration(epk);
            // Segment data must be read before the IF_DATA so that pages and address maps are
            // already set on the template that the transport configurations copy.
            ParseSegment(ref da, ref modBlock, config);
            var tag = new TagsType(ifDataKey.Type.TypeName.String);
            AnalyzeIfData(ref ifDataKey, tag);

            foreach (var topLevelTag in tag.Tags)
            {
                switch (topLevelTag.Name)
                {
                    case PROTOCOL_LAYER:
                        ParseProtocolLayer(topLevelTag, config);
                        break;
                    case DAQ:
                        ParseDAQ(topLevelTag, config);
                        break;
                    case PGM:
                        ParsePGM(topLevelTag, config);
                        break;
                    case PAG:
                        ParsePAG(topLevelTag, config);
                        break;
                    case TIME_CORRELATION:
                        ParseTimeCorrelation(topLevelTag, config);
                        break;
                }
            }

            // Transport configurations are derived only when at least one DAQ source exists. UDP
            // entries come before CAN entries in the result.
            if (config.DAQSources.Count > 0)
            {
                // Sources are sorted once on the template, so every transport configuration built
                // from it starts from the same order.
                config.DAQSources.Sort(config.SortDAQSources);

                // Only the first XCP_ON_UDP_IP and the first XCP_ON_CAN tag are used; any further
                // tags of those kinds are ignored.
                var udpIp = tag.Tags.FirstOrDefault((x) => x.Name == XCP_ON_UDP_IP);
                if (udpIp != null)
                    result.AddRange(ParseUdpIp(udpIp, config));

                var can = tag.Tags.FirstOrDefault((x) => x.Name == XCP_ON_CAN);
                if (can != null)
                    result.AddRange(ParseCAN(can, config));
            }

            return result;
        }
        #endregion IF_DATA
    }
}

/*
 * Static helpers that map ViciOne data types, sub types and pooling modes onto the embedded enums.
 * They also give each embedded type a byte length and turn connector default values into typed
 * objects or raw bytes. Further helpers compute additive byte checksums, create temporary
 * directories and read or write single bits. A function block catalogue's id and memory size come
 * from its settings table through GetFunctionBlockCatalogIdAndMemorySize. That method fills two
 * static dictionaries which later calls reuse for the rest of the process. The value converters
 * expect what StringTool.GetValueAsObject produces: bool, long for integers, double for floats, or
 * string.
 */
using NORREFEN.ViciOne.Data.Elements;
using System;
using System.Data;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using System.Collections.Generic;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
    public static class Globals
    {
        /// <summary>
        /// Encoding that GetValueData uses to turn String values into bytes.
        /// </summary>
        public static readonly Encoding DefaultEncoding = Encoding.UTF8;

        /// <summary>
        /// Becomes the MaxLength of every String DataTypeInformation built by GetEmbeddedDataType.
        /// GetDataTypeLength reports it as the type's length, and GetValueData passes it as the
        /// limit when encoding.
        /// </summary>
        public const int StringLength = 512;

        public const int FileContainerVersion = 2;

        internal const string ListSeparator = ";";

        internal const bool UseLegacyFormat = false;

        /// <summary>
        /// PackingSize.Size4 from System.Reflection.Emit denotes 4-byte field packing.
        /// </summary>
        internal const PackingSize StructPacking = PackingSize.Size4;

        /// <summary>
        /// Catalog id per catalogue, filled from the "shared" setting. Keys compare by the
        /// catalogue type's own equality, entries are never removed, and no locking guards either
        /// cache.
        /// </summary>
        private static Dictionary<ViciOneFunctionBlockCatalogue, ushort> CatalogCache;

        /// <summary>
        /// Memory size per catalogue, filled from the "mem" setting. An entry can exist here while
        /// the id cache lacks one, and the reverse.
        /// </summary>
        private static Dictionary<ViciOneFunctionBlockCatalogue, uint> CatalogMemoryCache;

        /// <summary>
        /// Creates both caches before any static method can touch them.
        /// </summary>
        static Globals()
        {
            CatalogCache = new Dictionary<ViciOneFunctionBlockCatalogue, ushort>();
            CatalogMemoryCache = new Dictionary<ViciOneFunctionBlockCatalogue, uint>(); 
        }

        /// <summary>
        /// Byte length of a value of the given type: Boolean gives 1, Int32 and Single give 4, and
        /// String gives its MaxLength (512 when built by GetEmbeddedDataType). Config and Invalid
        /// give 0. The default label shares the Invalid case, so an unlisted enum value also gives
        /// 0 instead of throwing.
        /// </summary>
        public static ushort GetDataTypeLength(DataTypeInformation typeInformation)
        {
            switch (typeInformation.EmbeddedDataType)
            {
                default:
                case EmbeddedEnums.ConnectorDataTypes.Invalid:
                    return 0;
                case EmbeddedEnums.ConnectorDataTypes.Boolean:
                    return 1;
                case EmbeddedEnums.ConnectorDataTypes.Int32:
                case EmbeddedEnums.ConnectorDataTypes.Single:
                    return 4;
                case EmbeddedEnums.ConnectorDataTypes.String:
                    return typeInformation.MaxLength;
                case EmbeddedEnums.ConnectorDataTypes.Config:
                    return 0;
            }
        }

        /// <summary>
        /// Throws unless both settings were found, so a catalogue whose table has "shared" but no
        /// "mem" fails here even though its id was read and cached.
        /// </summary>
        public static ushort GetFunctionBlockCatalogId(ViciOneFunctionBlockCatalogue catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            ushort result;
            uint memorySize;
            if (GetFunctionBlockCatalogIdAndMemorySize(catalog, out result, out memorySize))
            {
                return result;
            }

            throw new ArgumentException("The CatalogID of " + catalog.ToStringWithNamespace() + " could not be received.");
        }

        /// <summary>
        /// Same rule as GetFunctionBlockCatalogId: the size is returned only when both the id and
        /// the size could be resolved.
        /// </summary>
        public static uint GetFunctionBlockCatalogMemorySize(ViciOneFunctionBlockCatalogue catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            ushort catalogId;
            uint memorySize;
            if (GetFunctionBlockCatalogIdAndMemorySize(catalog, out catalogId, out memorySize))
            {
                return memorySize;
            }

            throw new ArgumentException("The memory size of " + catalog.ToStringWithNamespace() + " could not be received.");
        }

        /// <summary>
        /// Returns true only when both values are known, from the caches or from the settings
        /// table. On a partial result the found value is still cached and written to its out
        /// parameter, while the missing one stays 0 and false is returned.
        /// </summary>
        public static bool GetFunctionBlockCatalogIdAndMemorySize(ViciOneFunctionBlockCatalogue catalog, out ushort catalogId, out uint memorySize)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            // A failed TryGetValue leaves the out parameter at 0, which is what the caller sees if
            // the table lacks that key too.
            bool hasCatalodIdOut = CatalogCache.TryGetValue(catalog, out catalogId);
            bool hasMemorySizeOut = CatalogMemoryCache.TryGetValue(catalog, out memorySize);

            // Only a hit in both caches skips the table. With just one cached value the whole
            // table is read again, and the cached entry is overwritten.
            if (hasCatalodIdOut && hasMemorySizeOut)
            {
                return true;
            }

            // The settings table is disposed on leaving this block, including when a cast below
            // throws.
            using (DataTable settings = ViciOneFunctionBlockConfiguration.GetSettingDataTable(catalog))
            {
                foreach (DataRow item in settings.Rows)
                {
                    // Keys match case-insensitively, so "Shared" or "MEM" count. The cast to
                    // string throws InvalidCastException when a Key cell holds a non-string such
                    // as DBNull.
                    if (string.Compare((string)item["Key"], "shared", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The cell must hold a boxed long, because unboxing needs the exact type.
                        // The checked cast then throws OverflowException outside 0..65535, e.g.
                        // 70000 or -1.
                        catalogId = checked((ushort)(long)item["Value"]);
                        hasCatalodIdOut = true;
                        CatalogCache[catalog] = catalogId;
                    }
                    else if (string.Compare((string)item["Key"], "mem", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Same boxed-long rule. The checked cast to uint throws OverflowException
                        // for negative values.
                        memorySize = checked((uint)(long)item["Value"]);
                        hasMemorySizeOut = true;
                        CatalogMemoryCache[catalog] = memorySize;
                    }

                    // Stops at the first row that completes the pair, so later rows are ignored. A
                    // duplicate key seen before then overwrites the earlier one: rows shared=1,
                    // shared=2, mem=8 give id 2 and size 8.
                    if (hasCatalodIdOut && hasMemorySizeOut)
                    {
                        break;
                    }
                }
            }

            return hasCatalodIdOut && hasMemorySizeOut;
        }

        public static DataTypeInformation GetEmbeddedDataType(ViciOneConnectorCatalogue catalogue)
        {
            return GetEmbeddedDataType(catalogue.DataType, catalogue.DataSubType, catalogue.IsFbConfig);
        }

        public static DataTypeInformation GetEmbeddedDataType(ViciOneDataType dataType)
        {
            return GetEmbeddedDataType(dataType, ViciOneDataSubType.None, false);
        }

        public static DataTypeInformation GetEmbeddedDataType(ViciOneDataType dataType, bool isFbConfig)
        {
            return GetEmbeddedDataType(dataType, ViciOneDataSubType.None, isFbConfig);
        }

        /// <summary>
        /// The FB-config flag wins over everything: dataType and subDataType are then ignored, so
        /// even an unsupported type does not throw. Otherwise the main type picks the embedded
        /// type, and the sub type then sets EmbeddedSubDataType. None becomes Invalid, Blob becomes
        /// ByteArray, and anything else throws. Example: (String, Blob, false) gives String with
        /// sub type ByteArray and MaxLength 512.
        /// </summary>
        public static DataTypeInformation GetEmbeddedDataType(ViciOneDataType dataType, ViciOneDataSubType subDataType, bool isFbConfig)
        {
            DataTypeInformation result;

            if (isFbConfig)
            {
                result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.Config);
            }
            else
            {
                ViciOneDataSubType sdt = subDataType;

                switch (dataType)
                {
                    case ViciOneDataType.Invalid:
                        result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.Invalid);
                        break;
                    case ViciOneDataType.Bool:
                        result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.Boolean);
                        break;
                    case ViciOneDataType.Int:
                        result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.Int32);
                        break;
                    case ViciOneDataType.Float:
                        result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.Single);
                        break;
                    case ViciOneDataType.String:
                        // The sub type None given here is replaced by the sub type mapping below,
                        // like every other branch's.
                        result = new DataTypeInformation(EmbeddedEnums.ConnectorDataTypes.String, EmbeddedEnums.ConnectorSubDataTypes.None, StringLength);
                        break;
                    default:
                        throw new NotImplementedException("The DataType \"" + dataType.ToString() + "\" can not be converted!");
                }

                if (sdt == ViciOneDataSubType.None)
                {
                    result.EmbeddedSubDataType = EmbeddedEnums.ConnectorSubDataTypes.Invalid;
                }
                else if (sdt == ViciOneDataSubType.Blob)
                {
                    result.EmbeddedSubDataType = EmbeddedEnums.ConnectorSubDataTypes.ByteArray;
                }
                else
                {
                    throw new NotImplementedException("The subDataType \"" + subDataType.ToString() + "\" can not be converted!");
                }
            }

            return result;
        }

        /// <summary>
        /// Only the four value types have a CLR counterpart. Invalid and Config throw
        /// NotImplementedException like unknown values.
        /// </summary>
        public static Type GetClrType(EmbeddedEnums.ConnectorDataTypes dataType)
        {
            Type result;

            switch (dataType)
            {
                case EmbeddedEnums.ConnectorDataTypes.Boolean:
                    result = typeof(bool);
                    break;
                case EmbeddedEnums.ConnectorDataTypes.Int32:
                    result = typeof(int);
                    break;
                case EmbeddedEnums.ConnectorDataTypes.Single:
                    result = typeof(float);
                    break;
                case EmbeddedEnums.ConnectorDataTypes.String:
                    result = typeof(string);
                    break;
                default:
                    throw new NotImplementedException("The dataType \"" + dataType.ToString() + "\" can not be converted!");
            }

            return result;
        }

        /// <summary>
        /// One-to-one mapping that keeps Invalid as Invalid. Unlisted modes throw rather than
        /// falling back to a default.
        /// </summary>
        public static EmbeddedEnums.ConnectorPoolingModes GetEmbeddedPoolingMode(ViciOnePoolingMode poolingMode)
        {
            EmbeddedEnums.ConnectorPoolingModes result;

            switch (poolingMode)
            {
                case ViciOnePoolingMode.Sum:
                    result = EmbeddedEnums.ConnectorPoolingModes.Sum;
                    break;
                case ViciOnePoolingMode.Or:
                    result = EmbeddedEnums.ConnectorPoolingModes.Or;
                    break;
                case ViciOnePoolingMode.ConCat:
                    result = EmbeddedEnums.ConnectorPoolingModes.ConCat;
                    break;
                case ViciOnePoolingMode.Max:
                    result = EmbeddedEnums.ConnectorPoolingModes.Max;
                    break;
                case ViciOnePoolingMode.Sequence:
                    result = EmbeddedEnums.ConnectorPoolingModes.Sequence;
                    break;
                case ViciOnePoolingMode.And:
                    result = EmbeddedEnums.ConnectorPoolingModes.And;
                    break;
                case ViciOnePoolingMode.NAnd:
                    result = EmbeddedEnums.ConnectorPoolingModes.NAnd;
                    break;
                case ViciOnePoolingMode.Min:
                    result = EmbeddedEnums.ConnectorPoolingModes.Min;
                    break;
                case ViciOnePoolingMode.Avg:
                    result = EmbeddedEnums.ConnectorPoolingModes.Avg;
                    break;
                case ViciOnePoolingMode.Not:
                    result = EmbeddedEnums.ConnectorPoolingModes.Not;
                    break;
                case ViciOnePoolingMode.Any:
                    result = EmbeddedEnums.ConnectorPoolingModes.Any;
                    break;
                case ViciOnePoolingMode.NOr:
                    result = EmbeddedEnums.ConnectorPoolingModes.NOr;
                    break;
                case ViciOnePoolingMode.Invalid:
                    result = EmbeddedEnums.ConnectorPoolingModes.Invalid;
                    break;
                default:
                    throw new NotImplementedException("The PoolingMode \"" + poolingMode.ToString() + "\" can not be converted!");
            }

            return result;
        }

        /// <summary>
        /// The connector's default value string is parsed according to the catalogue's data type
        /// and then checked against typeInfo. The two must agree, or the type checks in the other
        /// overload throw.
        /// </summary>
        public static object GetValue(ViciOneConnector connector, DataTypeInformation typeInfo)
        {
            return GetValue(StringTool.GetValueAsObject(connector.Catalogue.DataType, connector.DefaultValue), typeInfo);
        }

        /// <summary>
        /// Checks that the boxed value has the type the parser produces for typeInfo and narrows it
        /// to the embedded CLR type. Config, Invalid and unknown types throw
        /// NotImplementedException.
        /// </summary>
        public static object GetValue(object value, DataTypeInformation typeInfo)
        {
            if (typeInfo == null)
            {
                throw new ArgumentNullException("typeInfo");
            }

            // Null is accepted only for String, which then returns null.
            if (value == null && typeInfo.EmbeddedDataType != EmbeddedEnums.ConnectorDataTypes.String)
            {
                throw new ArgumentNullException("value");
            }

            switch (typeInfo.EmbeddedDataType)
            {
                case EmbeddedEnums.ConnectorDataTypes.Boolean:
                    if (!(value is bool))
                    {
                        throw new Exception("Value is not a bool");
                    }

                    return (bool)value;
                case EmbeddedEnums.ConnectorDataTypes.Int32:
                    if (!(value is long))
                    {
                        throw new Exception("Value is not a int");
                    }

                    // Checked narrowing from long throws OverflowException outside the int range,
                    // e.g. 3000000000.
                    return checked((int)(long)value);
                case EmbeddedEnums.ConnectorDataTypes.Single:
                    if (!(value is double))
                    {
                        throw new Exception("Value is not a single");
                    }

                    // The double-to-float conversion never throws: precision is lost, and values
                    // beyond float's range become infinity.
                    return (float)((double)value);
                case EmbeddedEnums.ConnectorDataTypes.String:
                    if (value != null && !(value is string))
                    {
                        throw new Exception("Value is not a string");
                    }

                    return (string)value;
                default:
                    throw new NotImplementedException("The connectorDataType \"" + typeInfo.EmbeddedDataType + "\" is not supported!");
            }
        }

        public static byte[] GetValueData(ViciOneConnector connector, DataTypeInformation typeInfo)
        {
            return GetValueData(StringTool.GetValueAsObject(connector.Catalogue.DataType, connector.DefaultValue), typeInfo);
        }

        /// <summary>
        /// Unlike GetValue, null is rejected for every type, String included. Each branch returns
        /// the raw bytes of the embedded value.
        /// </summary>
        public static byte[] GetValueData(object value, DataTypeInformation typeInfo)
        {
            if (typeInfo == null)
            {
                throw new ArgumentNullException("typeInfo");
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            switch (typeInfo.EmbeddedDataType)
            {
                case EmbeddedEnums.ConnectorDataTypes.Boolean:
                    if (!(value is bool))
                    {
                        throw new ArgumentException("value should be a bool value!", nameof(value));
                    }

                    // Booleans are stored as one byte, 1 for true and 0 for false, matching
                    // GetDataTypeLength's length of 1.
                    return new byte[] { (byte)((bool)value ? 1 : 0) };
                case EmbeddedEnums.ConnectorDataTypes.Int32:
                    if (!(value is long))
                    {
                        throw new ArgumentException("value should be a long value!", nameof(value));
                    }

                    // Four bytes in BitConverter's platform byte order. Values outside the int
                    // range throw OverflowException.
                    return BitConverter.GetBytes(checked((int)(long)value));
                case EmbeddedEnums.ConnectorDataTypes.Single:
                    if (!(value is double))
                    {
                        throw new ArgumentException("value should convertable into a float value!", nameof(value));
                    }

                    return BitConverter.GetBytes((float)((double)value));
                case EmbeddedEnums.ConnectorDataTypes.String:
                    // This branch has no type check, so a non-string value throws
                    // InvalidCastException rather than ArgumentException. MaxLength and
                    // DefaultEncoding are passed to the GetBytes extension.
                    return ((string)value).GetBytes(DefaultEncoding, typeInfo.MaxLength, true, true);
                default:
                    throw new NotImplementedException("The connectorDataType \"" + typeInfo.EmbeddedDataType + "\" is not supported!");
            }
        }

        /// <summary>
        /// Plain sum of all bytes, e.g. {1, 2, 255} gives 258. Because the sum is checked, an
        /// OverflowException is thrown once it would pass uint.MaxValue, i.e. after roughly 16.8
        /// million bytes of 0xFF.
        /// </summary>
        public static uint CalculateChecksum(byte[] bytes)
        {
            uint result = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                result = checked(result + bytes[i]);
            }

            return result;
        }

        /// <summary>
        /// Same sum as the array overload, read byte by byte, so a file and an array with the same
        /// content give the same checksum.
        /// </summary>
        public static uint CalculateChecksum(string filePath)
        {
            uint result = 0;

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                int value;

                // ReadByte returns -1 at end of stream, which ends the loop, and 0..255 otherwise.
                while ((value = fs.ReadByte()) >= 0)
                {
                    result = checked(result + (byte)value);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new directory under the temp path, named by a fresh GUID, and returns its path
        /// without a trailing separator.
        /// </summary>
        public static string GetUniquePath()
        {
            Guid id = Guid.NewGuid();
            string fileName = id.ToString();
            // Plain concatenation works because Path.GetTempPath returns a path ending with a
            // directory separator.
            string fullPath = Path.GetTempPath() + fileName;

            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }

            return fullPath;
        }

        /// <summary>
        /// True when the bit at bitIndex (0 = least significant) is set. An index above 7 gives
        /// false instead of throwing.
        /// </summary>
        public static bool GetBitValue(byte value, byte bitIndex)
        {
            byte bit;
            bool result;

            if (bitIndex > 7)
            {
                result = false;
            }
            else
            {
                // Math.Pow yields a double power of two, at most 128 here. Example: value 5
                // (binary 101), index 2, bit 4, and 5 & 4 == 4, so true.
                bit = checked((byte)Math.Pow(2, bitIndex));
                result = (value & bit) == bit;
            }

            return result;
        }

        /// <summary>
        /// 16-bit variant: an index above 15 gives false, and the largest mask is 2^15 = 32768.
        /// </summary>
        public static bool GetBitValue(ushort value, byte bitIndex)
        {
            bool result;

            if (bitIndex > 15)
            {
                result = false;
            }
            else
            {
                ushort bit = checked((ushort)Math.Pow(2, bitIndex));
                result = (value & bit) == bit;
            }

            return result;
        }

        /// <summary>
        /// Returns originalValue with the bit at bitIndex set or cleared. An index above 7 returns
        /// it unchanged.
        /// </summary>
        public static byte SetBitValue(bool bitValue, byte bitIndex, byte originalValue)
        {
            byte bit;
            bool setTo1;
            byte result;

            if (bitIndex > 7)
            {
                result = originalValue;
            }
            else
            {
                bit = checked((byte)(1 << bitIndex));
                setTo1 = bitValue;

                if (setTo1)
                {
                    result = checked((byte)(originalValue | bit));
                }
                else
                {
                    // 255 ^ bit is a mask of all other bits, e.g. index 2 gives 251, and 0x0F &
                    // 251 = 0x0B. Setting it back with 0x0B | 4 gives 0x0F again.
                    result = checked((byte)(originalValue & (255 ^ bit)));
                }
            }

            return result;
        }

        /// <summary>
        /// 16-bit variant: an index above 15 leaves the value unchanged.
        /// </summary>
        public static ushort SetBitValue(bool bitValue, byte bitIndex, ushort originalValue)
        {
            ushort bit;
            bool setTo1;
            ushort result;

            if (bitIndex > 15)
            {
                result = originalValue;
            }
            else
            {
                bit = checked((ushort)(1 << bitIndex));
                setTo1 = bitValue;

                if (setTo1)
                {
                    result = checked((ushort)(originalValue | bit));
                }
                else
                {
                    // 65535 ^ bit keeps every other bit, e.g. index 15 gives 32767, which clears
                    // only the top bit.
                    result = checked((ushort)(originalValue & (65535 ^ bit)));
                }
            }

            return result;
        }
    }
}

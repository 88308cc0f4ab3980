/*
 * Maps A2L data types and CLR types to DisplayDataType, and throws NotSupportedException naming
 * the input for anything without a mapping.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.FunctionLayer.BoxModel.Utils
{
    public static class TypeConversion
    {
        /// <summary>
        /// Only the seven listed signed, unsigned and float A2L types are supported; any other
        /// member throws.
        /// </summary>
        public static DisplayDataType ToDisplayDataType(A2L.DataTypes dataType)
        {
            switch (dataType)
            {
                case A2L.DataTypes.SBYTE: return DisplayDataType.SINT8;
                case A2L.DataTypes.BYTE: return DisplayDataType.UINT8;
                case A2L.DataTypes.SWORD: return DisplayDataType.SINT16;
                case A2L.DataTypes.WORD: return DisplayDataType.UINT16;
                case A2L.DataTypes.SLONG: return DisplayDataType.SINT32;
                case A2L.DataTypes.LONG: return DisplayDataType.UINT32;
                case A2L.DataTypes.FLOAT32: return DisplayDataType.FLOAT;
                default: throw new NotSupportedException(dataType.ToString());
            }
        }
        public static DisplayDataType ToDisplayDataType(Type type)
        {
            // Lookup is by exact Type, so nullable types such as int?, subclasses and unlisted
            // types such as double or long throw.
            if (typeToDisplayDataType.ContainsKey(type))
            {
                return typeToDisplayDataType[type];
            }

            throw new NotSupportedException(type.ToString());
        }

        /// <summary>
        /// bool is shown as UINT8, and string is the only type that maps to STRING.
        /// </summary>
        private static readonly Dictionary<Type, DisplayDataType> typeToDisplayDataType = new Dictionary<Type, DisplayDataType>()
        { { typeof(bool), DisplayDataType.UINT8 },
          { typeof(sbyte), DisplayDataType.SINT8 },
          { typeof(byte), DisplayDataType.UINT8 },
          { typeof(short), DisplayDataType.SINT16 },
          { typeof(ushort), DisplayDataType.UINT16 },
          { typeof(int), DisplayDataType.SINT32 },
          { typeof(uint), DisplayDataType.UINT32 },
          { typeof(float), DisplayDataType.FLOAT },
          { typeof(string), DisplayDataType.STRING }};
    }
}

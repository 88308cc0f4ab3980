/*
 * Maps a data-type name to a new typed element property object that carries its value converters.
 * GetElementPropertyByDataType takes schema names such as "int8" or "rectangle" together with a
 * Lua function entry and a default value, and converts that default to the matching CLR type.
 * GetElementPropertyInstance instead takes CLR type names as produced by typeof(...).Name and
 * builds the property from the name and converters only. Both pass static ElementPropertyConverter
 * methods as converters, except that channel properties get no ToSBEngine converter and rectangle
 * properties no ToDevice converter. Any other name throws NotSupportedException with the name as
 * its message.
 */
using System;

using DraroTorRaceCon.DDUXEditor.DLL.Model;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;

using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;

namespace DraroTorRaceCon.DDUXEditor
{
    /// <summary>
    /// Stateless holder of the two factories; calls share nothing and may come in any order.
    /// </summary>
    internal static class ElementPropertyByDataType
    {
        /// <summary>
        /// The switch matches exact, case-sensitive strings, so "Int8" or "BOOL" fall to the
        /// default branch. A null defaultValue becomes false or 0 before conversion, so numeric and
        /// bool properties always start with a value. Convert throws on input that can't be
        /// represented; for example, a default of 300 for "uint8" makes Convert.ToByte throw
        /// OverflowException.
        /// </summary>
        public static ElementPropertyBase GetElementPropertyByDataType(string dataType, string propertyName, MxeEntryFunc luaFunctions, object defaultValue)
        {
            switch (dataType)
            {
                case "bool":
                    return new ElementProperty<bool>(Convert.ToBoolean(defaultValue ?? false), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                // Convert accepts any IConvertible default, so a string default such as "-5" is
                // parsed here, using the current culture's number format.
                case "int8":
                    return new ElementProperty<sbyte>(Convert.ToSByte(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "uint8":
                    return new ElementProperty<byte>(Convert.ToByte(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "int16":
                    return new ElementProperty<short>(Convert.ToInt16(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "uint16":
                    return new ElementProperty<ushort>(Convert.ToUInt16(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "int32":
                    return new ElementProperty<int>(Convert.ToInt32(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "uint32":
                    return new ElementProperty<uint>(Convert.ToUInt32(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "float":
                    // The fallback 0 is a boxed int; Convert.ToSingle widens it to 0f, so no cast
                    // error arises from the mismatch.
                    return new ElementProperty<float>(Convert.ToSingle(defaultValue ?? 0), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                case "string":
                    return new ElementProperty<string>(Convert.ToString(defaultValue), propertyName, luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                // Channel properties ignore defaultValue and take no ToSBEngine converter, only
                // the device and project XML ones.
                case "channel":
                    return new ElementPropertyChannelType(propertyName, luaFunctions, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                // The property is always named "bounds", whatever propertyName holds. A
                // defaultValue that is null or not a RectangleType falls back to a new
                // RectangleType. No ToDevice converter is passed.
                case "rectangle":
                    return new ElementPropertyRectangleType<RectangleType>((defaultValue as RectangleType) ?? new RectangleType(), "bounds", luaFunctions, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
                // Only the ten names above are accepted; CLR-style names such as "Int32" or
                // "Single" throw here and belong to GetElementPropertyInstance.
                default:
                    throw new NotSupportedException(dataType);

            }
        }

        /// <summary>
        /// Names are compared against typeof(X).Name, so callers must pass CLR names: "Boolean",
        /// "Byte", "SByte", "Int16", "UInt16", "Int32", "UInt32", "Single" and "String", or the
        /// custom type names. The checks run in order and the first match returns. Properties are
        /// built without a default value or Lua functions, so any such data must come from
        /// elsewhere, for example the FromProjectXml converter.
        /// </summary>
        public static ElementPropertyBase GetElementPropertyInstance(string dataType, string propertyName)
        {
            // typeof(bool).Name is "Boolean", so the schema name "bool" does not match and ends in
            // the exception at the bottom.
            if (dataType == typeof(bool).Name)
            {
                return new ElementProperty<bool>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(byte).Name)
            {
                return new ElementProperty<byte>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(sbyte).Name)
            {
                return new ElementProperty<sbyte>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(short).Name)
            {
                return new ElementProperty<short>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(ushort).Name)
            {
                return new ElementProperty<ushort>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(int).Name)
            {
                return new ElementProperty<int>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(uint).Name)
            {
                return new ElementProperty<uint>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(float).Name)
            {
                return new ElementProperty<float>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(string).Name)
            {
                return new ElementProperty<string>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            // As in the switch, channel properties get no ToSBEngine converter.
            if (dataType == typeof(ChannelType).Name)
            {
                return new ElementPropertyChannelType(propertyName, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            // FileType and TickType can only be created through this method; the switch above has
            // no case for them.
            if (dataType == typeof(FileType).Name)
            {
                return new ElementProperty<FileType>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            if (dataType == typeof(TickType).Name)
            {
                // TickType gets its own property class instead of the generic ElementProperty.
                return new ElementPropertyTickType<TickType>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToDevice, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }
            // Unlike the switch's rectangle case, this keeps the caller's propertyName and still
            // passes no ToDevice converter.
            if (dataType == typeof(RectangleType).Name)
            {
                return new ElementPropertyRectangleType<RectangleType>(propertyName, ElementPropertyConverter.ToSBEngine, ElementPropertyConverter.ToProjectXml, ElementPropertyConverter.FromProjectXml);
            }

            // Reached when no name matched, including null, since every == test above is false for
            // null.
            throw new NotSupportedException(dataType);
        }
    }
}

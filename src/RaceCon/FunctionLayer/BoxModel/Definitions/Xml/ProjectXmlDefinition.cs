/*
 * Holds the names of XML items, tags and attributes used when reading and writing project data.
 * The tags come first, then a blank line, then the attributes.
 */
using System;

namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class ProjectXmlDefinition
    {
        public const string ItemTag = "Item";
        public const string FileTypeTag = "FileType";
        public const string TickTypeTag = "TickType";
        /// <summary>
        /// These four constants have no Tag suffix. They are values compared against element
        /// content, such as the tick type.
        /// </summary>
        public const string Ticks = "ticks";
        public const string TicksTable = "ticks_table";
        public const string Enums = "enums";
        public const string EnumsTable = "enums_table";
        public const string ChannelTypeTag = "ChannelType";
        public const string RectangleTypeTag = "RectangleType";
        /// <summary>
        /// The MinBounds and MaxBounds tags nest under the rectangle type.
        /// </summary>
        public const string RectanglTypeMinBoundsTag = "MinBounds";
        public const string RectangleTypeMaxBoundsTag = "MaxBounds";
        public const string TickMarkModeTag = "TickMarkMode";
        public const string PropertiesTag = "Properties";

        /// <summary>
        /// Attribute names here are capitalized, unlike the lowercase names in the display and
        /// event definitions. Matching in XML is case-sensitive.
        /// </summary>
        public const string FilenameAttribute = "Filename";
        public const string StyleIndexAttribute = "StyleIndex";
        public const string MinAttribute = "Min";
        public const string MaxAttribute = "Max";
        public const string LuaEventNameAttribute = "LuaEventName";
        public const string LuaEventFormatAttribute = "LuaEventFormat";
        public const string ModeNumberAttribute = "ModeNumber";
        public const string LinkIdAttribute = "LinkId";
        public const string ControlIdAttribute = "CtrId";
        public const string TypeAttribute = "Type";
        public const string NameAttribute = "Name";
        public const string ValueAttribute = "Value";
        public const string XAttribute = "X";
        public const string YAttribute = "Y";
        public const string WidthAttribute = "Width";
        public const string HeightAttribute = "Height";
    }
}

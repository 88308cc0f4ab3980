namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class ToolboxXmlDefinition
    {
        /// <summary>
        /// The boolean data type name.
        /// </summary>
        public const string DataTypeBoolean = "bool";
        /// <summary>
        /// The int8 data type name.
        /// </summary>
        public const string DataTypeInt8 = "int8";
        /// <summary>
        /// The uint8 data type name.
        /// </summary>
        public const string DataTypeUInt8 = "uint8";
        /// <summary>
        /// The int16 data type name.
        /// </summary>
        public const string DataTypeInt16 = "int16";
        /// <summary>
        /// The uint16 data type name.
        /// </summary>
        public const string DataTypeUInt16 = "uint16";
        /// <summary>
        /// The int32 data type name.
        /// </summary>
        public const string DataTypeInt32 = "int32";
        /// <summary>
        /// The uint32 data type name.
        /// </summary>
        public const string DataTypeUInt32 = "uint32";
        /// <summary>
        /// The float data type name.
        /// </summary>
        public const string DataTypeFloat = "float";
        /// <summary>
        /// The string data type name.
        /// </summary>
        public const string DataTypeString = "string";
        /// <summary>
        /// The channel data type name.
        /// </summary>
        public const string DataTypeChannel = "channel";
        /// <summary>
        /// The tick data type name.
        /// </summary>
        public const string DataTypeTick = "tick";
        /// <summary>
        /// The image data type name.
        /// </summary>
        public const string DataTypeImage = "image";
        /// <summary>
        /// The rectangle data type name.
        /// </summary>
        public const string DataTypeRectangle = "rectangle";
    }
}

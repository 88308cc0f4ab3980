using System;
using System.Runtime.InteropServices;

using DynamicUnionType = NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.DynamicClassGenerator;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
    /// <summary>
    /// Describes one field of a generated type: its name, type, value, marshalled string length and
    /// resulting offset.
    /// </summary>
    public class ClassFieldDetails
    {
        /// <summary>
        /// Use this constant on the FieldOffset variable, to signal that the value was
        /// not manually set and so the generator need to use the internally calculated
        /// value.
        /// </summary>
        public const int FieldOffsetUndefined = -1;
        /// <summary>
        /// Use this constant on the SizeConst variable, to signal that the value was
        /// not manually set.
        /// </summary>
        public const int SizeConstUndefined = -1;

        public string Name { get; set; }
        public Type   Type { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// CreateDynamicClass overwrites this with the measured offset when a packing size is
        /// given.
        /// </summary>
        public Int32 FieldOffset { get; set; }
        /// <summary>
        /// Only used for string fields, where it sets the ByValTStr length.
        /// </summary>
        public Int32 SizeConst { get; set; }

        /// <summary>
        /// Initializes a new ClassFieldDetails
        /// </summary>
        public ClassFieldDetails(string name, Type type, object value, int sizeConst)
        {
            //default value that application use internally calculated value
            this.FieldOffset = FieldOffsetUndefined;

            this.Name = name;
            this.Type = type;
            this.Value = value;
            this.SizeConst = sizeConst;
        }
        public ClassFieldDetails(Type type, object value, Int32 sizeConst)
            : this(ClassFieldDetails.GenerateName(), type, value, sizeConst)
        { }
        public ClassFieldDetails(Type type, object value)
            : this(ClassFieldDetails.GenerateName(), type, value, SizeConstUndefined)
        { }
        /// <summary>
        /// Provide a name to the property that can be generated
        /// </summary>
        /// <returns></returns>
        public static string GenerateName()
        {
            // A new Guid keeps generated names unique within one type.
            return global::Module1.z<string>(2093249410u) + Guid.NewGuid().ToString(global::Module1.v<string>(4260981587u));
        }
    }
}

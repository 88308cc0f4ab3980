using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Compiler-recognised nullable annotation, declared locally because .NET Framework 4.8 does
    /// not provide it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        // Holds the state of the annotation on the associated construct.
        public readonly byte[] NullableFlags;

        // Constructs a new instance of the NullableAttribute
        // Parameaters:
        //   value: specifies the null annotation for the associated construct.
        public NullableAttribute(byte value) => NullableFlags = new byte[] { value };

        // Constructs a new instance of the NullableAttribute
        // Parameaters:
        //   value:
        //     an array specifying the null annotation for the associated construct and
        //     it's generic parameters.
        public NullableAttribute(byte[] value) => NullableFlags = value;
    }
}

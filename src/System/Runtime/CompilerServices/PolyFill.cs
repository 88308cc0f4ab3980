// ReSharper disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declared under the framework's own namespace and name so that nullable annotations resolve
    /// to it where the target library lacks the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// A single byte giving the default nullability for the annotated scope.
        /// </summary>
        public byte Flag { get; }
        public NullableContextAttribute(byte flag) => Flag = flag;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.GenericParameter, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public byte[] NullableFlags { get; }
        /// <summary>
        /// A single flag is stored as a one-element array, so readers always get an array.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new[] { flag };
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}

// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marker attribute with no members, declared under this name in the Microsoft.CodeAnalysis
    /// namespace.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Sets the default nullable annotation for members that carry no NullableAttribute of their
    /// own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        // Holds the state of the annotation on the associated construct.
        public readonly byte Flag;

        // Constructs a new instance of the NullableContextAttribute
        // Parameaters:
        //   flag:
        //     specifies the default nullable context used by all unannotated constructs
        //     in the associated file (module) or enclosing scope.
        public NullableContextAttribute(byte flag) => Flag = flag;
    }
}

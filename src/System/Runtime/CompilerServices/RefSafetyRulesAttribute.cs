using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a module compiled under the ref safety rules introduced with C# 11.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        // The version of the language that the compiler targeted when this attribute was applied.
        public readonly int Version;

        // Constructs a new instance of the RefSafetyRulesAttribute
        // Parameaters:
        //   version: Specifies language version, the value shall be 11 or greater.
        public RefSafetyRulesAttribute(int version) => Version = version;
    }
}

using System;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Internal and sealed, with an empty constructor, so it only marks code inside this assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// RefSafetyRulesAttribute indicates the memory safety rules
    /// which the language compiler assumes when compiling against this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute" /> class.
        /// </summary>
        /// <param name="m">Memory safety rules version</param>
        public RefSafetyRulesAttribute(int m) => Version = m;
    }
}

/*
 * Declares an internal, sealed marker attribute that carries no data.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}

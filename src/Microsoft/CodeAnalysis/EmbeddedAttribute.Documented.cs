using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// A special attribute which marks its associated target as being embedded
    /// from an external source. This attribute is not intended to be used
    /// by any consumers and may change at any time.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        /// <summary>
        /// Has no members; only its presence on a target matters.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}

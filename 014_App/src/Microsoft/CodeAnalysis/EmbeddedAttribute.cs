/*
 * Declares an empty, sealed marker attribute with no members or usage limits.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}

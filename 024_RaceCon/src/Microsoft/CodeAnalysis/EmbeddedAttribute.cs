/*
 * Marker attribute type, internal and sealed, with no members.
 */
namespace Microsoft.CodeAnalysis {
	internal sealed class EmbeddedAttribute : System.Attribute {
	}
}

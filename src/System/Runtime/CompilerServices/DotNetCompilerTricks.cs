/*
 * Declares the attributes the C# compiler emits for nullable reference annotations and ref safety
 * rules, so they exist when the target framework lacks them. Each constructor only stores its
 * argument.
 */
namespace System.Runtime.CompilerServices {
	using System;

#pragma warning disable CA1019 // Define accessors for attribute arguments
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
	internal sealed partial class NullableAttribute : Attribute {
		/// <summary>
		/// A single flag is wrapped in a one-element array, so both constructors fill the same
		/// array-typed property.
		/// </summary>
		public NullableAttribute(byte c) {
			NullableFlags = new byte[] { c };
		}

		public NullableAttribute(byte[] c) {
			NullableFlags = c;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
	internal sealed partial class NullableContextAttribute : Attribute {
		public NullableContextAttribute(byte c) {
			Flag = c;
		}
	}

	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed partial class RefSafetyRulesAttribute : Attribute {
		public RefSafetyRulesAttribute(int c) {
			Version = c;
		}
	}
#pragma warning restore CA1019 // Define accessors for attribute arguments
}

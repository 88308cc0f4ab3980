using System.ComponentModel;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Defines the state in the administration.
	/// </summary>
	public enum VisibilityState
	{
		/// <summary>
		/// The element is visible and usable.
		/// </summary>
		[Description("visible")]
		Visible,
		/// <summary>
		/// The definition is admissible. Another module hat the same element defined as ALIEN.
		/// </summary>
		[Description("data invisible")]
		DataInvisible,
		/// <summary>
		/// The definition is admissible but NOT available. Another module have this element defined as IMPORT.
		/// </summary>
		[Description("object invisible")]
		ObjectInvisible
	}
}

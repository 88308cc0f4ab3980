namespace RaceCon.Common
{
	/// <summary>
	/// Thrown or returned when the licence in use does not grant what an element needs (a device
	/// type, a project's licence name, a role migration). The program logs it against the element
	/// instead of treating it as a crash.
	/// </summary>
	public sealed class RcLicenseException : System.Exception
	{
		/// <summary>
		/// The element the licence refuses.
		/// </summary>
		public readonly object BoxElement;

		public RcLicenseException(object boxElement, string message)
			: base(message)
		{
			BoxElement = boxElement;
		}
	}
}

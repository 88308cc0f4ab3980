using System.Runtime.Remoting.Messaging;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
	/// <summary>
	/// Telnet event type
	/// </summary>
	public enum TelnetEventType
	{
		/// <summary>
		/// Inform event
		/// </summary>
		INFO = 0 ,

		/// <summary>
		/// Error event
		/// </summary>
		ERROR = 1 ,

		/// <summary>
		/// Status event
		/// </summary>
		STATUS = 2
	}
}

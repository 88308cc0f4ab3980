/*
 * Event data for a received UDP datagram, holding the payload bytes and the sender's endpoint; the
 * constructor stores the given array reference without copying it.
 */
using System;
using System.Net;

internal class UdpReceivedDataEventArgs : EventArgs
{
	#region Fields

	private byte[] _data;
	private IPEndPoint _remoteEndPoint;

	#endregion

	#region Properties

	public byte[] Data { get { return _data; } }

	public IPEndPoint RemoteEndPoint { get { return _remoteEndPoint; } }

	#endregion

	#region Construction

	public UdpReceivedDataEventArgs(byte[] data, IPEndPoint remoteEndPoint)
	{
		_data = data;
		_remoteEndPoint = remoteEndPoint;
	}

	#endregion
}

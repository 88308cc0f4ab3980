/*
 * Socket with Nagle's algorithm turned off, plus a Connect overload that waits at most a timeout
 * (default 200 ms) and reports failure as false instead of throwing.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace RaceCon.DeviceLayer
	{
	public sealed class SocketWithTimeout : Socket
		{
		public SocketWithTimeout(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
		: base(addressFamily, socketType, protocolType)
			{
			this.NoDelay = true;
			}

		public bool Connect(EndPoint remoteEP, int timeout = 200)
			{
			try
				{
				IAsyncResult result = this.BeginConnect(remoteEP, null, null);

				bool success = result.AsyncWaitHandle.WaitOne(timeout);


				if (!success)
					{
					return false;
					}

				// EndConnect throws if the connection failed, and the catch turns that into false.
				this.EndConnect(result);
				}
			catch
				{
				return false;
				}
			return true;
			}
		}
	}

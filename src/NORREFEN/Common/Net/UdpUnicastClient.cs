/*
 * Sends UDP datagrams through one UdpClient and, once a send has completed, runs a background loop
 * that receives datagrams and raises DatagramReceived for each one. A lock guards the listening
 * task so that StartListening starts at most one loop. Dispose sets the disposing flag, cancels
 * the token, waits for the loop and then closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace NORREFEN.Common.Net
{
	// NOTE: keeps its socket open until disposed
	public sealed class UdpUnicastClient : IDisposable
	{
		private UdpClient _client;

		private bool _disposed;
		private bool _disposing;

		private readonly object _listeningLock = new Object();
		/// <summary>
		/// Cancelling this token interrupts the wait in Listen with OperationCanceledException,
		/// which ends the loop.
		/// </summary>
		private CancellationTokenSource _listeningCts = new CancellationTokenSource();
		private Task _listeningTask;

		public event EventHandler<DatagramReceivedEventArgs> DatagramReceived;

		public UdpUnicastClient()
		{
			this._client = new UdpClient();
		}

		// NOTE: not guaranteed to return bound value until message has been sent,
		// can be null if disposed
		public IPEndPoint LocalEndPoint
		{
			get
			{
				if (this._disposing || this._disposed)
				{
					return null;
				}
				// A UdpClient made without an endpoint gets its local port only when it first
				// sends.
				if (!this._client.Client.IsBound)
				{
					return null;
				}
				return this._client.Client.LocalEndPoint as IPEndPoint;
			}
		}

		public void Dispose()
		{
			if (this._disposed || this._disposing)
			{
				return;
			}
			this._disposing = true;
			lock (this._listeningLock)
			{
				if (this._listeningTask != null)
				{
					this._listeningCts.Cancel();
					// Waiting here means the socket is closed only after Listen has returned.
					this._listeningTask.Wait();
					this._listeningTask = null;
				}
			}
			this._client.Close();
			this._client = null;
			this._listeningCts.Dispose();
			this._listeningCts = null;
			this._disposed = true;
			this._disposing = false;
		}

		public async Task Send(byte[] data, IPEndPoint remoteEndPoint)
		{
			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}
			if (this._disposing || this._disposed)
			{
				return;
			}
			await this._client.SendAsync(data, data.Length, remoteEndPoint);
			// Later sends find _listeningTask already set and start no second loop.
			this.StartListening();
		}

		private void OnDatagramReceived(byte[] data, IPEndPoint endPoint)
		{
			// Copying the delegate first means a handler removed after the null check cannot cause
			// a null call.
			EventHandler<DatagramReceivedEventArgs> datagramReceived = this.DatagramReceived;
			if (datagramReceived != null)
			{
				datagramReceived(this, new DatagramReceivedEventArgs(data, endPoint));
			}
		}

		private async Task Listen()
		{
			while (!this._disposing && !this._disposed)
			{
				// Any other exception is swallowed by the bare catch, and the loop receives again.
				try
				{
					Task<UdpReceiveResult> receiveTask = this._client.ReceiveAsync();
					// A faulted receive surfaces here as AggregateException, not as one of the
					// specific catches.
					receiveTask.Wait(this._listeningCts.Token);
					UdpReceiveResult result = await receiveTask;
					this.OnDatagramReceived(result.Buffer, result.RemoteEndPoint);
				}
				catch (ObjectDisposedException)
				{
					// ResetListening runs on another task because it waits for this very task.
					this.StopListening();
					return;
				}
				catch (NullReferenceException)
				{
					this.StopListening();
					return;
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch
				{
				}
			}
		}

		private void StartListening()
		{
			if (this._disposing || this._disposed)
			{
				return;
			}
			lock (this._listeningLock)
			{
				if (this._listeningTask == null)
				{
					// Because Task.Run unwraps the Func<Task>, _listeningTask completes only when
					// the whole Listen loop ends.
					this._listeningTask = Task.Run(new Func<Task>(this.Listen));
				}
			}
		}

		private void StopListening()
		{
			if (this._disposing || this._disposed)
			{
				return;
			}
			Task.Run(new Action(this.ResetListening));
		}

		private void ResetListening()
		{
			if (this._disposing || this._disposed)
			{
				return;
			}
			lock (this._listeningLock)
			{
				if (this._listeningTask != null)
				{
					this._listeningCts.Cancel();
					this._listeningTask.Wait();
				}
				this.StartListening();
			}
		}
	}
}

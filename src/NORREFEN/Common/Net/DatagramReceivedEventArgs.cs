using System;
using System.Net;

namespace NORREFEN.Common.Net
{
    /// <summary>
    /// Datagram received event args.
    /// </summary>
    public class DatagramReceivedEventArgs : EventArgs
    {
        #region [.fields.]
        /// <summary>
        /// Buffer.
        /// </summary>
        private Byte[] data;

        /// <summary>
        /// Remote endpoint.
        /// </summary>
        private IPEndPoint remoteEndPoint;
        #endregion [.fields.]

        #region [.properties.]
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public Byte[] Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Gets the remote end point.
        /// </summary>
        /// <value>
        /// The remote end point.
        /// </value>
        public IPEndPoint RemoteEndPoint
        {
            get
            {
                return remoteEndPoint;
            }
        }
        #endregion [.properties.]

        /// <summary>
        /// Initializes a new instance of the <see cref="DatagramReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="remoteEndPoint">The remote end point.</param>
        public DatagramReceivedEventArgs(Byte[] data, IPEndPoint remoteEndPoint)
        {
            // The array is stored by reference, not copied, so handlers share and can modify the
            // same buffer the sender passed in.
            this.data = data;
            // Neither argument is checked for null, so the properties may return null.
            this.remoteEndPoint = remoteEndPoint;
        }
    }
}

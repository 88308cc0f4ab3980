using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Telnet session to a logger's command shell: a command is sent as one line and the reply is
    /// read until a pattern (normally the prompt '>') shows up or the command timeout passes.
    /// Option negotiation is refused, so the session stays a plain line-mode NVT.
    /// </summary>
    public sealed partial class TelnetClient : IDisposable
    {
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;

        private readonly string mHost;
        private readonly int mPort;
        private readonly int mCommandTimeout;
        private TcpClient mClient;
        private NetworkStream mStream;
        private string mLastCommand = string.Empty;
        private readonly StringBuilder mReceived = new StringBuilder();

        /// <param name="host">Host name or address of the unit.</param>
        /// <param name="port">Telnet port (the TelnetPortNumber setting).</param>
        /// <param name="commandTimeout">Milliseconds a command may take to answer.</param>
        public TelnetClient(string host, int port, int commandTimeout)
        {
            mHost = host;
            mPort = port;
            mCommandTimeout = commandTimeout;
        }

        public TelnetClient(string host) : this(host, RcSettings.Default.TelnetPortNumber, 10000)
        {
        }

        /// <summary>Hands on each line the unit sends.</summary>
        partial void OnLineReceived(string line);

        public bool IsConnected => mClient != null && mClient.Connected;

        /// <summary>
        /// Opens the connection and waits for the first prompt; false when the unit does not answer.
        /// </summary>
        public bool Connect()
        {
            Close();
            try
            {
                mClient = new TcpClient();
                if (!mClient.ConnectAsync(mHost, mPort).Wait(mCommandTimeout))
                {
                    Close();
                    return false;
                }
                mStream = mClient.GetStream();
                mReceived.Clear();
                return WaitFor(new Regex(@"\>"), mCommandTimeout);
            }
            catch (Exception e)
            {
                RcLogger.Error(this, $"Telnet connection to {mHost}:{mPort} failed", e);
                Close();
                return false;
            }
        }

        /// <summary>
        /// Sends the command and waits for waitForPattern (a regular expression) in the reply.
        /// Returns the reply up to the match, or an empty string when it did not come in time.
        /// </summary>
        public string SendAndWait(string command, string waitForPattern) => SendAndWait(command, new Regex(waitForPattern), mCommandTimeout);

        internal string SendAndWait(string command, Regex waitFor, int timeout)
        {
            if (mStream == null) return string.Empty;
            Send(command);
            return WaitFor(waitFor, timeout) ? mReceived.ToString() : string.Empty;
        }

        /// <summary>Sends one command line; the reply collects from here on.</summary>
        internal void Send(string command)
        {
            mReceived.Clear();
            mLastCommand = command;
            byte[] line = Encoding.ASCII.GetBytes(command + "\r\n");
            mStream.Write(line, 0, line.Length);
        }

        /// <summary>
        /// The lines of the last reply; the echoed command and the trailing prompt line can be
        /// left out.
        /// </summary>
        public List<string> GetReceivedBuffer(bool removeEcho, bool removePrompt)
        {
            var lines = mReceived.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(l => l.TrimEnd('\r')).ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
            if (removeEcho && lines.Count > 0 && lines[0].Trim() == mLastCommand.Trim()) lines.RemoveAt(0);
            if (removePrompt && lines.Count > 0 && lines[lines.Count - 1].TrimEnd().EndsWith(">")) lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        /// <summary>Reads until the received text matches or the timeout (ms) passes.</summary>
        private bool WaitFor(Regex pattern, int timeout)
        {
            var watch = Stopwatch.StartNew();
            while (!pattern.IsMatch(mReceived.ToString()))
            {
                int left = timeout - (int)watch.ElapsedMilliseconds;
                if (left <= 0 || !ReadMore(left)) return false;
            }
            return true;
        }

        /// <summary>Waits up to timeout (ms) for the next data; false on timeout or a closed connection.</summary>
        internal bool ReadMore(int timeout)
        {
            var buffer = new byte[1024];
            mStream.ReadTimeout = timeout;
            int count;
            try
            {
                count = mStream.Read(buffer, 0, buffer.Length);
            }
            catch (IOException)
            {
                return false;
            }
            if (count == 0) return false;
            Append(buffer, count);
            return true;
        }

        /// <summary>Takes the data bytes in and answers every option request with a refusal.</summary>
        private void Append(byte[] buffer, int count)
        {
            var text = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                byte b = buffer[i];
                if (b != IAC)
                {
                    text.Append((char)b);
                    continue;
                }
                if (++i >= count) break;
                byte cmd = buffer[i];
                if (cmd == IAC)
                {
                    text.Append((char)IAC);
                }
                else if ((cmd == DO || cmd == DONT || cmd == WILL || cmd == WONT) && i + 1 < count)
                {
                    byte option = buffer[++i];
                    if (cmd == DO || cmd == WILL)
                        mStream.Write(new[] { IAC, cmd == DO ? WONT : DONT, option }, 0, 3);
                }
                else if (cmd == SB)
                {
                    while (i + 1 < count && !(buffer[i] == IAC && buffer[i + 1] == SE)) i++;
                    i++;
                }
            }
            mReceived.Append(text);
            foreach (var line in text.ToString().Split('\n').Where(l => l.Trim().Length > 0))
                OnLineReceived(line.TrimEnd('\r'));
        }

        private void Close()
        {
            mStream?.Dispose();
            mStream = null;
            mClient?.Close();
            mClient = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

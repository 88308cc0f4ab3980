using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RaceCon.DeviceLayer;
using Xunit;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The Telnet session against a small shell on 127.0.0.1 that asks for an option, prompts with
    /// '>' and answers 'df' with the free space line the flash's space check reads.
    /// </summary>
    public class TelnetClientTests
    {
        /// <summary>The shell, one connection after the other; Sent is all the text it received.</summary>
        internal sealed class LocalShell : System.IDisposable
        {
            private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Every byte the client sent, Telnet option replies included. It is locked because the
            /// serving task and the test both touch it.
            /// </summary>
            public readonly List<byte> Received = new List<byte>();
            public int Port => ((IPEndPoint)mListener.LocalEndpoint).Port;

            public string Sent
            {
                get { lock (Received) return Encoding.ASCII.GetString(Received.ToArray()); }
            }

            public LocalShell(Dictionary<string, string> answers)
            {
                mListener.Start();
                // Serves connections one after another on a background task; a connection ends
                // when the client closes it.
                Task.Run(() =>
                {
                    while (true)
                    {
                        try
                        {
                            using (var client = mListener.AcceptTcpClient())
                            using (var stream = client.GetStream())
                            {
                                // IAC DO ECHO, then the banner and the prompt.
                                var hello = new List<byte> { 255, 253, 1 };
                                hello.AddRange(Encoding.ASCII.GetBytes("ECU shell\r\n>"));
                                stream.Write(hello.ToArray(), 0, hello.Count);
                                var line = new StringBuilder();
                                int b;
                                while ((b = stream.ReadByte()) >= 0)
                                {
                                    lock (Received) Received.Add((byte)b);
                                    // IAC plus a command byte and an option byte. The two bytes
                                    // after IAC are recorded but kept out of the line, so the
                                    // client's WONT ECHO is not taken for a command.
                                    if (b == 255) { var cmd2 = (byte)stream.ReadByte(); var opt = (byte)stream.ReadByte(); lock (Received) Received.AddRange(new[] { cmd2, opt }); continue; }
                                    // CR is dropped and LF ends a line, so commands match the
                                    // dictionary keys, which have no line endings.
                                    if (b == '\r') continue;
                                    if (b != '\n') { line.Append((char)b); continue; }
                                    var cmd = line.ToString();
                                    line.Clear();
                                    if (answers.TryGetValue(cmd, out var answer))
                                    {
                                        // The command is echoed back before the answer. The answer
                                        // carries its own prompt only when the entry has one.
                                        var reply = Encoding.ASCII.GetBytes(cmd + "\r\n" + answer);
                                        stream.Write(reply, 0, reply.Length);
                                    }
                                }
                            }
                        }
                        catch (System.IO.IOException)
                        {
                            // the client closed its connection
                        }
                    }
                });
            }

            public void Dispose() => mListener.Stop();
        }

        [Fact]
        public void Command_reply_is_read_up_to_the_prompt_and_options_are_refused()
        {
            using (var shell = new LocalShell(new Dictionary<string, string> { ["df"] = "123456 bytes free\r\n>" }))
            using (var telnet = new TelnetClient("127.0.0.1", shell.Port, 3000))
            {
                Assert.True(telnet.Connect());
                // "\\>" is a regex for the prompt. The reply is non-empty only if the prompt
                // arrives before the timeout.
                Assert.False(string.IsNullOrEmpty(telnet.SendAndWait("df", "\\>")));

                // With both flags false, the echoed command stays first and the prompt line stays
                // last, so the free-space line is next to last.
                var lines = telnet.GetReceivedBuffer(false, false);
                Assert.Equal("df", lines[0]);
                Assert.Equal("123456 bytes free", lines[lines.Count - 2]);
                // With both flags true, only the answer line is left.
                Assert.Equal(new List<string> { "123456 bytes free" }, telnet.GetReceivedBuffer(true, true));

                // The DO ECHO was answered with WONT ECHO.
                Thread.Sleep(100);
                lock (shell.Received) Assert.Equal(new byte[] { 255, 252, 1 }, shell.Received.GetRange(0, 3).ToArray());
            }
        }

        [Fact]
        public void A_command_without_prompt_in_time_gives_an_empty_reply()
        {
            // The answer to fgo never ends in a prompt, so SendAndWait runs out of time.
            using (var shell = new LocalShell(new Dictionary<string, string> { ["fgo"] = "flashing...\r\n" }))
            using (var telnet = new TelnetClient("127.0.0.1", shell.Port, 1500))
            {
                Assert.True(telnet.Connect());
                Assert.Equal(string.Empty, telnet.SendAndWait("fgo", "\\>"));
            }
        }

        [Fact]
        public void Connect_fails_when_nothing_listens()
        {
            // The port is taken and then released, so nothing listens on it when Connect runs.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var telnet = new TelnetClient("127.0.0.1", port, 1000))
                Assert.False(telnet.Connect());
        }
    }
}

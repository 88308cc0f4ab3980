using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NORREFEN.Data.PowerboxManagement.Ftp;
using Xunit;

namespace RaceCon.Tests.Powerbox
{
    public class FtpFileManagementTests
    {
        [Fact]
        public void FilesAreUploadedListedDownloadedAndDeletedOnTheDevice()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // The server resolves CWD against root, so the remote folder "cfg:" must exist under
            // it.
            Directory.CreateDirectory(Path.Combine(root, "cfg:"));
            string local = Path.Combine(root, "local.cfg");
            // 20000 bytes, compared byte for byte after the round trip.
            File.WriteAllBytes(local, new byte[20000]);
            using (new LocalFtpServer(root))
            {
                Assert.True(FtpFileManagement.UploadFile("127.0.0.1", "cfg:", "device.cfg", local));
                Assert.Equal(new[] { "device.cfg" }, FtpFileManagement.ListFiles("127.0.0.1", "cfg:"));

                string back = Path.Combine(root, "back.cfg");
                Assert.True(FtpFileManagement.DownloadFile("127.0.0.1", "cfg:", "device.cfg", back));
                Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(back));

                Assert.True(FtpFileManagement.DeleteFile("127.0.0.1", "cfg:", "device.cfg"));
                Assert.Empty(FtpFileManagement.ListFiles("127.0.0.1", "cfg:"));
                // A second delete of the same file gets 550, and DeleteFile reports false instead
                // of throwing.
                Assert.False(FtpFileManagement.DeleteFile("127.0.0.1", "cfg:", "device.cfg"));
            }
        }

        [Fact]
        public void NoDeviceGivesNoListAndRefusedTransfers()
        {
            // Nothing listens on port 21 here: listing gives null and downloading false. Only the
            // empty host throws.
            Assert.Null(FtpFileManagement.ListFiles("127.0.0.1", "cfg:"));
            Assert.False(FtpFileManagement.DownloadFile("127.0.0.1", "cfg:", "a.cfg", Path.GetTempFileName()));
            Assert.Throws<ArgumentNullException>(() => FtpFileManagement.ListFiles("", "cfg:"));
        }

        /// <summary>A minimal FTP server on 127.0.0.1:21 serving one folder, one session at a time.</summary>
        private sealed class LocalFtpServer : IDisposable
        {
            /// <summary>
            /// Fixed port 21, because FtpFileManagement is given only a host. Tests of this class
            /// run one after another, so they never bind it twice.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 21);
            private readonly string root;

            public LocalFtpServer(string root)
            {
                this.root = root;
                listener.Start();
                // Background thread, so an accept still blocking never keeps the test process
                // alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            Session(client.GetStream());
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }

            private void Session(NetworkStream stream)
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                void Reply(string text) { byte[] b = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); }
                string dir = root;
                TcpListener passive = null;
                Reply("220 ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // arg is everything after the first space, so names with spaces stay whole. A
                    // bare verb gets "".
                    string verb = line.Split(' ')[0], arg = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
                    switch (verb)
                    {
                        case "USER": Reply("331 password"); break;
                        case "PASS": Reply("230 logged in"); break;
                        case "TYPE": Reply("200 type set"); break;
                        case "CWD":
                            // Resolved against root, not the current folder, so only folders one
                            // step below root are reachable.
                            if (Directory.Exists(Path.Combine(root, arg))) { dir = Path.Combine(root, arg); Reply("250 ok"); }
                            else Reply("550 no such folder");
                            break;
                        case "PASV":
                            passive = new TcpListener(IPAddress.Loopback, 0);
                            passive.Start();
                            int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                            // The port is sent as high and low byte: port 50000 gives 195,80.
                            Reply($"227 Entering Passive Mode (127,0,0,1,{port / 256},{port % 256})");
                            break;
                        case "NLST":
                        case "RETR":
                        case "STOR":
                            string path = Path.Combine(dir, arg);
                            // A missing file is refused before the 150 reply. The passive listener
                            // is stopped because no data connection follows.
                            if (verb == "RETR" && !File.Exists(path)) { Reply("550 no such file"); passive.Stop(); break; }
                            Reply("150 opening data connection");
                            // Waits for the client to connect to the passive port. STOR's CopyTo
                            // ends only when the client closes this connection.
                            using (TcpClient data = passive.AcceptTcpClient())
                            using (NetworkStream ds = data.GetStream())
                            {
                                if (verb == "NLST")
                                {
                                    var names = new List<string>();
                                    // Bare file names, each ended by CRLF, with no folders listed.
                                    foreach (string f in Directory.GetFiles(dir)) names.Add(Path.GetFileName(f) + "\r\n");
                                    byte[] b = Encoding.ASCII.GetBytes(string.Concat(names));
                                    ds.Write(b, 0, b.Length);
                                }
                                else if (verb == "RETR")
                                {
                                    byte[] b = File.ReadAllBytes(path);
                                    ds.Write(b, 0, b.Length);
                                }
                                else
                                {
                                    using (FileStream fs = File.Create(path)) ds.CopyTo(fs);
                                }
                            }
                            // 226 is sent only after the data connection is closed, so the client
                            // already has all data when the command completes.
                            passive.Stop();
                            Reply("226 done");
                            break;
                        case "DELE":
                            if (File.Exists(Path.Combine(dir, arg))) { File.Delete(Path.Combine(dir, arg)); Reply("250 deleted"); }
                            else Reply("550 no such file");
                            break;
                        case "QUIT": Reply("221 bye"); return;
                        default: Reply("502 not implemented"); break;
                    }
                }
            }

            public void Dispose() => listener.Stop();
        }
    }
}

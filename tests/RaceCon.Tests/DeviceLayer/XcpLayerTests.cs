using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RaceCon.A2L;
using RaceCon.DeviceLayer.XCP;
using Xunit;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The XCP master over UDP against a small slave on 127.0.0.1 that keeps a memory and answers
    /// CONNECT, SET_MTA, DOWNLOAD and UPLOAD; every other command gets ERR_CMD_UNKNOWN.
    /// </summary>
    public sealed class XcpLayerTests : IDisposable
    {
        /// <summary>
        /// The slave socket on a free loopback port. Closing it in Dispose ends Serve.
        /// </summary>
        private readonly UdpClient mSlave = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly byte[] mMemory = new byte[256];
        /// <summary>
        /// Runs as a background thread so a Receive that is still blocked does not keep the process
        /// alive.
        /// </summary>
        private readonly Thread mThread;
        private uint mMta;

        public XcpLayerTests()
        {
            mThread = new Thread(Serve) { IsBackground = true };
            mThread.Start();
        }

        private void Serve()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                while (true)
                {
                    var d = mSlave.Receive(ref from);
                    // The first four bytes are the XCP-on-UDP header (length and counter); the
                    // command starts after it.
                    var cmd = d.Skip(4).ToArray();
                    byte[] reply;
                    switch (cmd[0])
                    {
                        // CONNECT answer: resource 0x15 is CAL/PAG, DAQ and PGM, and
                        // COMM_MODE_BASIC 0 means Intel byte order. MAX_CTO is 8 and MAX_DTO is 8.
                        case 0xFF: reply = new byte[] { 0xFF, 0x15, 0x00, 8, 8, 0, 1, 1 }; break;
                        // SET_MTA carries the address in bytes 4 to 7, read little-endian to match
                        // the Intel order reported above.
                        case 0xF6: mMta = BitConverter.ToUInt32(cmd, 4); reply = new byte[] { 0xFF }; break;
                        case 0xF0:
                            // DOWNLOAD: byte 1 is the count. The data after the two header bytes
                            // goes to MTA, and MTA moves past it so the next packet continues
                            // there.
                            Array.Copy(cmd, 2, mMemory, mMta, cmd.Length - 2);
                            mMta += (uint)(cmd.Length - 2);
                            reply = new byte[] { 0xFF };
                            break;
                        case 0xF5:
                            // UPLOAD: byte 1 is the number of bytes returned after the PID.
                            reply = new byte[1 + cmd[1]];
                            reply[0] = 0xFF;
                            Array.Copy(mMemory, mMta, reply, 1, cmd[1]);
                            mMta += cmd[1];
                            break;
                        // Error packet with code 0x20, ERR_CMD_UNKNOWN.
                        default: reply = new byte[] { 0xFE, 0x20 }; break;
                    }
                    // The header has the length in its low byte and counter 0.
                    var datagram = new byte[] { (byte)reply.Length, 0, 0, 0 }.Concat(reply).ToArray();
                    mSlave.Send(datagram, datagram.Length, from);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private XCPLayer Master()
        {
            // XCPConfiguration's constructor taking the name is not public, so it is built by
            // reflection.
            var config = (XCPConfiguration)Activator.CreateInstance(typeof(XCPConfiguration),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { "EPK" }, null);
            config.IPAddress = "127.0.0.1";
            config.Port = (ushort)((IPEndPoint)mSlave.Client.LocalEndPoint).Port;
            return new XCPLayer(config, new UdpProvider(config));
        }

        [Fact]
        public void Data_written_in_download_packets_reads_back_in_upload_packets()
        {
            using (var xcp = Master())
            {
                Assert.Equal(CMDResult.OK, xcp.Connect(out var connect));
                Assert.True(xcp.IsConnected);
                Assert.False(xcp.ChangeEndianess);
                Assert.Equal(ResourceType.CAL_PAG | ResourceType.DAQ | ResourceType.PGM, connect.Resource);

                var data = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();
                var progress = new XCPLayer.ProgressEventArgs((uint)data.Length);
                var reported = new List<uint>();
                xcp.ReadWriteProgress += (o, e) => reported.Add(e.Transferred);
                Assert.Equal(CMDResult.OK, xcp.WriteData(data, 0x40, 0, progress));
                // MAX_CTO 8 leaves 6 data bytes per DOWNLOAD after the command and count, so 20
                // bytes go as 6, 6, 6, 2. Progress reports the running totals 6, 12, 18, 20.
                Assert.Equal(new uint[] { 6, 12, 18, 20 }, reported);
                Assert.Equal(data, mMemory.Skip(0x40).Take(20));

                var read = new byte[24];
                Assert.Equal(CMDResult.OK, xcp.SetMTA(0, 0x40));
                // The 20 bytes read land after the first 4 bytes of the buffer.
                Assert.Equal(CMDResult.OK, xcp.ReadData(read, 4, 20));
                Assert.Equal(data, read.Skip(4));
            }
        }

        [Fact]
        public void A_refused_command_reaches_the_error_handler_with_the_slave_code()
        {
            using (var xcp = Master())
            {
                var errors = new List<XCPLayer.ErrorEventArgs>();
                xcp.OnErrorReceived += (o, e) => errors.Add(e);
                Assert.Equal(CMDResult.OK, xcp.Connect(out _));
                // The slave has no COPY_CAL_PAGE, so ERR_CMD_UNKNOWN comes back both as the result
                // and, once, through the error event.
                Assert.Equal(CMDResult.CMD_UNKNOWN, xcp.CopyCALPage(0, 1, 0, 0));
                var error = Assert.Single(errors);
                Assert.Equal(XCPConfiguration.CmdCodes.COPY_CAL_PAGE, error.Cmd);
                Assert.Equal(CMDResult.CMD_UNKNOWN, error.Result);
            }
        }

        [Fact]
        public void Flashing_without_a_device_ends_in_the_connect_timeout()
        {
            var config = (XCPConfiguration)Activator.CreateInstance(typeof(XCPConfiguration),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { "EPK" }, null);
            config.IPAddress = "127.0.0.1";
            // The port is taken and released at once, so no slave answers on it.
            using (var nobody = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                config.Port = (ushort)((IPEndPoint)nobody.Client.LocalEndPoint).Port;
            using (var xcp = new XCPLayer(config, new UdpProvider(config)))
            {
                var errors = new List<XCPLayer.ErrorEventArgs>();
                var stages = new List<XCPLayer.PrgStage>();
                var segment = new RaceCon.FileWriter.MemorySegment(0x1000, new byte[16]);
                // The segment is never sent: the run stops at the connect stage with a single
                // error.
                Assert.False(xcp.Program((o, e) => errors.Add(e), (o, e) => stages.Add(e.Stage), new[] { segment }, null, XCPLayer.SpeedMode.NORMAL_SPEED, true));
                Assert.Equal(XCPLayer.PrgStage.Connect, Assert.Single(stages));
                var error = Assert.Single(errors);
                Assert.Equal(XCPConfiguration.CmdCodes.CONNECT, error.Cmd);
                // No slave answered, so the result is one of the master's own codes below OK
                // rather than a slave code.
                Assert.True(error.Result < CMDResult.OK);
            }
        }

        public void Dispose()
        {
            // Closing the socket makes the blocked Receive throw, which ends Serve.
            mSlave.Close();
        }
    }
}

using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The SYS log panel (SysLog): its start button binds the receiver to the adapter on the
    /// device network, and each syslog message received is parsed and listed.
    /// </summary>
    [Collection("User settings")]
    public class SysLogTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Looks fields up on SysLog itself, whatever the owner's runtime type is.
        /// </summary>
        private static object Get(object owner, string field) => typeof(SysLog).GetField(field, Members).GetValue(owner);

        [Fact]
        public void Starts_only_on_the_device_network_and_lists_a_message_received_over_UDP()
        {
            // Remembered and restored in the finally below.
            string subnetwork = global::Common.Properties.Settings.Default.IXDALINSubnetwork;
            // Cleared, so the Contains check below sees only this test's messages.
            MessageModel.clear();
            using (var form = new Form())
            using (var log = new SysLog { Dock = DockStyle.Fill })
            using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                form.Controls.Add(log);
                form.Show();
                Application.DoEvents();
                try
                {
                    // The receiver takes Ethernet adapters only: on the loopback's network it stays stopped.
                    global::Common.Properties.Settings.Default.IXDALINSubnetwork = "127.0.0";
                    // tsbSysLogStop is the button clicked to start.
                    var start = (ToolStripButton)Get(log, "tsbSysLogStop");
                    start.PerformClick();
                    // Checked stays set even though the start failed.
                    Assert.True(start.Checked);
                    Assert.Contains(MessageModel.Messages, m => m.LogLevel == LogLevel.Error && m.Message.StartsWith("No appropriate network connection"));
                }
                finally
                {
                    global::Common.Properties.Settings.Default.IXDALINSubnetwork = subnetwork;
                    MessageModel.clear();
                }

                // From the bind on, as the start goes on: a plain UDP receiver on 127.0.0.1 handed to the panel's receive callback.
                typeof(SysLog).GetField("mStopped", Members).SetValue(log, false);
                // UdpState is a non-public nested type. Its u and e fields are found without
                // flags, so they are public.
                var state = Activator.CreateInstance(typeof(SysLog).GetNestedType("UdpState", Members));
                state.GetType().GetField("u").SetValue(state, receiver);
                state.GetType().GetField("e").SetValue(state, receiver.Client.LocalEndPoint);
                // The panel's own receive callback, the one the start would hand to BeginReceive.
                receiver.BeginReceive((AsyncCallback)Get(log, "mSyslogReceiverCB"), state);
                using (var sender = new UdpClient())
                {
                    // The syslog form: priority in angle brackets, time stamp, sender, text. 165 =
                    // 20 × 8 + 5.
                    byte[] message = Encoding.ASCII.GetBytes("<165>Mar  5 14:02:11 ecu1 Engine started");
                    sender.Send(message, message.Length, (IPEndPoint)receiver.Client.LocalEndPoint);
                }

                var view = (ListView)Get(log, "lvView");
                var watch = Stopwatch.StartNew();
                // Polls for up to 5 s. DoEvents lets work the callback posted to the UI thread
                // run.
                while (view.VirtualListSize == 0 && watch.ElapsedMilliseconds < 5000)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                // Set back before the asserts, as a stopped panel.
                typeof(SysLog).GetField("mStopped", Members).SetValue(log, true);
                Assert.Equal(1, view.VirtualListSize);
                // <165>: facility 20 (Local4), severity 5; the sender is the word after the time stamp.
                var item = view.Items[0];
                // "Mar  5" gives month 03, day 05. Only the first six characters are compared,
                // because a syslog time stamp carries no year.
                Assert.Equal(new[] { "Notice", "03/05/" }, new[] { item.SubItems[0].Text, item.SubItems[1].Text.Substring(0, 6) });
                // After severity and date: facility, sender, message text.
                Assert.Equal(new[] { "Local4", "ecu1", "Engine started" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(2).Select(s => s.Text));
            }
        }

        [Fact]
        public void The_log_file_being_saved_is_written_out_and_closed_when_the_panel_is_disposed()
        {
            using (var form = new Form())
            {
                // Not in a using, so the test can dispose it itself at the point checked below.
                var log = new SysLog { Dock = DockStyle.Fill };
                form.Controls.Add(log);
                form.Show();
                Application.DoEvents();
                ((ToolStripButton)Get(log, "tsbSysLogSave")).PerformClick();
                // The file the save button started writing.
                string file = (string)Get(log, "mLogFilename");

                log.Dispose();
                // Nothing was received, so the file holds only the semicolon-separated header
                // line.
                Assert.Equal(new[] { "Severity;Date;Time;Facility;Sender;Message" }, System.IO.File.ReadAllLines(file));
            }
        }
    }
}

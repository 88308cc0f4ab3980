/*
 * Tests the CAN send model in two ways. A message built in code is turned into an eight-byte
 * frame, saved to an XML file, read back and framed again with the same bytes. The dialog bound to
 * that model, found by reflection, rewrites the message's ID when its extended-ID box changes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The CAN send dialog's model (CANSendCfgDlg edits a CANSendCfgData): a message defined in it
    /// becomes the frame its send thread puts on the bus, and is stored in and read back from its
    /// file.
    /// </summary>
    public class CanSendConfigurationTests : IDisposable
    {
        /// <summary>
        /// A Guid in the name gives each test instance its own file, and Dispose deletes it after
        /// each test.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "RaceConCanSend_" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose() => File.Delete(mFile);

        [Fact]
        public void A_CAN_message_is_framed_stored_and_read_back()
        {
            var cfg = new CANSendCfgData();
            // The name is taken before the message is added, so it is the first free one, "CAN 1",
            // which the read-back name confirms. Once the message is in the list, the next free
            // name is "CAN 2".
            var msg = new CANSendCfgData.CANData(cfg.CANChannelList.getNewCANChannelName())
            {
                Active = true, Id = 0x123, Length = 2, Start = 2, Endianess = CANSendCfgData.Endianess.BigEndian,
                ValueType = CANSendCfgData.ValueType.Fixed, Value = 0x1234, RowCtr = 0, CtrVal = 7,
                ValueTiming = CANSendCfgData.Timing._100ms
            };
            cfg.CANChannelList.Add(msg);
            Assert.Equal("CAN 2", cfg.CANChannelList.getNewCANChannelName());

            // Motorola order at bytes 2..3, the counter in byte 0.
            CANSendCfgData.buildCANMessage(msg, out CANDevice.CANFrame frame);
            Assert.Equal(0x123u, frame.Id);
            // Value 0x1234 is split high byte first, so 0x12 goes to index 2 and 0x34 to index 3.
            // CtrVal 7 fills index 0, and the other bytes of the eight stay zero.
            Assert.Equal(new byte[] { 7, 0, 0x12, 0x34, 0, 0, 0, 0 }, frame.Data);

            Assert.True(cfg.serialize(mFile));
            var read = Assert.Single(CANSendCfgData.deserialize(mFile).CANChannelList);
            Assert.Equal("CAN 1", read.Name);
            Assert.Equal(0x123u, read.Id);
            Assert.Equal(CANSendCfgData.Endianess.BigEndian, read.Endianess);
            Assert.Equal(CANSendCfgData.Timing._100ms, read.ValueTiming);
            CANSendCfgData.buildCANMessage(read, out CANDevice.CANFrame again);
            // Building the frame again from the read-back message checks that every field the
            // frame depends on survived the file, not only the ones asserted above.
            Assert.Equal(frame.Data, again.Data);
        }

        [Fact]
        public void The_dialogs_ID_limit_follows_the_Extended_ID_box()
        {
            var cfg = new CANSendCfgData();
            var msg = new CANSendCfgData.CANData(cfg.CANChannelList.getNewCANChannelName()) { Id = 0x123 };
            cfg.CANChannelList.Add(msg);
            // The dialog type is looked up by name in the model's assembly and built with cfg as
            // its one argument. Its private controls are then read through the local Field
            // function.
            using (var dialog = (Form)Activator.CreateInstance(typeof(CANSendCfgData).Assembly.GetType("RaceCon.GuiLayer.CANSendCfgDlg", true), cfg))
            {
                dialog.Show();
                Control Field(string name) => (Control)dialog.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                var extended = (CheckBox)Field("cbExtendedId");
                var id = (NumericUpDown)Field("nudId");

                extended.Checked = true;
                id.Value = 0x1234567;
                // With the box checked, the stored ID is the typed 0x1234567 with 0x80000000
                // added, which gives 0x81234567.
                Assert.Equal(0x81234567u, msg.Id);
                // back to a standard ID: the ID is cut to the 11-bit limit
                extended.Checked = false;
                // 0x1234567 is above 0x7FF, so unchecking the box clamps the ID to 0x7FF and drops
                // the added top bit as well.
                Assert.Equal(0x7FFu, msg.Id);
            }
        }
    }
}

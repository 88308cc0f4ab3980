using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.ProjectTree
{
    /// <summary>
    /// The CAN bus's import and export entries of the project tree's context menu: the file is asked
    /// for with the program's shared file dialog, a CIF file's channels are chosen in
    /// CIFChannelImportDlg, a DBC file is written by DBCFile.export.
    /// </summary>
    [Collection("User settings")]
    public class CanImportExportTests : IDisposable
    {
        /// <summary>
        /// Reaches members of any visibility, static or instance.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        // the menus are built for the main window (BoxElement.getBasicCMItems asks it for the properties entry)
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "RaceConTree" + Guid.NewGuid().ToString("N"));
        private readonly CanBus mBus;
        private readonly ChannelContainer mCanIn;

        public CanImportExportTests()
        {
            // The undo stack is emptied so undo and its assertions see only this test's commands.
            CmdStack.clear();
            Directory.CreateDirectory(mFolder);
            mBus = AddLoggerWithBus(mView);
            mCanIn = mBus.getDirectBoxElement<ChannelContainer>();
        }

        /// <summary>
        /// A C60 logger with its CAN bus on the vehicle; without one, on a new vehicle of the main
        /// window's project.
        /// </summary>
        internal static CanBus AddLoggerWithBus(Form view, Vehicle vehicle = null)
        {
            if (vehicle == null)
            {
                vehicle = new Vehicle("Car");
                ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            }
            var logger = new PlatformLoggerC60 { Name = "Logger" };
            vehicle.AddBoxElement(new BoxElement[] { logger }, false, -1);
            // CanBus is created through its non-public constructor.
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Any, null, new object[] { 0, true }, null);
            logger.AddBoxElement(new BoxElement[] { bus }, false, -1);
            return bus;
        }

        public void Dispose()
        {
            CmdStack.clear();
            MainWindowTests.Close(mView);
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// The shared file dialogs are private static fields of ApplicationPaths.
        /// </summary>
        internal static FileDialog Dialog(string field) =>
            (FileDialog)typeof(ApplicationPaths).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>Clicks the element's context-menu entry of that text, the file dialog answered with the path.</summary>
        internal static ModalAnswers Click(BoxElement element, string text, string path, Func<Form, bool> answer = null)
        {
            // Each modal window is offered first to the open dialog, then to the save dialog, then
            // to the test's own answer.
            var answers = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mOpenFileDlg"), path) ||
                                                   ModalAnswers.Choose(form, Dialog("mSaveFileDlg"), path) ||
                                                   (answer?.Invoke(form) ?? false));
            using (answers)
            {
                // Exactly one entry of that text must exist, or Single throws.
                var item = element.getCMItems(RibbonPageType.System).OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                item.PerformClick();
            }
            // Returned after disposal so callers can still show which windows were seen.
            return answers;
        }

        private string Cif(string channels)
        {
            string file = Path.Combine(mFolder, "Inputs.cif");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><DLSDeskCANInput><Version Major=\"1\" Minor=\"0\" /><CANInput>" +
                                    channels + "</CANInput></DLSDeskCANInput>");
            return file;
        }

        [Fact]
        public void A_cif_files_checked_channels_are_imported_into_the_can_input_in_one_undo_step()
        {
            string file = Cif("<CANInputChannel Name=\"nmot\" CanID=\"256\" Num=\"1\" Quantity=\"0.25\" Offset=\"-10\" />" +
                              "<CANInputChannel Name=\"tmot\" CanID=\"257\" Num=\"2\" />" +
                              "<CANInputChannel Name=\"pOil\" CanID=\"258\" Num=\"3\" />");
            var answers = Click(mCanIn, App.Properties.Resources.onImportToDBCFile, file, form =>
            {
                if (form.GetType().Name != "CIFChannelImportDlg")
                {
                    return false;
                }
                // the last channel is unchecked, the others are imported
                var list = (CheckedListBox)form.Controls.OfType<CheckedListBox>().Single();
                // Index 2 is pOil, the third channel.
                list.SetItemChecked(2, false);
                return ModalAnswers.Press(form, "btnDlgOK");
            });

            var channels = mCanIn.getDirectBoxElementList<ChannelCan>();
            // Imported names get "_cif" appended; the windows seen are the failure message.
            Assert.True(channels.Select(c => c.Name).SequenceEqual(new[] { "nmot_cif", "tmot_cif" }), string.Join("\n", answers.Seen));
            Assert.Equal(new uint[] { 256, 257 }, channels.Select(c => c.CanId));
            // The imported file's folder is remembered as the last DBC path.
            Assert.Equal(mFolder, ApplicationPaths.AppLastDbcFilePath);

            // One undo removing both channels shows the import was a single step.
            CmdStack.undo();
            Assert.Empty(mCanIn.getDirectBoxElementList<ChannelCan>());
        }

        [Fact]
        public void A_dbc_files_signals_all_go_into_a_c60s_can_input_within_its_message_and_channel_limits()
        {
            string file = Path.Combine(mFolder, "Car.dbc");
            // Two messages, 256 with RPM and Temp and 512 with Gear, three signals in all.
            File.WriteAllText(file, "VERSION \"\"\n\nBU_: ECU\n\nBO_ 256 Engine: 8 ECU\n SG_ RPM : 0|16@1+ (1,0) [0|16000] \"rpm\" ECU\n" +
                                    " SG_ Temp : 16|8@1+ (1,0) [0|255] \"degC\" ECU\n\nBO_ 512 Gearbox: 8 ECU\n SG_ Gear : 0|8@1+ (1,0) [0|8] \"\" ECU\n");
            var answers = Click(mCanIn, App.Properties.Resources.onImportToDBCFile, file, form =>
                form.GetType().Name == "DbcChannelImportDlg" && ModalAnswers.Press(form, "btnAddAll") && ModalAnswers.Press(form, "btnDlgOK"));

            Assert.True(mCanIn.getDirectBoxElementList<ChannelCan>().Count == 3, string.Join("\n", answers.Seen));
        }

        [Fact]
        public void A_cif_file_without_channels_is_refused_with_the_invalid_file_message()
        {
            // An empty CANInput element.
            string file = Cif("");
            var answers = Click(mCanIn, App.Properties.Resources.onImportToDBCFile, file, form => ModalAnswers.Press(form, "btnOK"));

            Assert.Contains(answers.Seen, s => s.Contains(App.Properties.Resources.strInvalidCIFFIle));
            // The channel dialog never opened.
            Assert.DoesNotContain(answers.Seen, s => s.StartsWith("CIFChannelImportDlg"));
            Assert.Empty(mCanIn.getDirectBoxElementList<ChannelCan>());
            // Nothing was recorded for undo.
            Assert.Empty(CmdStack.getUndoStringList());
        }

        [Fact]
        public void The_can_inputs_exported_to_a_dbc_file_read_back_as_the_same_signals()
        {
            // 0x100 is 256, 0x200 is 512.
            mCanIn.AddBoxElement(new BoxElement[]
            {
                new ChannelCan(false) { Name = "RPM", CanId = 0x100, DataStart = 0, DataLength = 2, Max = 16000 },
                new ChannelCan(false) { Name = "Gear", CanId = 0x200, DataStart = 2, DataLength = 1 },
            }, false, -1);
            string file = Path.Combine(mFolder, "Export.dbc");

            var answers = Click(mCanIn, App.Properties.Resources.strExportCanInToDbcFile, file);

            Assert.True(File.Exists(file), string.Join("\n", answers.Seen));
            DBCFile read = DBCFile.parse(file, out _, out _, out _);
            // Sorted, since export order is not asserted.
            Assert.Equal(new[] { "Gear", "RPM" }, read.Signals.Select(s => s.Name).OrderBy(n => n));
            var rpm = read.Signals.Single(s => s.Name == "RPM");
            Assert.Equal(0x100u, rpm.Id);
            Assert.Equal(0x200u, read.Signals.Single(s => s.Name == "Gear").Id);
        }

        [Fact]
        public void A_dbc_message_whose_signal_names_a_logger_channel_is_imported_as_a_can_output_message_sending_it()
        {
            var rpm = new ChannelCan(false) { Name = "RPM", CanId = 0x100, DataStart = 0, DataLength = 2 };
            mCanIn.AddBoxElement(new BoxElement[] { rpm }, false, -1);
            string file = Path.Combine(mFolder, "Out.dbc");
            // Message 768 carries RPM, matching the channel added above; 769's signal matches no
            // channel.
            File.WriteAllText(file, "VERSION \"\"\n\nBU_: ECU DASH\n\n" +
                                    "BO_ 768 Dash: 8 ECU\n SG_ RPM : 0|16@1+ (1,0) [0|16000] \"rpm\" DASH\n\n" +
                                    "BO_ 769 Other: 8 ECU\n SG_ Unknown : 0|8@1+ (1,0) [0|255] \"\" DASH\n");
            var canOut = mBus.getDirectBoxElement<CanOutChannelContainer>();

            // the message whose signal matches a channel is preselected; the other is not
            var answers = Click(canOut, App.Properties.Resources.strImportToCANOut, file, form =>
                form.GetType().Name == "DbcImportToCanOutDlg" && ModalAnswers.Press(form, "btnDlgOK"));

            var message = canOut.getDirectBoxElementList<CanMessage>().SingleOrDefault();
            Assert.True(message != null, string.Join("\n", answers.Seen));
            // Only 768, the preselected message, was imported.
            Assert.Equal(768u, message.getRawCANId());
            Assert.Same(rpm, message.getBoxElement<CanOutChannel>().LinkedChannel);
        }

        [Fact]
        public void A_dbc_message_ticked_in_its_import_column_is_imported_into_can_out()
        {
            string file = Path.Combine(mFolder, "Car.dbc");
            File.WriteAllText(file, "VERSION \"\"\n\nBU_: ECU DASH\n\n" +
                                    "BO_ 100 Engine: 8 ECU\n SG_ RPM : 0|16@1+ (1,0) [0|16000] \"rpm\" DASH\n SG_ Temp : 16|8@1+ (1,0) [0|255] \"C\" DASH\n\n" +
                                    "BO_ 200 Gearbox: 8 ECU\n SG_ Gear : 0|8@1+ (1,0) [0|8] \"\" DASH\n");
            var canOut = mBus.getDirectBoxElement<CanOutChannelContainer>();

            // no signal names a channel, so nothing is preselected: Engine's Import cell is clicked once,
            // OK pressed and the question about its signals without channels answered with Yes
            var answers = Click(canOut, App.Properties.Resources.strImportToCANOut, file, form =>
            {
                if (form.GetType().Name != "DbcImportToCanOutDlg")
                    return ModalAnswers.Press(form, "btnYes");
                var treeList = (global::DevExpress.XtraTreeList.TreeList)form.GetType().GetField("tlImport", Any).GetValue(form);
                var view = treeList.Controls.OfType<TreeView>().Single();
                // The first child of the first root node is Engine, the first message in the file.
                TreeNode engine = view.Nodes[0].Nodes[0];
                // Aims at the middle of the second column: its left edge is the first column's
                // width or the node's left plus 20, whichever is larger. Widths 100 and 60 with
                // left 30 give max(100, 50) + 30 = 130.
                int x = Math.Max(treeList.Columns[0].Width, engine.Bounds.Left + 20) + treeList.Columns[1].Width / 2;
                // Calls the protected click handler directly, two pixels below the node's top.
                typeof(TreeView).GetMethod("OnNodeMouseClick", Any).Invoke(view, new object[] { new TreeNodeMouseClickEventArgs(engine, MouseButtons.Left, 1, x, engine.Bounds.Top + 2) });
                // with nothing ticked OK stays disabled and the dialog is cancelled
                return form.Controls.Find("btnDlgOK", true)[0].Enabled && ModalAnswers.Press(form, "btnDlgOK");
            });

            var message = canOut.getDirectBoxElementList<CanMessage>().SingleOrDefault();
            Assert.True(message != null, string.Join("\n", answers.Seen));
            // Only Engine, id 100, was ticked.
            Assert.Equal(100u, message.getRawCANId());
        }
    }
}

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
    /// The tree's Export and Import entries (BoxElement.menuHandlerExport and menuHandlerImport): the
    /// main window's ExportDialog writes the selected elements into an export file, its import runs
    /// ImportManager on the file chosen.
    /// </summary>
    [Collection("User settings")]
    public class ExportImportTests : IDisposable
    {
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "RaceConTree" + Guid.NewGuid().ToString("N"));
        private readonly ChannelContainer mCanIn;

        public ExportImportTests()
        {
            CmdStack.clear();
            Directory.CreateDirectory(mFolder);
            // Two CAN channels in the logger's CAN input.
            mCanIn = CanImportExportTests.AddLoggerWithBus(mView).getDirectBoxElement<ChannelContainer>();
            mCanIn.AddBoxElement(new BoxElement[]
            {
                new ChannelCan(false) { Name = "RPM", CanId = 0x100, DataStart = 0, DataLength = 2 },
                new ChannelCan(false) { Name = "Gear", CanId = 0x200, DataStart = 2, DataLength = 1 },
            }, false, -1);
        }

        public void Dispose()
        {
            // The selection is static, so it is reset before later tests run.
            SelectionController.SelectedElements = new BoxElementSet();
            CmdStack.clear();
            MainWindowTests.Close(mView);
            Directory.Delete(mFolder, true);
        }

        /// <summary>Answers any of Mono's file dialogs, the program's shared ones or one of its own.</summary>
        internal static bool File(Form form, string path)
        {
            // A form without an owner field gives null here.
            var owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as FileDialog;
            return ModalAnswers.Choose(form, owner, path);
        }

        private static void Click(BoxElement element, string text)
        {
            // The menu acts on the current selection, so the element is selected first.
            var set = new BoxElementSet();
            set.Add(element, null);
            SelectionController.SelectedElements = set;
            element.getCMItems(RibbonPageType.System).OfType<ToolStripMenuItem>().Single(i => i.Text == text).PerformClick();
        }

        [Fact]
        public void The_can_inputs_export_entry_writes_the_container_with_its_channels()
        {
            string file = Path.Combine(mFolder, "Channels.rex");
            // The file dialog is answered with the path, then the export dialog closed.
            using (var answers = new ModalAnswers(form => File(form, file) || ModalAnswers.Press(form, "btnDlgClose")))
            {
                Click(mCanIn, App.Properties.Resources.strMenuExport);
                Assert.True(System.IO.File.Exists(file), string.Join("\n", answers.Seen));
            }

            // the file holds the container with its channels, as the import reads it
            var import = new ImportManager((Box)BoxElement.mBox);
            // The private overload is picked by its signature of a string and three booleans.
            object result = typeof(ImportManager).GetMethod("loadImport", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(string), typeof(bool), typeof(bool), typeof(bool) }, null).Invoke(import, new object[] { file, true, true, true });
            Assert.Equal(ImportResult.Ok, result);
            var read = import.ImportBox.getBoxElementList<ChannelContainer>().Single();
            Assert.Equal(new[] { "Gear", "RPM" }, read.getDirectBoxElementList<ChannelCan>().Select(c => c.Name).OrderBy(n => n));
        }
    }
}

using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The application menu's Save As and its list of recent projects: each project saved under a
    /// new name heads the list, and a click on an entry opens that project again.
    /// </summary>
    [Collection("User settings")]
    public class RecentFilesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder, so projects saved here never clash with
        /// earlier runs. Dispose deletes it with its contents.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "rc-recent-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The user setting is shared by the "User settings" collection. The list held at
        /// construction is assigned back in Dispose, so changes made here do not leak into other
        /// tests.
        /// </summary>
        private readonly StringCollection mMru = RcSettings.Default.MRUFiles;

        public RecentFilesTests() => Directory.CreateDirectory(mFolder);

        public void Dispose()
        {
            RcSettings.Default.MRUFiles = mMru;
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void ProjectsSavedAsNewFilesHeadTheRecentListAndAnEntryOpensItsProject()
        {
            string first = Path.Combine(mFolder, "First.rlp"), second = Path.Combine(mFolder, "Second.rlp");
            // The static dialog field is read each time a dialog shows, not once up front, so the
            // answerer gets whatever instance the application holds at that moment.
            FileDialog SaveDialog() => (FileDialog)typeof(ApplicationPaths).GetField("mSaveFileDlg", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, SaveDialog(), first));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var model = (IBoxModel)MainWindowTests.Get(view, "mModel");
                var pane = (Control)MainWindowTests.Get(view, "mruPane");
                EditItemsTests.Click(view, "btnSaveProjectAs");
                // an answerer answers each dialog form once, and the shared file dialog's form comes again
                dialogs.Dispose();
                dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, SaveDialog(), second));
                EditItemsTests.Click(view, "btnSaveProjectAs");
                Assert.True(File.Exists(first) && File.Exists(second), string.Join("\n", dialogs.Seen));
                Assert.Equal(second, model.OpenProjectFileName);
                // The newest save heads the list: Second.rlp, then First.rlp.
                Assert.Equal(new[] { second, first }, RcSettings.Default.MRUFiles.Cast<string>().Take(2));

                // the menu's entries, top down: 1 Second.rlp, 2 First.rlp
                var entries = pane.Controls.OfType<LinkLabel>().OrderBy(l => l.Top).ToList();
                Assert.Equal(new[] { "1 Second.rlp", "2 First.rlp" }, entries.Take(2).Select(l => l.Text));

                // A new project comes first, so the file name checked afterwards can only come
                // from the clicked entry.
                EditItemsTests.Click(view, "btnNewProject");
                // OnLinkClicked is protected, so it is raised through reflection with the entry's
                // first link, as a mouse click would.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(entries[1], new object[] { new LinkLabelLinkClickedEventArgs(entries[1].Links[0]) });
                Assert.Equal(first, model.OpenProjectFileName);
                // Opening a project moves it back to the head of the recent list.
                Assert.Equal(first, RcSettings.Default.MRUFiles[0]);
                Assert.StartsWith("First.rlp", view.Text);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void TheApplicationMenuShowsTheRecentProjects()
        {
            string file = Path.Combine(mFolder, "Recent.rlp");
            // The list is set before the window starts, so the menu is built from this single
            // entry.
            RcSettings.Default.MRUFiles = new StringCollection { file };
            Form view = MainWindowTests.StartMainWindow();
            var menu = (ApplicationMenu)MainWindowTests.Get(view, "applicationMenu");
            try
            {
                menu.ShowPopup(view.PointToScreen(System.Drawing.Point.Empty));
                // Pumping messages lets the popup lay out its recent pane before the entry is
                // read.
                Application.DoEvents();
                LinkLabel entry = ((Control)MainWindowTests.Get(view, "mruPane")).Controls.OfType<LinkLabel>().Single();
                Assert.Equal("1 Recent.rlp", entry.Text);
                // Being hosted in a ToolStripDropDown shows the entry sits in the open popup and
                // not in a hidden pane.
                Assert.True(entry.Visible && entry.TopLevelControl is ToolStripDropDown);
            }
            finally
            {
                // The popup is hidden before the window closes.
                menu.HidePopup();
                MainWindowTests.Close(view);
            }
        }
    }
}

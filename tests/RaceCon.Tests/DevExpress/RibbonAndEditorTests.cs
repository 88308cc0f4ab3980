using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using GardeVik;
using RaceCon.Tests.Start;
using Xunit;
using BindingFlags = System.Reflection.BindingFlags;

namespace RaceCon.Tests.DevExpress
{
    /// <summary>
    /// Program forms answering clicks and edits through the DevExpress stand-in: the main window's
    /// ribbon (started as Program.Main starts it) and the channel list's search box.
    /// </summary>
    [Collection("User settings")]
    public class RibbonAndEditorTests
    {
        [Fact]
        public void WindowItemsOfTheRibbonCloseAndShowTheirPanelsAndHideAllBringsTheLayoutBack()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var toolboxItem = (BarCheckItem)MainWindowTests.Get(view, "btnToolbox");
                var toolbox = (DockPanel)MainWindowTests.Get(view, "dpToolbox");
                bool shown = toolbox.Visibility == DockVisibility.Visible;

                // Matching the check state to the panel first gives each click a known starting
                // point, whatever the saved layout showed.
                toolboxItem.Checked = shown;
                toolboxItem.PerformClick();
                Assert.Equal(!shown, toolbox.Visibility == DockVisibility.Visible);
                toolboxItem.PerformClick();
                Assert.Equal(shown, toolbox.Visibility == DockVisibility.Visible);

                var dockManager = (DockManager)MainWindowTests.Get(view, "dockManager");
                // Taken before Hide all so the second click can be checked against it. It must not
                // be empty, or the hide step would prove nothing.
                var open = dockManager.Panels.Cast<DockPanel>().Where(p => p.Visibility == DockVisibility.Visible).ToList();
                Assert.NotEmpty(open);
                var hideAll = (BarCheckItem)MainWindowTests.Get(view, "btnHideAll");
                hideAll.PerformClick();
                Assert.DoesNotContain(dockManager.Panels.Cast<DockPanel>(), p => p.Visibility == DockVisibility.Visible);
                hideAll.PerformClick();
                // The second click of the same item brings back exactly the panels that were open,
                // in the manager's order.
                Assert.Equal(open, dockManager.Panels.Cast<DockPanel>().Where(p => p.Visibility == DockVisibility.Visible).ToList());
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void F11PressedInTheMainWindowWithItsMenusClosedOpensRaceMode()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                // Modal forms are handed to the callback instead of waiting for a user. Seen is
                // then checked for the race-mode form.
                using (var answers = new ModalAnswers(form => false))
                {
                    // the key as the form's message loop hands it over, to the project tree that has the focus
                    Control tree = view.Controls.Find("tvMain", true).First();
                    // 0x100 is WM_KEYDOWN. wParam carries the virtual key F11 and lParam is left
                    // zero.
                    var key = Message.Create(tree.Handle, 0x100, (System.IntPtr)Keys.F11, System.IntPtr.Zero);
                    // PreProcessMessage runs the key through the command-key handling of the tree
                    // and its parents, as the message loop would.
                    tree.PreProcessMessage(ref key);
                    Assert.Contains(answers.Seen, seen => seen.StartsWith("RaceModeForm"));
                }
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void TypingInTheChannelListsSearchBoxFiltersItAndTheClearButtonEmptiesIt()
        {
            const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;
            using (var form = new Form())
            {
                // As the channel combo box's drop-down fills it.
                var list = new SearchableListCtrl { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.Show();
                list.fillItemList(new List<object> { "Speed", "Throttle", "Speed rear", "Gear" }, null);
                // The search box and the list are private fields read by reflection, so renaming
                // either one breaks this test.
                var search = (ButtonEdit)typeof(SearchableListCtrl).GetField("txtSearch", Members).GetValue(list);
                var items = (ListView)typeof(SearchableListCtrl).GetField("lbItems", Members).GetValue(list);
                // The list is virtual, so its size is the number of entries left after filtering.
                Assert.Equal(4, items.VirtualListSize);
                // The clear button is disabled while the search text is empty.
                Assert.False(search.Properties.Buttons[0].Enabled);

                search.Text = "sp";
                // 'sp' matches Speed and Speed rear but not Throttle or Gear, so the match ignores
                // case.
                Assert.Equal(2, items.VirtualListSize);
                Assert.True(search.Properties.Buttons[0].Enabled);
                // the first match is selected
                Assert.Equal("Speed", items.Items[items.SelectedIndices[0]].Tag.ToString());

                search.PerformClick(search.Properties.Buttons[0]);
                Assert.Equal(string.Empty, search.Text);
                Assert.Equal(4, items.VirtualListSize);
            }
        }
    }
}

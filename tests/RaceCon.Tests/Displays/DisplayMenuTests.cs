using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;
using Menu = RaceCon.Model.Menu;
using MenuItem = RaceCon.Model.MenuItem;

namespace RaceCon.Tests.Displays
{
    /// <summary>
    /// A DDU10's display menu (UIM) as its display view opens it (DisplayViewDDU10.AddUimSheet →
    /// DisplayMenuSheet): pages and items added with the sheet's buttons, then written into the
    /// display configuration (GroupDisplay.SerializeTo → display.xml).
    /// </summary>
    [Collection("Project model")]
    public class DisplayMenuTests : IDisposable
    {
        /// <summary>
        /// CmdStack is static, so this class shares the "Project model" collection and never runs
        /// in parallel with the others.
        /// </summary>
        private readonly BoxModel mModel = new BoxModel();
        private readonly GroupDisplayDDU10 mDisplay;
        private readonly Menu mMenu;
        private readonly Form mForm = new Form();
        private readonly DisplayMenuSheet mSheet;

        public DisplayMenuTests()
        {
            CmdStack.clear();
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var ddu = new DDU10 { DLP = new MS6DeviceDescription.DLP() };
            Run(new CmdAddNode(vehicle, ddu));
            mDisplay = new GroupDisplayDDU10(ddu, DisplaySwitches.Channel);
            Run(new CmdAddNode(ddu, mDisplay));
            // Nothing in the program creates the menu; it comes with a project, built by its
            // constructor with the five input references and the top page.
            mMenu = (Menu)typeof(Menu).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                .Invoke(new object[] { "UIM" });
            Run(new CmdAddNode(mDisplay, mMenu));

            mSheet = new DisplayMenuSheet(null, mMenu) { Dock = DockStyle.Fill };
            mForm.Controls.Add(mSheet);
            // Showing the form and pumping messages gives the sheet's controls their handles and
            // runs queued events before any node is selected.
            mForm.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            mForm.Dispose();
            CmdStack.clear();
            mModel.Dispose();
        }

        private static void Run(params ICmd[] cmds) => CmdStack.add(new CmdActionList(new List<ICmd>(cmds), "test"), true);

        /// <summary>
        /// Private controls are read by field name; after a rename, GetField returns null and the
        /// test fails here.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(DisplayMenuSheet).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mSheet);

        private void Select(MenuElement element)
        {
            var tree = Field<TreeView>("tvMenuItems");
            // Only the root node and its direct children are searched, which covers the elements
            // these tests select.
            tree.SelectedNode = new[] { tree.Nodes[0] }.Concat(tree.Nodes[0].Nodes.Cast<TreeNode>()).First(n => n.Tag == element);
            Application.DoEvents();
        }

        private void Click(string button)
        {
            Field<ToolStripItem>(button).PerformClick();
            Application.DoEvents();
        }

        private XElement WriteDisplayXml()
        {
            var files = new List<IConfigurationFileBuilder.LocationInfo>();
            Assert.True(mDisplay.SerializeTo(files, false));
            string file = (string)typeof(IConfigurationFileBuilder.LocationInfo).GetField("SourceFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files.Single());
            // The temporary file is deleted even if loading it throws.
            try { return XElement.Load(file); }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Pages_and_items_added_in_the_sheet_are_written_as_the_display_menu()
        {
            MenuPage top = mMenu.getDirectBoxElement<MenuPage>();
            Select(top);
            Click("tsbAddPage");
            Click("tsbAddItem");

            MenuPage page = Assert.Single(top.ChildElements.OfType<MenuPage>());
            MenuItem item = Assert.Single(top.ChildElements.OfType<MenuItem>());

            XElement menu = WriteDisplayXml().Element("Menu");
            // num counts the pages: the top page plus the one just added, so 2.
            Assert.Equal("2", (string)menu.Attribute("num"));
            var pages = menu.Elements("MenuPage").ToList();
            Assert.Equal(new[] { top.Name, page.Name }, pages.Select(p => (string)p.Attribute("title")));
            // The top page links to the new page by its index and shows the item as a label.
            var entries = pages[0].Elements("MenuElement").ToList();
            Assert.Equal(new[] { "nav", "label" }, entries.Select(e => (string)e.Attribute("type")));
            // The top page has index 0, so a jump to the new page is "1". The new page's parent
            // attribute below is that same 0.
            Assert.Equal("1", entries[0].Elements("Var").Single(v => (string)v.Attribute("name") == "jumpto").Attribute("value").Value);
            Assert.Equal(item.Name, entries[1].Element("Var").Attribute("value").Value);
            Assert.Equal("0", (string)pages[1].Attribute("parent"));
        }

        [Fact]
        public void The_top_page_cannot_be_removed_and_an_add_is_undone()
        {
            MenuPage top = mMenu.getDirectBoxElement<MenuPage>();
            Select(top);
            // The remove button is disabled while the top page is selected.
            Assert.False(Field<ToolStripItem>("tsbRemove").Enabled);

            Click("tsbAddPage");
            Assert.Single(top.ChildElements.OfType<MenuPage>());
            // Undoing removes the page, which shows the button added it through the command stack.
            CmdStack.undo();
            Assert.Empty(top.ChildElements.OfType<MenuPage>());
        }

        [Fact]
        public void A_menu_element_selected_in_another_view_is_selected_in_the_tree()
        {
            MenuPage top = mMenu.getDirectBoxElement<MenuPage>();
            var tree = Field<TreeView>("tvMenuItems");
            // The selection is cleared first so the assert proves that ElementSelect set it.
            tree.SelectedNode = null;

            mSheet.ElementSelect(this, new BoxElementSet(top), SelectionChangeMode.New);
            Assert.Same(top, tree.SelectedNode?.Tag);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Ribbon;
using RaceCon.Common;
using RaceCon.Core.DataPanel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.ProjectTree
{
    /// <summary>
    /// The Project panel as the main window joins it: its nodes follow the model on the window's
    /// idle pass (Program's Application.Idle).
    /// </summary>
    [Collection("User settings")]
    public class ProjectViewTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test starts its own main window, and
        /// Dispose closes it.
        /// </summary>
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly IBoxModel mModel;
        private readonly ProjectViewCtrl mTree;
        private readonly TreeView mTreeView;

        public ProjectViewTests()
        {
            mModel = (IBoxModel)MainWindowTests.Get(mView, "mModel");
            mTree = (ProjectViewCtrl)MainWindowTests.Get(mView, "mCtrlProjectView");
            mTreeView = (TreeView)MainWindowTests.Get(mTree, "tvMain");
            // CmdStack is static and shared across tests. Clearing it here means an undo in a test
            // reaches only that test's commands.
            CmdStack.clear();
        }

        public void Dispose()
        {
            CmdStack.clear();
            MainWindowTests.Close(mView);
        }

        /// <summary>
        /// Reaches the non-public instance handlers by name. A wrong name makes GetMethod return
        /// null, so Invoke fails with a NullReferenceException.
        /// </summary>
        private static object Call(object owner, string method, params object[] args) =>
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);

        /// <summary>
        /// Single throws unless exactly one node carries the text, so only labels that are unique
        /// in the tree can be looked up this way.
        /// </summary>
        private TreeNode Node(string text) => Idle(mView).Single(n => n.Text == text);

        /// <summary>A right click on the node as Mono raises it: the press, then the menu's opening; the menu's items.</summary>
        private List<ToolStripItem> Menu(TreeNode node)
        {
            // A node under a collapsed parent has no bounds to click, so the whole tree is
            // expanded first.
            mTreeView.ExpandAll();
            // Aims 2 px inside the label's left edge at half its height. For bounds (40, 20, 80,
            // 16) the click lands at (42, 28).
            Point at = new Point(node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2);
            // The press comes before the opening, in the order the summary gives. The menu's items
            // are read only after both have run.
            Call(mTreeView, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y, 0));
            Call(mTreeView.ContextMenuStrip, "OnOpening", new System.ComponentModel.CancelEventArgs());
            return mTreeView.ContextMenuStrip.Items.Cast<ToolStripItem>().ToList();
        }

        /// <summary>The window's idle pass; the tree's nodes after it.</summary>
        internal static List<TreeNode> Idle(Form view)
        {
            // Runs the window's idle handler directly instead of waiting for Application.Idle, so
            // the tree has caught up with the model by the time this returns.
            view.GetType().GetMethod("onIdle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
            // The nodes are flattened with each parent before its children, so [0] is the first
            // root node.
            return All(((RaceCon.GuiLayer.ProjectViewCtrl)MainWindowTests.Get(view, "mCtrlProjectView")).Nodes).ToList();
        }

        /// <summary>
        /// Pre-order: each node, then its whole subtree. The recursion goes as deep as the tree.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        [Fact]
        public void The_tree_shows_the_new_project_an_added_device_and_an_opened_project()
        {
            Vehicle vehicle = mModel.Box.getDirectBoxElement<Vehicle>();
            // The vehicle is the first node of a new project.
            Assert.Same(vehicle, Idle(mView)[0].Tag);
            // After the vehicle come exactly these four nodes, in tree order.
            Assert.Equal(new[] { "New measurement sheet", "New measurement folder", "Sheet 1", "Sheet 2" }, Idle(mView).Skip(1).Select(n => n.Text));

            CanImportExportTests.AddLoggerWithBus(mView, vehicle);
            Assert.Contains(Idle(mView), n => n.Tag is PlatformLoggerC60 && n.Parent.Tag == vehicle);

            // A GUID in "N" form gives 32 hex digits and no hyphens, so runs never share a file
            // name.
            string file = Path.Combine(Path.GetTempPath(), "rc-tree-" + Guid.NewGuid().ToString("N") + ".rlp");
            mModel.SaveProject(file, true);
            object controller = MainWindowTests.Get(mView, "mController");
            controller.GetType().GetMethod("newProject").Invoke(controller, null);
            Assert.DoesNotContain(Idle(mView), n => n.Tag is PlatformLoggerC60);
            controller.GetType().GetMethod("open").Invoke(controller, new object[] { file });
            // The file is removed once open has read it, before the tree is checked.
            File.Delete(file);
            var opened = Idle(mView);
            Assert.Same(mModel.Box.getDirectBoxElement<Vehicle>(), opened[0].Tag);
            // The reopened logger must hang under the vehicle of the opened model, not under the
            // one that newProject replaced.
            Assert.Contains(opened, n => n.Tag is PlatformLoggerC60 logger && logger.Parent == opened[0].Tag);
        }

        [Fact]
        public void A_loggers_document_opened_as_the_logger_page_opens_it_adds_no_telemetry_for_a_logger_without_one()
        {
            var logger = CanImportExportTests.AddLoggerWithBus(mView, mModel.Box.getDirectBoxElement<Vehicle>()).Parent;
            var group = new GroupLogger();
            logger.AddBoxElement(group);
            group.AddBoxElement(new LoggingContainer());
            // the Logger page opens each visible logger's document (RibbonManager's logger handler)
            mView.GetType().GetMethod("CreateOrOpenDataLoggerDocument", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(mView, new object[] { logger });

            // Opening the document must not add a TelemetryFM40 node to the tree.
            Assert.DoesNotContain(Idle(mView), n => n.Tag is TelemetryFM40);
        }

        /// <summary>
        /// A measurement source dragged from the toolbox over the node and dropped there, as the
        /// tree takes it (its drag over sets the drop's effect); the dialogs it opens.
        /// </summary>
        private List<string> DropFromToolbox<T>(TreeNode node)
        {
            mTreeView.ExpandAll();
            // Takes the first toolbox item of type T from any category. First throws if the
            // toolbox offers none.
            var drop = new DataObject(new MeasurementSourceTBProvider().ToolDataRoot.ToolDataCategories.SelectMany(c => c.ToolDataItems).First(i => i.Item is T));
            // DragEventArgs carries screen coordinates, so the node's client point is converted
            // here.
            Point at = mTreeView.PointToScreen(new Point(node.Bounds.X + 2, node.Bounds.Y + 2));
            // The effect starts at None and only Copy is allowed. DragOver has to set the effect
            // before DragDrop reads it.
            var args = new DragEventArgs(drop, 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.None);
            Call(mTree, "tvMain_DragOver", mTreeView, args);
            // Every modal dialog the drop opens is answered with false, and its name is collected
            // in Seen.
            using (var answers = new ModalAnswers(form => false))
            {
                Call(mTree, "tvMain_DragDrop", mTreeView, args);
                // The dialog may only appear through the message loop, so this polls for at most
                // 20 × 50 ms = 1 s.
                for (int i = 0; i < 20 && answers.Seen.Count == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                return answers.Seen;
            }
        }

        [Fact]
        public void A_lap_trigger_dropped_from_the_toolbox_on_the_vehicle_node_starts_its_wizard()
        {
            CanImportExportTests.AddLoggerWithBus(mView, mModel.Box.getDirectBoxElement<Vehicle>());
            Assert.Contains(DropFromToolbox<LapTrigger>(Idle(mView)[0]), seen => seen.StartsWith("WizardLapTrigger"));
        }

        [Fact]
        public void A_lap_trigger_a_fuel_consumption_and_a_calculated_speed_dropped_on_a_loggers_node_start_their_wizards()
        {
            var logger = CanImportExportTests.AddLoggerWithBus(mView, mModel.Box.getDirectBoxElement<Vehicle>()).getParent<PlatformLoggerC60>();
            logger.BaseConfig = ECC.deserialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLSBaseConfiguration", "DLS.ecc"));
            TreeNode node = Idle(mView).Single(n => n.Tag == logger);
            Assert.Contains(DropFromToolbox<LapTrigger>(node), seen => seen.StartsWith("WizardLapTrigger"));
            Assert.Contains(DropFromToolbox<FuelConsumption>(node), seen => seen.StartsWith("WizardFuelConsumption"));
            Assert.Contains(DropFromToolbox<SpeedCalculated>(node), seen => seen.StartsWith("WizardCalculatedSpeed"));
        }

        [Fact]
        public void A_logger_selected_in_the_tree_lists_its_can_channels_in_the_data_panel()
        {
            var bus = CanImportExportTests.AddLoggerWithBus(mView, mModel.Box.getDirectBoxElement<Vehicle>());
            var channels = bus.getDirectBoxElement<ChannelContainer>();
            channels.AddBoxElement(new BoxElement[] { new ChannelCan(false) { Name = "RPM" }, new ChannelCan(false) { Name = "Speed" } }, false, -1);

            mTreeView.SelectedNode = Idle(mView).Single(n => n.Tag == bus.Parent);
            // A second idle pass lets the data panel follow the selection made after the first
            // pass.
            Idle(mView);

            var data = (DataGridView)MainWindowTests.Get(MainWindowTests.Get(mView, "mCtrlDataView"), "dgvDataView");
            // One row for each of the two channels added above.
            Assert.Equal(2, data.RowCount);
        }

        [Fact]
        public void The_measurement_pages_data_panel_lists_every_can_in_channel_of_a_logger()
        {
            var bus = CanImportExportTests.AddLoggerWithBus(mView, mModel.Box.getDirectBoxElement<Vehicle>());
            bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(new BoxElement[] { new ChannelCan(false) { Name = "RPM" }, new ChannelCan(false) { Name = "Speed" } }, false, -1);

            var ribbon = (RibbonControl)MainWindowTests.Get(mView, "rbnMain");
            ribbon.SelectedPage = ribbon.TotalPages.Single(p => p.Name == "pagCM");
            // The data panel follows the newly selected ribbon page on the idle pass.
            Idle(mView);

            object dataView = MainWindowTests.Get(mView, "mCtrlDataView");
            var listed = ((IEnumerable<DataPanelModel>)MainWindowTests.Get(dataView, "DisplayedElements"))
                .Select(m => (string)dataView.GetType().GetMethod("GetName", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dataView, new object[] { m }));
            Assert.Contains("RPM", listed);
            Assert.Contains("Speed", listed);
        }

        [Fact]
        public void A_node_selected_in_the_tree_is_the_models_selection()
        {
            TreeNode sheet = Node("Sheet 2");
            mTreeView.SelectedNode = sheet;
            // The model's selection follows SelectedNode at once, without an idle pass.
            Assert.Same(sheet.Tag, SelectionController.SelectedElements.getFirstKey());
        }

        [Fact]
        public void The_menus_open_opens_the_nodes_document()
        {
            Menu(Node("New measurement sheet")).Single(i => i.Text == App.Properties.Resources.strOpen).PerformClick();
            Assert.Contains(((TabbedView)MainWindowTests.Get(mView, "DocumentView")).Documents, d => d.GetType().Name == "MeasurementFolderContainerView");
        }

        [Fact]
        public void Windows_properties_shows_the_panel_in_the_project_panel_with_the_selection()
        {
            ((BarItem)MainWindowTests.Get(mView, "btnProperties")).PerformClick();
            var properties = (DockPanel)MainWindowTests.Get(mView, "dpProperties");
            // The properties panel is docked inside the project panel rather than floating on its
            // own.
            Assert.Same(MainWindowTests.Get(mView, "dpProject"), properties.Parent);
            Assert.True(properties.Visible);

            mTreeView.SelectedNode = Node("Sheet 1");
            // The property view picks up the new selection on the idle pass.
            Idle(mView);
            Assert.Same(mTreeView.SelectedNode.Tag, ((PropertyView)MainWindowTests.Get(mView, "mCtrlPropertyView")).SelectedObject);
        }

        [Fact]
        public void A_page_deleted_from_its_menu_leaves_the_tree_and_comes_back_on_undo()
        {
            // Sheet 1 is selected but Sheet 2 is clicked, so the delete must act on the clicked
            // node.
            mTreeView.SelectedNode = Node("Sheet 1");
            Menu(Node("Sheet 2")).Single(i => i.Text == App.Properties.Resources.strMenuDelete).PerformClick();
            Assert.DoesNotContain(Idle(mView), n => n.Text == "Sheet 2");
            CmdStack.undo();
            Assert.Contains(Idle(mView), n => n.Text == "Sheet 2");
        }

        [Fact]
        public void A_right_click_opens_the_menu_of_the_clicked_node()
        {
            mTreeView.SelectedNode = Node("Sheet 1");
            var items = Menu(Node("Sheet 2")).Select(i => i.Text).ToList();
            Assert.Contains(App.Properties.Resources.strMenuMoveUp, items);
            // Sheet 2 comes last in the new project, so its menu offers move up and no move down.
            Assert.DoesNotContain(App.Properties.Resources.strMenuMoveDown, items);
        }

        [Fact]
        public void A_label_is_drawn_whole()
        {
            TreeNode sheet = Node("New measurement sheet");
            mTreeView.ExpandAll();
            Font font = mTreeView.ContextMenuStrip.Font;
            // 1000 px wide, so a label drawn past the tree's width still lands on the bitmap.
            using (var bitmap = new Bitmap(1000, mTreeView.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(SystemColors.Window);
                Call(mTree, "tvMain_DrawNode", mTreeView, new DrawTreeNodeEventArgs(g, sheet, sheet.Bounds, TreeNodeStates.Default));
                // The rightmost column holding any pixel other than the background within the
                // node's rows. It is 0 if nothing was drawn.
                int inked = Enumerable.Range(0, bitmap.Width).Where(x => Enumerable.Range(sheet.Bounds.Y, sheet.Bounds.Height)
                    .Any(row => bitmap.GetPixel(x, row).ToArgb() != SystemColors.Window.ToArgb())).DefaultIfEmpty(0).Max();
                int firstWord = TextRenderer.MeasureText(g, "New measurement", font).Width;
                // The ink must pass the first two words. With the node at X = 40 and "New
                // measurement" 95 px wide, ink must reach beyond 135.
                Assert.True(inked > sheet.Bounds.X + firstWord, inked + " <= " + sheet.Bounds.X + " + " + firstWord);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Devices;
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
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly IBoxModel mModel;

        public ProjectViewTests()
        {
            mModel = (IBoxModel)MainWindowTests.Get(mView, "mModel");
        }

        public void Dispose() => MainWindowTests.Close(mView);

        /// <summary>The window's idle pass; the tree's nodes after it.</summary>
        internal static List<TreeNode> Idle(Form view)
        {
            view.GetType().GetMethod("onIdle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
            return All(((RaceCon.GuiLayer.ProjectViewCtrl)MainWindowTests.Get(view, "mCtrlProjectView")).Nodes).ToList();
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        [Fact]
        public void The_tree_shows_the_new_project_an_added_device_and_an_opened_project()
        {
            Vehicle vehicle = mModel.Box.getDirectBoxElement<Vehicle>();
            Assert.Same(vehicle, Idle(mView)[0].Tag);
            Assert.Equal(new[] { "New measurement sheet", "New measurement folder", "Sheet 1", "Sheet 2" }, Idle(mView).Skip(1).Select(n => n.Text));

            CanImportExportTests.AddLoggerWithBus(mView, vehicle);
            Assert.Contains(Idle(mView), n => n.Tag is PlatformLoggerC60 && n.Parent.Tag == vehicle);

            string file = Path.Combine(Path.GetTempPath(), "rc-tree-" + Guid.NewGuid().ToString("N") + ".rlp");
            mModel.SaveProject(file, true);
            object controller = MainWindowTests.Get(mView, "mController");
            controller.GetType().GetMethod("newProject").Invoke(controller, null);
            Assert.DoesNotContain(Idle(mView), n => n.Tag is PlatformLoggerC60);
            controller.GetType().GetMethod("open").Invoke(controller, new object[] { file });
            File.Delete(file);
            var opened = Idle(mView);
            Assert.Same(mModel.Box.getDirectBoxElement<Vehicle>(), opened[0].Tag);
            Assert.Contains(opened, n => n.Tag is PlatformLoggerC60 logger && logger.Parent == opened[0].Tag);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using RaceCon.GuiLayer;
using Xunit;

namespace RaceCon.Tests.DevExpress
{
    /// <summary>The main window keeps its dock layout and finds its active document tab through UIExtensions.</summary>
    public class DockLayoutTests
    {
        [Fact]
        public void SavedDockLayoutComesBackAndABrokenOneIsIgnored()
        {
            using (var form = new Form { Size = new Size(800, 600) })
            using (var manager = new DockManager())
            {
                manager.Form = form;
                var project = new DockPanel { Name = "dpProject", Dock = DockingStyle.Left, Size = new Size(220, 400) };
                var log = new DockPanel { Name = "dpLog", Dock = DockingStyle.Bottom, Size = new Size(600, 150) };
                manager.RootPanels.AddRange(new[] { project, log });
                form.Show();

                // Taken while the project panel is on the left at 220 wide and the log is shown.
                // The steps below move and widen one panel and close the other, so the restore has
                // all three to undo.
                string layout = manager.SerializeToString();
                project.Dock = DockingStyle.Right;
                project.Width = 300;
                log.Close();

                manager.DeserializeFromString(layout);
                Assert.Equal(DockingStyle.Left, project.Dock);
                Assert.Equal(220, project.Width);
                Assert.Equal(DockVisibility.Visible, log.Visibility);

                // An edited or truncated layout must not stop the start; the panels keep their place.
                manager.DeserializeFromString(layout.Substring(0, layout.Length / 2));
                // A null layout is ignored too; the assert after both calls shows that neither
                // call moved the project panel.
                manager.DeserializeFromString(null);
                Assert.Equal(DockingStyle.Left, project.Dock);
            }
        }

        [Fact]
        public void ActiveDocumentTabIsFoundBehindTheDocument()
        {
            using (var form = new Form { Size = new Size(800, 600) })
            using (var documents = new DocumentManager())
            using (var view = new TabbedView())
            {
                documents.ContainerControl = form;
                documents.View = view;
                var first = view.AddDocument(new Panel { Text = "System" });
                var second = view.AddDocument(new Panel { Text = "Logger" });
                form.Show();

                view.Controller.Activate(second);
                // Here the document asked and the active one are the same, so this check alone
                // could not tell them apart.
                Assert.Equal("Logger", second.GetDocumentTabViewInfo().Page.Text);

                // Any document of the view leads to the tab that is active now.
                view.Controller.Activate(first);
                Assert.Equal("System", second.GetDocumentTabViewInfo().Page.Text);
            }
        }
    }
}

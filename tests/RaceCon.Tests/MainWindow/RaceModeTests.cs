using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using RaceCon.Model;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The ribbon's status and race mode items in the main window as Program.Main starts it.
    /// </summary>
    [Collection("User settings")]
    public class RaceModeTests
    {
        [Fact]
        public void RaceModeShowsTheFirstFoldersSheetsAndEscapeBringsTheWindowBack()
        {
            // Both start at values no real result can have, so an answerer that never ran, or a
            // form without a tab control, fails the assertions below.
            int tabs = -1;
            string sheet = null;
            var dialogs = new ModalAnswers(form =>
            {
                var tabControl = form.Controls.OfType<XtraTabControl>().SingleOrDefault();
                tabs = tabControl?.TabPages.Count ?? -1;
                sheet = tabControl?.SelectedTabPage?.Text;
                // Escape closes race mode (KeyPreview hands the key to the form)
                form.GetType().GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
                return true;
            });
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                // The folder is read before the click, so the counts and names compared below come
                // from the project itself and not from the race mode form.
                MeasurementFolder folder = ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getVehicle()
                    .getDirectBoxElement<MeasurementFolderContainer>().getDirectBoxElement<MeasurementFolder>();
                EditItemsTests.Click(view, "btnRaceMode");

                // The message lists every dialog that was seen, so a wrong or extra form shows up
                // in the failure.
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("RaceModeForm"), string.Join("\n", dialogs.Seen));
                Assert.Equal(folder.getDirectBoxElementList<MeasurementPage>().Count, tabs);
                Assert.Equal(folder.getDirectBoxElement<MeasurementPage>().Name, sheet);
                // After Escape the main window keeps no race mode form and is visible again.
                Assert.Null(MainWindowTests.Get(view, "mRaceModeForm"));
                Assert.True(view.Visible);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void StatusItemSwitchesBetweenWorkingOfflineAndOnline()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var box = (Box)((IBoxModel)MainWindowTests.Get(view, "mModel")).Box;
                var status = (BarCheckItem)EditItemsTests.Item(view, "btnStatus");
                // The starting state is read instead of assumed. Two clicks toggle it and back, so
                // the project ends in the state it began with.
                bool offline = box.WorkOffline;

                status.PerformClick();
                Assert.Equal(!offline, box.WorkOffline);
                Assert.Equal(box.WorkOffline, status.Down);
                status.PerformClick();
                Assert.Equal(offline, box.WorkOffline);
                Assert.Equal(offline, status.Down);
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }
    }
}

using System.Windows.Forms;
using DevExpress.XtraTab;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Race mode: the measurement sheets of one folder on the whole screen, without ribbon and
    /// panels. It opens on the sheet that was active in the main window and Escape closes it.
    /// </summary>
    internal sealed class RaceModeForm : Form
    {
        private readonly MeasurementFolderView mView;
        private readonly XtraTabControl mTabs;
        private uint mIdleCounter;

        public RaceModeForm(MainView mainView, IBoxModel model, BoxElement selectedSheet, string lastNotHandledLogMessage)
        {
            Text = mainView.Text;
            Icon = mainView.Icon;
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            ShowInTaskbar = false;
            KeyPreview = true;

            // The folder of the selected sheet, or else the vehicle's first measurement folder.
            var folder = selectedSheet?.getParent<MeasurementFolder>() ??
                         ((Box)BoxElement.mBox).getVehicle()?.getDirectBoxElement<MeasurementFolderContainer>()?.getDirectBoxElement<MeasurementFolder>();
            mView = new MeasurementFolderView { BoxElement = folder, Model = model, RaceMode = true };
            if (folder != null)
            {
                var control = mView.InitializeAndGetBaseControl();
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
                mTabs = control as XtraTabControl;
                if (selectedSheet != null && mTabs != null)
                {
                    foreach (XtraTabPage tab in mTabs.TabPages)
                    {
                        if ((tab as MeassurementTabPage)?.Page == selectedSheet) mTabs.SelectedTabPage = tab;
                    }
                }
            }

            // The last error that nobody handled stays visible in race mode.
            if (!string.IsNullOrEmpty(lastNotHandledLogMessage))
            {
                Controls.Add(new Label { Dock = DockStyle.Bottom, Text = lastNotHandledLogMessage, ForeColor = System.Drawing.Color.Red, AutoSize = false, Height = 24 });
            }
        }

        /// <summary>
        /// The measurement page shown when race mode closes, or null.
        /// </summary>
        public BoxElement ActiveSheet => (mTabs?.SelectedTabPage as MeassurementTabPage)?.Page;

        /// <summary>
        /// Refreshes the shown sheets; the main window calls it on idle.
        /// </summary>
        public void onIdle()
        {
            mView.OnIdle(++mIdleCounter);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}

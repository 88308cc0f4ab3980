using System.Windows.Forms;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Options page "Workspace": how the project's elements are shown and kept while working.
    /// </summary>
    public sealed class OptionWorkspace : UserControl, IOptionView
    {
        public OptionWorkspace()
        {
            InitializeComponent();
            // The page opens showing the current settings; changes reach RcSettings only through
            // apply.
            cbShowElementIDs.Checked = RcSettings.Default.ShowElementIDs;
            cbSynchronizedTree.Checked = RcSettings.Default.SynchronizedTree;
            cbChannelTooltips.Checked = RcSettings.Default.AppShowChannelTooltipsAlways;
            cbKeepDeviceSettings.Checked = RcSettings.Default.KeepDeviceSettings;
            cbAutoStartMeasuring.Checked = RcSettings.Default.AutoStartMeasuring;
        }

        #region IOptionView

        /// <summary>
        /// Checkboxes cannot hold an invalid state, so the page can always be applied.
        /// </summary>
        bool IOptionView.canApply() => true;

        OptionRequirement IOptionView.apply()
        {
            // The settings are only assigned here; nothing in this page calls Save on them.
            RcSettings.Default.ShowElementIDs = cbShowElementIDs.Checked;
            RcSettings.Default.SynchronizedTree = cbSynchronizedTree.Checked;
            RcSettings.Default.AppShowChannelTooltipsAlways = cbChannelTooltips.Checked;
            RcSettings.Default.KeepDeviceSettings = cbKeepDeviceSettings.Checked;
            RcSettings.Default.AutoStartMeasuring = cbAutoStartMeasuring.Checked;
            return OptionRequirement.None;
        }

        #endregion

        /// <summary>
        /// Built by hand: the five checkboxes are stacked top-down in the order they are declared.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbShowElementIDs = new CheckBox { Text = "Show element IDs", AutoSize = true };
            this.cbSynchronizedTree = new CheckBox { Text = "Synchronize the element tree with the selection", AutoSize = true };
            this.cbChannelTooltips = new CheckBox { Text = "Always show channel tooltips", AutoSize = true };
            this.cbKeepDeviceSettings = new CheckBox { Text = "Keep device settings", AutoSize = true };
            this.cbAutoStartMeasuring = new CheckBox { Text = "Start measuring automatically", AutoSize = true };
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(6) };
            layout.Controls.AddRange(new Control[] { cbShowElementIDs, cbSynchronizedTree, cbChannelTooltips, cbKeepDeviceSettings, cbAutoStartMeasuring });
            this.Controls.Add(layout);
            this.Name = "OptionWorkspace";
        }

        private CheckBox cbShowElementIDs;
        private CheckBox cbSynchronizedTree;
        private CheckBox cbChannelTooltips;
        private CheckBox cbKeepDeviceSettings;
        private CheckBox cbAutoStartMeasuring;
    }
}

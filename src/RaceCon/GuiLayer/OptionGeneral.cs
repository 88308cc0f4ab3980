/*
 * Loads the general application settings from RcSettings.Default into the designer controls when
 * the control is constructed, and writes them back when apply is called through IOptionView.
 * canApply always returns true. The two notification radio buttons are enabled only while the
 * ignore checkbox is checked, both at construction and on each change of that checkbox.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;
using Common.Logging;

namespace RaceCon.GuiLayer
{
    internal sealed partial class OptionGeneral : UserControl, IOptionView
    {
        public OptionGeneral()
        {
            InitializeComponent();
            cbAllowMultipleInstances.Checked = RcSettings.Default.AppAllowMultipleInstances;
            cbMeasMode.Checked = RcSettings.Default.UserInterfaceExpert;

            cbStartAction.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(AppStartAction)));
            // The stored integer is used directly as the list index, so it must lie within the
            // description array of AppStartAction; WinForms throws for an index outside the items
            // other than -1.
            cbStartAction.SelectedIndex = RcSettings.Default.AppStartupAction;

            cbEmergencyAction.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(AppStartQuestionOnEmergency)));
            cbEmergencyAction.SelectedIndex = RcSettings.Default.AppStartupActionEmergency;

            chkIgnore.Checked = RcSettings.Default.NCIgnore;
            pnlIgnoreTemp.InfoIcon = App.Properties.Resources.info;
            pnlIgnoreTemp.Text = App.Properties.Resources.strNCIgnoreTempHint;
            rdbIgnoreTemp.Checked = RcSettings.Default.NCIgnoreTemp;
            pnlIgnorePerm.InfoIcon = App.Properties.Resources.info;
            pnlIgnorePerm.Text = App.Properties.Resources.strNCIgnorePermHint;
            // Both radio buttons mirror the single NCIgnoreTemp flag, and apply stores only the
            // temporary one.
            rdbIgnorePerm.Checked = !RcSettings.Default.NCIgnoreTemp;

            rdbIgnoreTemp.Enabled = rdbIgnorePerm.Enabled = chkIgnore.Checked;
            chkMiniDump.Checked = RcSettings.Default.CreateMemorydumpOnCrash;
            // LogDepth is stored one below the list index: -1 selects Debug, 0 Info, 2 Error.
            this.cmbLogLevel.SelectedIndex = RcSettings.Default.LogDepth + 1;

            chkEnableAPI.Checked = RcSettings.Default.EnableAPI;
            // The hidden checkbox still loads and saves EnableAPI, so the stored value is written
            // back unchanged.
            chkEnableAPI.Visible = false;
            toolTip.SetToolTip(chkEnableAPI, App.Properties.Resources.strTTAPI);
        }

        #region IOptionView implementation
        bool IOptionView.canApply()
        {
            return true;
        }

        OptionRequirement IOptionView.apply()
        {
            RcSettings.Default.UserInterfaceExpert = cbMeasMode.Checked;
            RcSettings.Default.AppAllowMultipleInstances = cbAllowMultipleInstances.Checked;
            RcSettings.Default.AppStartupAction = cbStartAction.SelectedIndex;
            RcSettings.Default.AppStartupActionEmergency = cbEmergencyAction.SelectedIndex;

            // Saved even while the radio buttons are disabled, so the choice survives turning
            // ignore off.
            RcSettings.Default.NCIgnoreTemp = rdbIgnoreTemp.Checked;
            RcSettings.Default.NCIgnore = chkIgnore.Checked;
            RcSettings.Default.CreateMemorydumpOnCrash = chkMiniDump.Checked;
            RcSettings.Default.EnableAPI = chkEnableAPI.Checked;

            // Logging is reconfigured only on a real change; choosing Info stores depth 0.
            if (RcSettings.Default.LogDepth != cmbLogLevel.SelectedIndex - 1)
            {
                RcSettings.Default.LogDepth = cmbLogLevel.SelectedIndex - 1;
                LogConfiguration.ReconfigureLog4NetLogging(cmbLogLevel.SelectedIndex - 1);
            }

            return OptionRequirement.None;
        }

        #endregion

        private void chkIgnore_CheckedChanged(object sender, EventArgs e)
        {
            rdbIgnoreTemp.Enabled = rdbIgnorePerm.Enabled = chkIgnore.Checked;
        }
    }
}

/*
 * Shows the general application options: the constructor loads RcSettings.Default into the
 * controls, and apply writes them back. canApply always returns true and reset does nothing.
 * Several combo boxes keep their selection as a plain index, so the item order must match the
 * stored integers. The Ignore check box enables the two notification radio buttons, both in the
 * constructor and in its CheckedChanged handler.
 */
using Common;
using Common.Logging;
using RaceCon.Common;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class OptionGeneral : UserControl
        , IOptionView
    {
        public OptionGeneral()
        {
            // Creates the controls and wires chkIgnore_CheckedChanged, so all controls exist
            // before the settings below are assigned to them.
            InitializeComponent();

            //verhindert Ausführung im Designer
            if (DesignMode)
            {
                return;
            }

            //Anwendungs-Controls initialisieren
            //--------------------------------------------------
            this.cbAllowMultipleInstances.Checked = RcSettings.Default.AppAllowMultipleInstances;

            //Benutzer-Controls initialisieren
            //--------------------------------------------------
            this.cbMeasMode.Checked = RcSettings.Default.UserInterfaceExpert;

            //Projekt-Controls initialisieren
            //--------------------------------------------------
            this.cbStartAction.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(AppStartAction)));
            // The stored integer is used directly as a position in the description list, and the
            // combo box rejects a value outside that list's range.
            this.cbStartAction.SelectedIndex = RcSettings.Default.AppStartupAction;

            this.cbEmergencyProjectAction.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(AppStartQuestionOnEmergency)));
            this.cbEmergencyProjectAction.SelectedIndex = RcSettings.Default.AppStartupActionEmergency;

            // notification & Ignore Tab
            this.chkIgnore.Checked = RcSettings.Default.NCIgnore;
            this.pnlIgnoreTempHint.InfoIcon = App.Properties.Resources.info;
            this.pnlIgnoreTempHint.Text = App.Properties.Resources.strNCIgnoreTempHint;
            this.rdbNCIgnoreTemp.Checked = RcSettings.Default.NCIgnoreTemp;
            this.pnlIgnorePermHint.InfoIcon = App.Properties.Resources.info;
            this.pnlIgnorePermHint.Text = App.Properties.Resources.strNCIgnorePermHint;
            // Only NCIgnoreTemp is stored, and the permanent choice is its negation, so exactly
            // one of the two radio buttons starts checked.
            this.rdbNCIgnorePerm.Checked = !RcSettings.Default.NCIgnoreTemp;

            // Setting chkIgnore.Checked to false when it is already false raises no CheckedChanged
            // event, so the radio buttons are enabled or disabled here explicitly.
            this.rdbNCIgnoreTemp.Enabled = this.rdbNCIgnorePerm.Enabled = this.chkIgnore.Checked;

            // Create Memory dump if RaceCon crashes
            this.chkMiniDump.Checked = RcSettings.Default.CreateMemorydumpOnCrash;

            // The list holds Debug, Info, Warning and Error at indices 0 to 3, while LogDepth runs
            // one lower, from -1 to 2; for example, LogDepth 1 selects index 2, Warning.
            this.cmbLogLevel.SelectedIndex = RcSettings.Default.LogDepth + 1;
        }

        #region IOptionView-Member

        /// <summary>
        /// Liefert true, wenn die Einstellungen in der Komponente korrekt sind
        /// </summary>
        /// <returns></returns>
        public bool canApply()
        {
            //bei Plausibilitätsfehlern müssen die entsprechenden Routinen Messageboxen
            //zur Fehlermeldung anzeigen

            return true;
        }

        /// <summary>
        /// sitzt den aktuellen Inhalt der Eingabemaske in die entsprechenden
        /// Applikationsdaten
        /// </summary>
        public void apply()
        {
            RcSettings.Default.UserInterfaceExpert = this.cbMeasMode.Checked;

            //Anwendungs-Daten setzen
            //--------------------------------------------------
            RcSettings.Default.AppAllowMultipleInstances = this.cbAllowMultipleInstances.Checked;

            //Projekt-Daten setzen
            //--------------------------------------------------
            RcSettings.Default.AppStartupAction = this.cbStartAction.SelectedIndex;
            RcSettings.Default.AppStartupActionEmergency = this.cbEmergencyProjectAction.SelectedIndex;

            // setting notification
            RcSettings.Default.NCIgnoreTemp = this.rdbNCIgnoreTemp.Checked;
            // NCIgnoreTemp is saved even when Ignore is unchecked, so the last radio choice
            // reappears the next time the page is built.
            RcSettings.Default.NCIgnore = this.chkIgnore.Checked;

            // create memory dump
            RcSettings.Default.CreateMemorydumpOnCrash = this.chkMiniDump.Checked;

            // Logging is reconfigured only when the chosen level differs from the stored one;
            // choosing Error (index 3) stores and applies 2.
            if (RcSettings.Default.LogDepth != this.cmbLogLevel.SelectedIndex - 1) {
                RcSettings.Default.LogDepth = this.cmbLogLevel.SelectedIndex - 1;
                LogConfiguration.ReconfigureLog4NetLogging(this.cmbLogLevel.SelectedIndex - 1);
            }
        }

        /// <summary>
        /// liest die entsprechenden Daten wieder in die Eingabemaske
        /// (laut Constructor oder innerhalb des Frameworks)
        /// </summary>
        public void reset()
        {
        }

        #endregion IOptionView-Member

        #region Discription: IgnoreEvents

        private void chkIgnore_CheckedChanged(object sender, EventArgs e)
        {
            // Makes both radio buttons usable only while Ignore is checked; their checked state
            // stays as it was.
            this.rdbNCIgnoreTemp.Enabled = this.rdbNCIgnorePerm.Enabled = this.chkIgnore.Checked;
        }

        #endregion Discription: IgnoreEvents

    } // END OptionGeneral
}

/*
 * Shows the logger options. The constructor loads the sampling rate unit, the overwrite prompt,
 * the telemetry name-conflict default and the pin diagnosis limits from RcSettings.Default, and
 * apply writes them back. canApply always returns true and reset does nothing. The name-conflict
 * setting is stored as a DialogResult value and is converted to and from a combo box position by
 * two mirrored switches, which must stay in step with the three item texts set in the designer.
 */
using Common;
using RaceCon.Common;
using RaceCon.Model;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class OptionLogger : UserControl
        , IOptionView
    {
        public OptionLogger()
        {
            InitializeComponent();

            //verhindert Ausführung im Designer
            if (DesignMode)
            {
                return;
            }

            this.cmbSamplingRateUnit.Items.AddRange(
                EnumDesc.GetDescriptionArray(typeof(RateUnitTypes))
                );
            // The stored byte is used directly as a position in the RateUnitTypes description
            // list.
            this.cmbSamplingRateUnit.SelectedIndex = RcSettings.Default.SamplingRateUnit;
            this.PromptBeforeOverwritingMeasurementData.Checked = RcSettings.Default.AskOverwriteMeasurements;
            // Yes selects index 1 (append the device name), No selects index 2 (do not append),
            // and any other stored value, including None, selects index 0 (ask every time).
            switch ((DialogResult)(RcSettings.Default.TelemetryChannelNameConflictDefaultTask))
            {
                case DialogResult.Yes:
                    this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 1;
                    break;

                case DialogResult.No:
                    this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 2;
                    break;

                default:
                    this.cmdTelemetryNameConflictDefaultTask.SelectedIndex = 0;
                    break;
            }


            // The limits are widened to -5000..5000 before the stored values are assigned, so that
            // any stored value in that range can be shown.
            this.nudDiagRangeMin.Minimum = this.nudDiagRangeMax.Minimum = -5000;
            this.nudDiagRangeMin.Maximum = this.nudDiagRangeMax.Maximum = 5000;

            // The values are in millivolts, as the designer labels show.
            this.nudDiagRangeMin.Value = RcSettings.Default.DiagMonRangeMin;
            this.nudDiagRangeMax.Value = RcSettings.Default.DiagMonRangeMax;
        }

        #region IOptionView-Member

        /// <summary>
        /// Liefert true, wenn die Einstellungen in der Komponente korrekt sind
        /// </summary>
        /// <returns></returns>
        public bool canApply()
        {
            //bei Plausibilitätsfehlern müssen die entsprechenden Routinen Meldungen
            //zur Fehlermeldung ausgeben

            return true;
        }

        /// <summary>
        /// sitzt den aktuellen Inhalt der Eingabemaske in die entsprechenden
        /// Applikationsdaten
        /// </summary>
        public void apply()
        {
            RcSettings.Default.SamplingRateUnit = (byte)this.cmbSamplingRateUnit.SelectedIndex;

            // save Pin Diag Range settings
            RcSettings.Default.DiagMonRangeMin = (int)this.nudDiagRangeMin.Value;
            // The decimal values are cast to int, which drops any fractional part.
            RcSettings.Default.DiagMonRangeMax = (int)this.nudDiagRangeMax.Value;

            // Mirrors the constructor's switch: index 1 stores Yes and index 2 stores No. Index 0
            // stores None, which the constructor maps back to index 0.
            switch (this.cmdTelemetryNameConflictDefaultTask.SelectedIndex)
            {
                case 1:
                    RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (byte)DialogResult.Yes;
                    break;

                case 2:
                    RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (byte)DialogResult.No;
                    break;

                default:
                    RcSettings.Default.TelemetryChannelNameConflictDefaultTask = (byte)DialogResult.None;
                    break;
            }
            RcSettings.Default.AskOverwriteMeasurements = this.PromptBeforeOverwritingMeasurementData.Checked;
        }

        /// <summary>
        /// liest die entsprechenden Daten wieder in die Eingabemaske
        /// (laut Constructor oder innerhalb des Frameworks)
        /// </summary>
        public void reset()
        {
        }

        #endregion IOptionView-Member
    } // END OptionLogger
}

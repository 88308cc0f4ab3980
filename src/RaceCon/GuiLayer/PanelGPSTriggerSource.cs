/*
 * Wizard panel that edits a GPS trigger setup: OnLoad copies the wizard data into the controls,
 * and BeforePanelLeave copies the edited values back into the same wizard arrays. The correction
 * factor box takes its range and decimal count from a platform characteristic. The sheet list
 * comes from the vehicle that owns the device. Each detection range and each GPS position gets one
 * grid row, so row i always maps back to array element i. Both grids share one paste handler that
 * fills selected numeric cells from tab-separated clipboard lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using static RaceCon.Model.Signals.Transformations.GpsTriggerMain;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    internal sealed partial class PanelGPSTriggerSource : PanelWizardBase
    {
        #region Constructors

        public PanelGPSTriggerSource()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The as-cast yields null when WizardData is another type, and every member use below
        /// would then throw.
        /// </summary>
        private GPSTriggerSourceWizardData Wizard
        {
            get { return WizardData as GPSTriggerSourceWizardData; }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Clipboard line n goes to the nth row from the first selected row, stopping at the last
        /// selected row; lines or rows left over are ignored. For example, three lines pasted over
        /// selected rows 2 to 3 fill only those two rows.
        /// </summary>
        private void Dgv_OnPasteFromClipboard(object sender, PasteFromClipboardEventArgs e)
        {
            var currentDgv = (MSRCopyPasteDataGrid)sender;

            var lines = e.Lines;

            var rowIndex = currentDgv.GetfirstSelectedCellRowIndex();
            var lastRowIndex = currentDgv.GetLastSelectedCellRowIndex(rowIndex);
            var lineIndex = 0;

            while (lineIndex < lines.Count && rowIndex <= lastRowIndex)
            {
                var row = currentDgv.Rows[rowIndex++];
                var values = lines[lineIndex++].Split(new[] { '\t' });

                // A line with an empty first field leaves its row untouched but still uses up that
                // row.
                if (values.Length >= 1 && !string.IsNullOrEmpty(values[0]))
                {
                    var columnIndex = 0;
                    var count = 0;

                    // Only selected, writable cells take fields, left to right. With only
                    // Longitude and Detection range selected, the line "12.5\t300" sets 12.5 and
                    // 300. The read-only Unit column never takes a field. A field that fails to
                    // parse is still used up, and its cell keeps its old value.
                    while (columnIndex < row.Cells.Count && count < values.Length)
                    {
                        var cell = row.Cells[columnIndex++];
                        if (cell.Selected && !cell.ReadOnly)
                        {
                            if (Parsers.TryParse(values[count++], out double fval))
                            {
                                cell.Value = fval;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The arrays are overwritten in place by row index, relying on OnLoad having built exactly
        /// one row per element.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            Wizard.FudgeFactor = (float)nudFudgeFactor.Value;
            Wizard.MeasSheet = cmbMeasurementSheet.Text;

            for (int i = 0; i < dgvDetectionRange.RowCount; i++)
                Wizard.MacroDetectionRange[i] = float.Parse(dgvDetectionRange.Rows[i].Cells[0].Value.ToString());

            for (int i = 0; i < dgvGpsPositions.RowCount; i++)
            {
                var row = dgvGpsPositions.Rows[i];
                var index = 0;

                // Cell order latitude, longitude, range must match the column order that OnLoad
                // builds.
                Wizard.Parameters[i] = new Parameter
                {
                    Latitude = double.Parse(row.Cells[index++].Value.ToString()),
                    Longitude = double.Parse(row.Cells[index++].Value.ToString()),
                    DetRange = float.Parse(row.Cells[index++].Value.ToString()),
                };
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var wizard = Wizard;

            // Get selected platform and prefix.
            var platform = (Platform)wizard.Device;
            // The prefix from the measurement source's evaluation module selects the
            // characteristic, e.g. prefix followed by FUDGE_FACT.
            var prefix = MeasurementSourceBase.getPrefix(wizard.MeasSource.getEvaluationModule(platform, null));

            // Get Fudge Factor parameter.
            var fudgeFactorParameter = platform.getA2LCharacteristic($"{prefix}FUDGE_FACT");

            // Initialize NumericUpDown.
            nudFudgeFactor.SetValueIntoRange(wizard.FudgeFactor, fudgeFactorParameter.Min, fudgeFactorParameter.Max,
                (int)Conversion.getDecimalCountFromFormat(fudgeFactorParameter.Format));

            // Get vehicle.
            var vehicle = wizard.Device.getParent<Vehicle>();

            cmbMeasurementSheet.Items.AddRange(vehicle.GetMeasSheetNamesList().ToArray());
            // With no measurement source, the null-conditional yields null and no sheet is
            // selected.
            cmbMeasurementSheet.SelectedItem = (wizard.MeasSource)?.MeasSheet;

            // Detection ranges
            var detectRows = new DataGridViewRow[wizard.MacroDetectionRange.Length];

            for (var i = 0; i < wizard.MacroDetectionRange.Length; i++)
            {
                var row = detectRows[i] = new DataGridViewRow();
                // Ranges use 2 decimals and a minimum of 0; the second cell holds only the unit
                // text.
                row.Cells.Add(new DataGridViewNumericBoxCell
                {
                    DecimalPlaces = 2,
                    Minimum = 0,
                    Value = wizard.MacroDetectionRange[i],
                });
                row.Cells.Add(new DataGridViewTextBoxCell
                {
                    Value = "m",
                });
            }

            dgvDetectionRange.Rows.AddRange(detectRows);


            var rows = new DataGridViewRow[wizard.Parameters.Length];

            for (var i = 0; i < wizard.Parameters.Length; i++)
            {
                var parameter = wizard.Parameters[i];
                var row = rows[i] = new DataGridViewRow();
                // Latitude is bounded to ±90 and longitude to ±180, both in decimal degrees with 8
                // places.
                row.Cells.Add(new DataGridViewNumericBoxCell
                {
                    DecimalPlaces = 8,
                    Minimum = -90,
                    Maximum = 90,
                    Value = parameter.Latitude,
                });
                row.Cells.Add(new DataGridViewNumericBoxCell
                {
                    DecimalPlaces = 8,
                    Minimum = -180,
                    Maximum = 180,
                    Value = parameter.Longitude,
                });
                row.Cells.Add(new DataGridViewNumericBoxCell
                {
                    DecimalPlaces = 2,
                    Value = parameter.DetRange,
                });
            }

            dgvGpsPositions.Rows.AddRange(rows);
        }

        #endregion

        private const int DdDecimals = 8;
        private const int LenDecimals = 2;
    }
}

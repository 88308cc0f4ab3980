using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Lists the points of a multipoint adjustment; "Calibrate" on a point has the platform take
    /// the sensor's present raw value as that point's.
    /// </summary>
    public sealed class MultipointAdjCalibrationDlg : DialogForm
    {
        private readonly MultipointAdjSource mSource;
        private readonly string mPointValueFormat;
        private readonly DataGridView dgvPoints = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        /// <summary>
        /// Raised after a point was calibrated (false) so that the caller reads the calibration
        /// values again and redraws its chart.
        /// </summary>
        public event Action<bool> SetChartPoint;

        public MultipointAdjCalibrationDlg(Form owner, string pointValueFormat, MultipointAdjSource source)
        {
            mSource = source;
            // A null or empty format falls back to "F2", two decimals, so 3.14159 shows as "3.14".
            mPointValueFormat = string.IsNullOrEmpty(pointValueFormat) ? "F2" : pointValueFormat;
            Owner = owner;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 360);
            Buttons = ButtonsType.Close;
            HeaderText = App.Properties.Resources.strMpAdjustment + " - " + source?.Name;
            HeaderImage = source?.getImageSmall3D();

            dgvPoints.Columns.Add("colPoint", "#");
            dgvPoints.Columns.Add("colValue", App.Properties.Resources.strValue);
            dgvPoints.Columns.Add(new DataGridViewButtonColumn { Name = "colCalibrate", Text = "Calibrate", UseColumnTextForButtonValue = true });
            dgvPoints.CellContentClick += dgvPoints_CellContentClick;
            Controls.Add(dgvPoints);
            // Brought to front so the grid is docked last and fills only the space the form's
            // other docked controls leave.
            dgvPoints.BringToFront();

            updateCells();
        }

        /// <summary>Shows the points as the adjustment holds them now.</summary>
        public void updateCells()
        {
            var points = mSource?.getAdjustmentPoints();
            // Rows are cleared before the null test so that a source without points shows an empty
            // list, not the previous rows.
            dgvPoints.Rows.Clear();
            if (points == null)
            {
                return;
            }
            for (int i = 0; i < points.Count; i++)
            {
                // The row index is the point index passed to plStartCalibrationOnPoint; only the
                // shown number counts from 1.
                dgvPoints.Rows.Add((i + 1).ToString(CultureInfo.CurrentCulture), points[i].ToString(mPointValueFormat, CultureInfo.CurrentCulture));
            }
        }

        private void dgvPoints_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, and CellContentClick fires for every column, so
            // only a button cell in a data row calibrates.
            if (e.RowIndex < 0 || dgvPoints.Columns[e.ColumnIndex].Name != "colCalibrate")
            {
                return;
            }
            // A protected source is never asked to calibrate; both refusal and a failed start are
            // logged as a calibration failure.
            if (mSource.IsProtected(true) || !mSource.plStartCalibrationOnPoint(e.RowIndex))
            {
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strSensorCalibrationFailed, mSource);
                return;
            }
            // The event is raised only on success. The grid itself is not refreshed here; it shows
            // new values only when updateCells runs again.
            SetChartPoint?.Invoke(false);
        }
    }
}

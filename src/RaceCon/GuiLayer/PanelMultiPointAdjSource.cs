/*
 * Edits the point values of a multipoint adjustment, plus the unit they are measured in, inside a
 * wizard panel. InitPanel copies the wizard data's points into mAdjustmentPoints, which is bound
 * to the grid through bsAdjustmentPoints. That list is the working copy until BeforePanelLeave
 * writes it back. Choosing a unit group refills the unit list, and choosing a unit retitles the
 * grid column and the graph's Y axis. Each change of count, value or unit redraws the ZedGraph
 * plot of point index against value. wantToCancel compares the working copy with a baseline before
 * allowing the panel to be discarded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals;
using TaskDialog = RaceCon.GuiLayer.TaskDialog;

using ZedGraph;
using RaceCon.Model.Signals.Transformations;
using GardeVik;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer
{
    internal sealed partial class PanelMultiPointAdjSource : PanelWizardBase
    {
        public PanelMultiPointAdjSource()
        {
            InitializeComponent();

            dgvAdjustmentPoints.Tag = typeof(RaceCon.Model.Signals.Transformations.AdjustmentCurve);
        }

        public override void InitPanel()
        {
            // The base call runs first, so the wizard data read below is in place before this
            // method uses it.
            base.InitPanel();

            string title = App.Properties.Resources.strMultiPointAdjXAxisUnit;
            string unitName = this.MultipointAdjSourceWizardData.Unit.Name;

            int numOfPointsToPick = this.MultipointAdjSourceWizardData.AdjustmentPoints.Count;

            cmbYAxisUnitGroup.Items.Clear();
            cmbYAxisUnitGroup.Items.AddRange(Common.Units.getSortedUnitGroups());

            // The working list is cleared and refilled, so calling InitPanel again never
            // duplicates points.
            mAdjustmentPoints.Clear();

            foreach (double value in this.MultipointAdjSourceWizardData.AdjustmentPoints)
            {
                mAdjustmentPoints.Add(new DoubleWrapper(value));
            }

            // The list is bound before the selections below are set, because setting
            // cmbAdjustmentType's index runs its handler, which resizes this bound list.
            this.bsAdjustmentPoints.DataSource = this.mAdjustmentPoints;

            this.formatColumn();

            // The designer sets both minimums to 0; they are raised here at run time so neither
            // side of the split can shrink below 180 pixels.
            this.scMain.Panel1MinSize = this.scMain.Panel2MinSize = 180;

            this.zedGraph.Font = this.Font;
            this.zedGraph.GraphPane.Title.Text = String.Empty;
            this.zedGraph.GraphPane.XAxis.Title.Text = title;
            this.zedGraph.GraphPane.YAxis.Title.Text = unitName;
            this.zedGraph.GraphPane.XAxis.MajorGrid.IsVisible
                = this.zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            this.zedGraph.GraphPane.XAxis.MajorGrid.Color
                = this.zedGraph.GraphPane.YAxis.MajorGrid.Color
                = Color.Gray;

            // The group must be set before the unit: its handler refills cmbYAxisUnit and picks
            // the group's default unit, which the next line then replaces with the stored unit.
            cmbYAxisUnitGroup.SelectedItem = this.MultipointAdjSourceWizardData.UnitGroup;
            cmbYAxisUnit.SelectedItem = this.MultipointAdjSourceWizardData.Unit;
            // Maps the point count to the combo index: 2 gives 0, 4 gives 1, 6 gives 2. An odd
            // count rounds down, so 3 points gives index 0, and the handler then trims the list to
            // 2.
            cmbAdjustmentType.SelectedIndex = (numOfPointsToPick / 2) - 1;

            this.dgvAdjustmentPoints.DataSource = this.bsAdjustmentPoints;
            // Set after the unit selection, which already wrote the selected unit's text here, so
            // the header ends up showing the wizard data unit's Name.
            this.dgvAdjustmentPoints.Columns[0].HeaderText = unitName;

            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// Runs for every leave action and copies the unit group, the unit and all grid values back
        /// into the wizard data, replacing the stored points rather than merging them.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            this.MultipointAdjSourceWizardData.UnitGroup = cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            this.MultipointAdjSourceWizardData.Unit = cmbYAxisUnit.SelectedItem as Unit;

            this.MultipointAdjSourceWizardData.AdjustmentPoints.Clear();

            foreach (DoubleWrapper value in this.bsAdjustmentPoints.DataSource as List<DoubleWrapper>)
            {
                this.MultipointAdjSourceWizardData.AdjustmentPoints.Add(value.Value);
            }
        }

        public override bool IsInputValid(LeaveAction action)
        {
            // No panel-level check is made; malformed numbers are already stopped cell by cell in
            // dgvAdjustmentPoints_CellValidating.
            return true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape during a cell edit is handled here and returns true, so the key is not passed
            // to the base class. CancelEdit throws away the typed text before EndEdit leaves edit
            // mode.
            if ((keyData == Keys.Escape) && dgvAdjustmentPoints.IsCurrentCellInEditMode)
            {
                this.dgvAdjustmentPoints.CancelEdit();
                this.dgvAdjustmentPoints.EndEdit();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Work around for a small drawing bug on 120 dpi. When creating the dialog, it uses the design resolution
            // (96 dpi presumably), but the displayed size is calculated based on the current system dpi setting (120).
            // This it causes a divergence between the shown width of the column header and its size, clipping off part
            // of the header text.
            this.dgvAdjustmentPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.setRowNumbers();
        }

        internal MultipointAdjSourceWizardData MultipointAdjSourceWizardData
        {
            // Yields null when WizardData is not a MultipointAdjSourceWizardData.
            get { return this.WizardData as MultipointAdjSourceWizardData;}
        }

#region Event handlers
        private void cmbYAxisUnitGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            UnitGroup selectedUnitGroup = cmbYAxisUnitGroup.SelectedItem as RaceCon.Common.ECC.UnitGroup;
            Unit defaultUnit = selectedUnitGroup.getDefaultUnit();

            // Clearing the items also raises cmbYAxisUnit's SelectedIndexChanged with no selected
            // item, which is why that handler returns early on null.
            cmbYAxisUnit.Items.Clear();

            foreach (KeyValuePair<int, Unit> kvpUnit in selectedUnitGroup.UnitsDict)
            {
                // cmbYAxisUnit is Sorted, so the units appear in text order no matter what order
                // UnitsDict enumerates them in.
                cmbYAxisUnit.Items.Add(kvpUnit.Value);
            }

            cmbYAxisUnit.SelectedItem = defaultUnit;
        }

        private void cmbYAxisUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbYAxisUnit.SelectedItem == null)
            {
                return;
            }

            this.updateYAxisUnit();
            this.drawZedGraph();
        }

        private void cmbAdjustmentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0, 1 or 2 maps to 2, 4 or 6 points.
            int numOfPointsToPick = (cmbAdjustmentType.SelectedIndex + 1) * 2;

            if (numOfPointsToPick == bsAdjustmentPoints.Count)
            {
                return;
            }

            // Growing appends 0.0 entries at the end and shrinking removes from the end. Going
            // from 2 to 6 adds four zeros; going from 6 to 4 drops the last two values.
            if (numOfPointsToPick > bsAdjustmentPoints.Count)
            {
                while (numOfPointsToPick > bsAdjustmentPoints.Count)
                {
                    bsAdjustmentPoints.Add(new DoubleWrapper(0.0));
                }
            }
            else
            {
                while (numOfPointsToPick < bsAdjustmentPoints.Count)
                {
                    bsAdjustmentPoints.RemoveAt(bsAdjustmentPoints.Count - 1);
                }
            }

            this.setRowNumbers();
            this.drawZedGraph();
        }

        private void dgvAdjustmentPoints_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Checks only while an editor is open. double.Parse uses the current culture, so the
            // decimal separator follows the user's settings.
            if (dgvAdjustmentPoints.EditingControl != null)
            {
                try
                {
                    double.Parse(e.FormattedValue.ToString());
                }
                catch (Exception)
                {
                    errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;

                    errTip.Show("You have to enter a floating point number! (Press ESC to cancel)",
                        dgvAdjustmentPoints.EditingControl,
                        dgvAdjustmentPoints.EditingControl.Left,
                        dgvAdjustmentPoints.EditingControl.Bottom);

                    // Cancelling keeps focus in the cell until a number is entered or Escape is
                    // pressed (see ProcessCmdKey).
                    e.Cancel = true;
                }
            }
        }

        private void dgvAdjustmentPoints_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            errTip.RemoveAll();
            // Reformatting runs after each edit, so a newly entered value with more decimals
            // widens the display precision of the whole column.
            this.formatColumn();
            this.setRowNumbers();
            this.drawZedGraph();
        }
#endregion

#region Helper methods
        private void drawZedGraph()
        {
            GraphPane gp = this.zedGraph.GraphPane;
            List<DoubleWrapper> values = bsAdjustmentPoints.DataSource as List<DoubleWrapper>;

            gp.CurveList.Clear();

            if (values != null)
            {
                PointPairList ppl = new PointPairList();

                for (int i = 0; i < values.Count; i++)
                {
                    // X is the 1-based row number, matching the row headers. Y is rounded to 8
                    // decimal places for plotting only; the stored value stays unchanged.
                    ppl.Add(new PointPair(i + 1, Conversion.round(values[i].Value, 8)));
                }

                gp.AddCurve("", ppl, Color.Red, SymbolType.Circle);

                // With half a unit of margin on each side, 4 points sit at x = 1 to 4 on an axis
                // from 0.5 to 4.5, so no point lies on the frame edge. The step of 1 with format
                // f0 labels only whole indices.
                gp.XAxis.Scale.Min = 0.5;
                gp.XAxis.Scale.Max = values.Count + 0.5;
                gp.XAxis.Scale.MinorStep = 1.0;
                gp.XAxis.Scale.MajorStep = 1.0;
                gp.XAxis.Scale.Format = "f0";
            }

            // AxisChange recalculates the scales after the curve changes; Refresh then repaints
            // the control.
            this.zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }

        private void updateYAxisUnit()
        {
            this.dgvAdjustmentPoints.Columns[0].HeaderText = cmbYAxisUnit.SelectedItem.ToString();
            this.zedGraph.GraphPane.YAxis.Title.Text = cmbYAxisUnit.SelectedItem.ToString();
        }

        private void setRowNumbers()
        {
            // Bounded by both counts, so rows that exist only in the binding source or only in the
            // grid are skipped.
            for (int i = 0; i < bsAdjustmentPoints.Count && i < dgvAdjustmentPoints.Rows.Count; ++i)
            {
                dgvAdjustmentPoints.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }

        private void formatColumn()
        {
            List<DoubleWrapper> ldw = this.bsAdjustmentPoints.DataSource as List<DoubleWrapper>;

            int maxLen = 0;
            int actLen;

            // Counts the digits after '.' in each value's invariant-culture text and keeps the
            // largest count. For values 1.5, 2.125 and 3, the counts are 1, 3 and 0, giving the
            // format "f3", which replaces the designer's N4.
            foreach (DoubleWrapper dw in ldw)
            {
                string strVal = dw.Value.ToString(CultureInfo.InvariantCulture);
                string[] strParts = strVal.Split('.');

                actLen = strParts.Length > 1 ? strParts[1].Length : 0;

                if (actLen > maxLen)
                {
                    maxLen = actLen;
                }
            }

            this.dgvAdjustmentPoints.Columns[0].DefaultCellStyle.Format = "f" + maxLen.ToString();
        }

        private int getfirstSelectedCellRowIndex()
        {
            // Returns the first row whose cell in column 0 is selected, or 0 when no cell is
            // selected.
            for (int i = 0; i < this.dgvAdjustmentPoints.RowCount; ++i)
            {
                if (this.dgvAdjustmentPoints[0, i].Selected)
                {
                    return i;
                }
            }

            return 0;
        }

        private int getLastSelectedCellRowIndex(int startRowIndexForSearching)
        {
            // Scans from the given row and returns the last row of an unbroken run of selected
            // cells. If rows 2 to 4 of 6 are selected and the scan starts at 2, row 5 ends the run
            // and 4 is returned. A run that reaches the end returns the last row.
            for (int i = startRowIndexForSearching; i < this.dgvAdjustmentPoints.RowCount; ++i)
            {
                if (!(this.dgvAdjustmentPoints[0, i].Selected))
                {
                    return i - 1;
                }
            }

            return this.dgvAdjustmentPoints.RowCount - 1;
        }

        private void dgvAdjustmentPoints_OnPasteFromClipboard(object sender, PasteFromClipboardEventArgs e)
        {
            IList<double> ParsePoints()
            {
                List<double> parsedPoints = new List<double>();

                foreach (string clipboardLine in e.Lines)
                {
                    // Only the last tab-separated field of each line is used, so "1\t2.5" yields
                    // 2.5. Lines whose last field does not parse are skipped without an error.
                    string[] clipboardEntries = clipboardLine.Split('\t');
                    
                    double pointValue;

                    if (clipboardEntries.Length > 0 && Parsers.TryParse(clipboardEntries[clipboardEntries.Length - 1], out pointValue))
                    {
                        parsedPoints.Add(pointValue);
                    }
                }

                return parsedPoints;
            }

            IList<double> parsedPoints = ParsePoints();

            if (parsedPoints.Count == 0)
            {
                return;
            }

            // The starting row passed to the prompt is 1-based and is row 1 when nothing is
            // selected.
            DialogResult replaceMode = MSRCopyPasteDataGrid.QueryPasteReplace(
                this,
                parsedPoints.Count,
                this.dgvAdjustmentPoints.RowCount,
                this.dgvAdjustmentPoints.SelectedCells.Count == 0 ? 1 : this.getfirstSelectedCellRowIndex() + 1);

            if (replaceMode == DialogResult.Cancel)
            {
                return;
            }

            // Yes pastes from the top row; any other answer pastes from the first selected row, or
            // the top when nothing is selected.
            int pasteFromCell = replaceMode == DialogResult.Yes || this.dgvAdjustmentPoints.SelectedCells.Count == 0 
                ? 0 : this.getfirstSelectedCellRowIndex();

            foreach (double value in parsedPoints)
            {
                // Pasting never adds rows. With 4 rows and 3 values starting at row index 2, only
                // two values are written and the third is dropped.
                if (pasteFromCell >= this.dgvAdjustmentPoints.RowCount)
                {
                    break;
                }

                this.dgvAdjustmentPoints[this.dgvAdjustmentPoints.ColumnCount - 1, pasteFromCell++].Value = value;
            }
        }

        public bool wantToCancel()
        {
            // Returns true, meaning cancelling may go ahead, when the points are unchanged, when
            // the user confirms losing them, or when no list is bound.
            List<DoubleWrapper> currPoints = bsAdjustmentPoints.DataSource as List<DoubleWrapper>;

            if (currPoints != null)
            {
                AdjustmentPoints origPoints = new AdjustmentPoints();

                foreach (DoubleWrapper value in currPoints)
                {
                    origPoints.Add(value.Value);
                }

                AdjustmentPoints tmp;

                // The baseline is the existing curve's points when editing. Otherwise it is a
                // two-point pair of the pin's raw minimum and maximum, or 0 and 5000 when there is
                // no pin.
                if (MultipointAdjSourceWizardData.IsEditMode())
                {
                    tmp = MultipointAdjSourceWizardData.MeasSource.getDirectBoxElement<AdjustmentCurve>().Points;
                }
                else
                {
                    Pin pin = MultipointAdjSourceWizardData.Pin;

                    double minVal = (pin != null) ? pin.getRawMin() : 0.0;
                    double maxVal = (pin != null) ? pin.getRawMax() : 5000.0;

                    tmp = new AdjustmentPoints { minVal, maxVal };
                }

                // The dialog is shown only when the current points differ from the baseline under
                // AdjustmentPoints.Equals. Answering No returns false so the panel stays open.
                if (!origPoints.Equals(tmp) &&
                    TaskDialog.MessageBox(
                    this, 
                    Application.ProductName, 
                    App.Properties.Resources.strCancelQuery, 
                    App.Properties.Resources.strAdjustmentsLost,
                    TaskDialogButtons.YesNo, 
                    SysIcons.Question, 
                    false) == DialogResult.No) 
                {
                    return false;
                }
            }

            return true;
        }
#endregion
    }

}

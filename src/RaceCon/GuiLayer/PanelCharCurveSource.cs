/*
 * Edits a characteristic curve, which is a list of x/y sampling points. The points are shown in a
 * grid on the right and plotted as a red line in a ZedGraph pane. InitPanel clones the stored list
 * into one of three per-unit fields and binds it through bsSamplingPoints to the grid. Grid edits,
 * deletions and pastes then change that bound list, and each change is followed by sorting,
 * renumbering the row headers, reformatting the columns and redrawing. Switching the x unit
 * between mV and ohm builds a converted list and rebinds it. BeforePanelLeave writes the units and
 * whatever list is bound at that moment back to the wizard data.
 */
using GardeVik;
using RaceCon.Common;
using App.Properties;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Unit = RaceCon.Common.ECC.Unit;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Every member reads CharCurveSourceWizardData, so WizardData must hold that type before
    /// InitPanel or any handler runs; otherwise the cast gives null and the first access throws.
    /// </summary>
    internal class PanelCharCurveSource : PanelWizardBase
    {
        #region MemberVariables

        /// <summary>
        /// The limit is enforced in three places: AllowUserToAddRows hides the grid's new row once
        /// the count reaches 16, the paste merge stops adding at 16, and the delete paths turn
        /// adding back on.
        /// </summary>
        private const ushort MAX_COUNT_SAMPLING_POINTS = 16;
        /// <summary>
        /// DefaultValuesNeeded writes this value into both cells of a freshly started grid row.
        /// </summary>
        private const ushort SAMPLING_POINTS_DEFAULT_VALUE = 0;
        /// <summary>
        /// Of these three lists, InitPanel fills only the one that matches the stored unit. The mV
        /// and ohm lists are otherwise created only by conversion in
        /// cmbXAxisUnit_SelectedIndexChanged or by a paste. The Hz list is set only by InitPanel or
        /// a paste.
        /// </summary>
        private SamplingPointListType mSamplingPointListOhm;
        private SamplingPointListType mSamplingPointListMv;
        private SamplingPointListType mSamplingPointListHz;
        /// <summary>
        /// These are the x ends of the invisible zero line drawn in updateCurve. They stay at
        /// 0..5000 unless InitPanel overwrites them by ref for a dual analog pin.
        /// </summary>
        private double mMinX; private double mMaxX = 5000;

        #endregion MemberVariables

        #region UI Controls

        /// <summary>
        /// Owns bsSamplingPoints, errTip and cmsDelete, so Dispose releases them together.
        /// </summary>
        private IContainer components;
        protected SamplingPointTable dgvSamplingPoints;
        protected BindingSource bsSamplingPoints;
        protected ToolTip errTip;
        protected ComboBox cmbYAxisUnit;
        protected ComboBox cmbYAxisUnitGroup;
        protected ComboBoxEdit cmbInputChannel;
        private ContextMenuStrip cmsDelete;
        private ToolStripMenuItem tmiDeleteRow;
        private DataGridViewTextBoxColumn colXAxis;
        private DataGridViewTextBoxColumn colYAxis;
        protected ZedGraphControl zedGraph;
        protected TableLayoutPanel tlpMain;
        protected System.Windows.Forms.Label lblInputChannel;
        protected ComboBox cmbXAxisUnit;
        protected System.Windows.Forms.Label lblXAxisUnit;

        #endregion UI Controls

        #region Construction

        /// <summary>
        /// No list is bound here; the grid only gets its data when InitPanel runs.
        /// </summary>
        public PanelCharCurveSource()
        {
            this.InitializeComponent();
            this.dgvSamplingPoints.Tag = typeof(Curve);
        }

        public override void InitPanel()
        {
            string activeSetValue = String.Empty;
            // The y unit name becomes both the y axis title and the header of the second grid
            // column.
            string strUnit = this.CharCurveSourceWizardData.Unit.Name;

            this.cmbXAxisUnit.Items.Clear();
            // All unit descriptions are loaded first, and the branches below then remove or lock
            // choices depending on the stored unit.
            this.cmbXAxisUnit.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(XAxisUnits)));

            this.cmbYAxisUnitGroup.Items.Clear();
            // LVDT pins keep their x unit fixed. The Hz branch below also disables the combo, so
            // for Hz the result of this line is overridden.
            this.cmbXAxisUnit.Enabled = !(this.CharCurveSourceWizardData.Pin is PinLVDT);
            this.cmbYAxisUnitGroup.Items.AddRange(RaceCon.Common.Units.getSortedUnitGroups());

            // Exactly one of the three per-unit lists is seeded from a clone of the wizard data,
            // so edits on this page do not touch the stored list until BeforePanelLeave writes it
            // back.
            if (this.CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.ohm))
            {
                activeSetValue = EnumDesc.GetDescription(XAxisUnits.ohm);
                this.mSamplingPointListOhm = this.CharCurveSourceWizardData.SamplingPointList.Clone() as SamplingPointListType;
                this.bsSamplingPoints.DataSource = this.mSamplingPointListOhm;
                // Ohm and millivolt inputs can convert into each other but not into Hz, so Hz is
                // removed from the choices in these two cases.
                this.cmbXAxisUnit.Items.Remove(EnumDesc.GetDescription(XAxisUnits.Hz));
            }
            else if (this.CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.mV))
            {
                activeSetValue = EnumDesc.GetDescription(XAxisUnits.mV);
                this.mSamplingPointListMv = this.CharCurveSourceWizardData.SamplingPointList.Clone() as SamplingPointListType;
                this.bsSamplingPoints.DataSource = this.mSamplingPointListMv;
                this.cmbXAxisUnit.Items.Remove(EnumDesc.GetDescription(XAxisUnits.Hz));
            }
            else if (this.CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.Hz))
            {
                activeSetValue = EnumDesc.GetDescription(XAxisUnits.Hz);
                this.mSamplingPointListHz = this.CharCurveSourceWizardData.SamplingPointList.Clone() as SamplingPointListType;
                this.bsSamplingPoints.DataSource = this.mSamplingPointListHz;
                this.cmbXAxisUnit.Enabled = false;
            }

            // Dual analog pins get their x range from the electrical offset; the range is later
            // used for the transparent zero line in updateCurve.
            if (this.CharCurveSourceWizardData.Pin is PinAnalogDual)
            {
                // Both fields are passed by ref, so the pin's electrical offset string replaces
                // the default 0..5000 range.
                AnalogSourceWizardData.getAnalogDiffPinMinMax(this.CharCurveSourceWizardData.ElectricalOffsetStr, ref this.mMinX, ref this.mMaxX);
            }

            // If the stored unit matched none of the three descriptions, activeSetValue stays
            // empty and no list is bound to the grid.
            this.CharCurveSourceWizardData.XAxisUnit = activeSetValue;
            // Both columns are formatted only after the list is bound, because formatColumn does
            // nothing while no SamplingPointListType is the DataSource.
            this.formatColumn(0);
            this.formatColumn(1);

            // Initialize gridview data

            this.zedGraph.Font = this.Font;
            // The title is emptied and the axis titles are set from the unit texts, so the plot
            // labels match the grid headers.
            this.zedGraph.GraphPane.Title.Text = String.Empty;
            this.zedGraph.GraphPane.XAxis.Title.Text = activeSetValue;
            this.zedGraph.GraphPane.YAxis.Title.Text = strUnit;
            this.zedGraph.GraphPane.XAxis.MajorGrid.IsVisible =
                this.zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;             
            this.zedGraph.GraphPane.XAxis.MajorGrid.Color =
                this.zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

            // Items were just cleared, so this selection raises cmbXAxisUnit_SelectedIndexChanged.
            // The bound list is the same instance as the field for that unit, so the handler skips
            // conversion and only reformats, renumbers and redraws.
            this.cmbXAxisUnit.SelectedItem = activeSetValue;
            // The group must be set before the unit, because the group handler clears the unit
            // items and selects the group's default unit. The next line then replaces that default
            // with the stored unit.
            this.cmbYAxisUnitGroup.SelectedItem = this.CharCurveSourceWizardData.UnitGroup;
            this.cmbYAxisUnit.SelectedItem = this.CharCurveSourceWizardData.Unit;
            // Binding the grid at this point lets it create one row per point of the list chosen
            // above.
            this.dgvSamplingPoints.DataSource = this.bsSamplingPoints;
            // The grid offers a new-row entry only while fewer than 16 points exist; this same
            // check is repeated after every edit, paste and delete.
            this.dgvSamplingPoints.AllowUserToAddRows = this.bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;
            this.dgvSamplingPoints.Columns[0].HeaderText = activeSetValue;
            this.dgvSamplingPoints.Columns[1].HeaderText = strUnit;
            this.setRowNumbers();
            // Draws the first curve. The first call to updateCurve also fixes the y scale that the
            // selection arrows measure against.
            this.drawZedGraph();
        }

        #endregion Construction

        #region Handler Events

        /// <summary>
        /// Values are checked cell by cell in dgvSamplingPoints_CellValidating, so leaving the page
        /// is never blocked here.
        /// </summary>
        public override bool IsInputValid(GardeVik.LeaveAction action)
        {
            return true;
        }

        /// <summary>
        /// Stores the bound list instance itself, not a copy, together with the unit choices
        /// currently shown in the combos.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // The unit is read back from the combo's text rather than taken from the XAxisUnit
            // field, so it follows what is displayed.
            this.CharCurveSourceWizardData.XAxisUnit = EnumDesc.GetDescription(this.CurrentXAxisUnit);
            this.CharCurveSourceWizardData.UnitGroup = this.cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            this.CharCurveSourceWizardData.Unit = this.cmbYAxisUnit.SelectedItem as Unit;
            this.CharCurveSourceWizardData.SamplingPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;
        }

        /// <summary>
        /// The height mode is switched to AutoSize after loading; InitializeComponent sets it to
        /// DisableResizing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        /// <summary>
        /// Returning true consumes the key, so the grid's default Escape, Tab or Return handling
        /// does not also run.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape first cancels then ends the edit, so the cell returns to its previous value
            // and leaves edit mode in one keystroke.
            if (keyData == Keys.Escape) // Abort edit mode
            {
                if (this.dgvSamplingPoints.IsCurrentCellInEditMode)
                {
                    this.dgvSamplingPoints.CancelEdit();
                    this.dgvSamplingPoints.EndEdit();
                    return true;
                }
            }
            else if (keyData == Keys.Tab || keyData == Keys.Return)
            {
                if (this.dgvSamplingPoints.IsCurrentCellInEditMode)
                {
                    // Tab or Return in the x column moves right to the y cell of the same point
                    // instead of leaving the row, so a point is entered as an x/y pair.
                    if (this.dgvSamplingPoints.CurrentCell.ColumnIndex == 0)
                    {
                        // Go to right cell when pressing tab or return for x value
                        this.dgvSamplingPoints.processCmdKey(Keys.Right);
                        return true; // Do nothing more
                    }
                }// Switch to edit mode when tabbing to new sampling point
                else if (keyData == Keys.Tab)
                {
                    // This branch is reached only when no cell is being edited, so it looks at the
                    // cell just left.
                    DataGridViewCell curCell = this.dgvSamplingPoints.CurrentCell;
                    // When tabbing out of the new row's x cell with an x value already used by
                    // another row, the cell is reselected and editing reopened so the duplicate
                    // must be corrected.
                    if (curCell.RowIndex == this.dgvSamplingPoints.NewRowIndex && curCell.ColumnIndex == 0)
                    {
                        SamplingPointListType defSampPointListType = this.bsSamplingPoints.DataSource as SamplingPointListType;
                        if (defSampPointListType.containsXValue(defSampPointListType[curCell.RowIndex].XValue, curCell.RowIndex))
                        {
                            this.dgvSamplingPoints.CurrentCell = this.dgvSamplingPoints.Rows[curCell.RowIndex].Cells[0];
                            this.dgvSamplingPoints.BeginEdit(false);
                        }
                    }
                }
            }
            // Any other key, and the cases above that do not return, fall through to the normal
            // handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion Handler Events

        #region Properties

        /// <summary>
        /// Returns null if WizardData holds a different type.
        /// </summary>
        protected CharCurveSourceWizardData CharCurveSourceWizardData
        {
            get { return this.WizardData as CharCurveSourceWizardData; }
        }

        /// <summary>
        /// Any selection other than the ohm or Hz description is treated as millivolt.
        /// </summary>
        private XAxisUnits CurrentXAxisUnit
        {
            get
            {
                if (this.cmbXAxisUnit.SelectedItem.ToString() == EnumDesc.GetDescription(XAxisUnits.ohm))
                {
                    return XAxisUnits.ohm;
                }
                else if (this.cmbXAxisUnit.SelectedItem.ToString() == EnumDesc.GetDescription(XAxisUnits.Hz))
                {
                    return XAxisUnits.Hz;
                }
                else
                {
                    return XAxisUnits.mV;
                }
            }
        }

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// The input channel label and combo are hidden on this panel. Row numbers are assigned
        /// again once the panel has loaded.
        /// </summary>
        protected virtual void PanelCharCurveSource_Load(object sender, EventArgs e)
        {
            this.lblInputChannel.Visible = this.cmbInputChannel.Visible = false;

            this.setRowNumbers();
        }

        /// <summary>
        /// Switching units converts the whole list rather than relabelling it, then rebinds the
        /// grid and redraws.
        /// </summary>
        private void cmbXAxisUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The pin is null for non-analog pins, which makes the raw range fall back to 5000.
            PinAnalogBase pin = this.CharCurveSourceWizardData.Pin as PinAnalogBase;
            SamplingPointListType curSampPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;
            // With no list bound there is nothing to convert, so the handler leaves titles and
            // formats unchanged.
            if (curSampPointList == null)
            {
                return;
            }
            // The pull-up value is parsed here on every unit switch because both the mV and ohm
            // conversions below depend on it; the raw range falls back to 5000 when the pin is not
            // an analog pin.
            uint pullUpVal_ohm;
            PinPullUp.valueTokOhm(this.CharCurveSourceWizardData.PullUpValue, out pullUpVal_ohm);
            switch (this.CurrentXAxisUnit)
            {
                case XAxisUnits.mV:
                    // Conversion always derives the target list from the other of the mV/ohm pair,
                    // so switching mV to ohm to mV regenerates each list from the latest edits
                    // instead of keeping a stale copy. Only the list for the active unit is cloned
                    // in InitPanel, so the other one is null until the first switch fills it.
                    if (!curSampPointList.Equals(this.mSamplingPointListMv))
                    {
                        // For example, after InitPanel with ohm, only the ohm list exists and the
                        // mV field is null. Choosing mV finds the bound ohm list unequal to null,
                        // so a new mV list is computed from the ohm list.
                        this.mSamplingPointListMv = this.mSamplingPointListOhm.getNewSamplingPointListMv(pullUpVal_ohm,
                            pin != null ? pin.getRawRange() : 5000);
                        this.bsSamplingPoints.DataSource = this.mSamplingPointListMv;
                    }
                    break;
                case XAxisUnits.ohm:
                    if (!curSampPointList.Equals(this.mSamplingPointListOhm))
                    {
                        // Switching back from mV recomputes ohm from the currently bound mV list
                        // and replaces the previous ohm list. Any edits made in mV therefore carry
                        // over.
                        this.mSamplingPointListOhm = this.mSamplingPointListMv.getNewSamplingPointListOhm(pullUpVal_ohm,
                            pin != null ? pin.getRawRange() : 5000);
                        this.bsSamplingPoints.DataSource = this.mSamplingPointListOhm;
                    }
                    break;
                case XAxisUnits.Hz:
                    if (!curSampPointList.Equals(this.mSamplingPointListHz))
                    {
                        // Hz is never computed. The list is only rebound if a different Hz list
                        // already exists.
                        this.bsSamplingPoints.DataSource = this.mSamplingPointListHz;
                    }
                    break;
            }

            // The stored unit is updated at once because GetSamplingPointList and
            // UpdateDataSourceWithList choose their list by this string. A later paste then
            // targets the new unit's list.
            this.CharCurveSourceWizardData.XAxisUnit = EnumDesc.GetDescription(this.CurrentXAxisUnit);
            // Only the x column is reformatted here.
            this.formatColumn(0);

            // ResetBindings is needed after replacing the DataSource list so the grid rereads
            // every row; without it, old values could stay visible.
            this.bsSamplingPoints.ResetBindings(false);
            this.updateXAxisUnit();
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// Refills the unit combo with the values of the group's UnitsDict. The combo is Sorted, so
        /// the items appear in text order, not dictionary order.
        /// </summary>
        protected void cmbYAxisUnitGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            UnitGroup curUnitGroup = this.cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            Unit defaultUnit = curUnitGroup.getDefaultUnit();
            this.cmbYAxisUnit.Items.Clear();
            foreach (KeyValuePair<int, Unit> pair in curUnitGroup.UnitsDict)
            {
                this.cmbYAxisUnit.Items.Add(pair.Value);
            }
            // Selecting the default unit raises cmbYAxisUnit_SelectedIndexChanged, which renames
            // the headers and redraws.
            this.cmbYAxisUnit.SelectedItem = defaultUnit;
        }

        private void cmbYAxisUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the items in the group handler can raise this event with nothing selected,
            // so the call returns before reading SelectedItem.
            if (this.cmbYAxisUnit.SelectedItem == null)
            {
                return;
            }

            this.updateYAxisUnit();
            this.drawZedGraph();
        }

        /// <summary>
        /// Cancelling the event keeps the cell in edit mode and shows errTip below the editor until
        /// the value is fixed or Escape is pressed.
        /// </summary>
        protected void dgvSamplingPoints_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.dgvSamplingPoints.EditingControl == null)
            {
                return;
            }
            // Edits in the y column still validate the x value of the same row, so the positive
            // and uniqueness checks below always run on x. Validation is skipped when no cell is
            // being edited, as when focus moves between cells without an edit.
            string strEnteredValue = e.ColumnIndex == 0 ? e.FormattedValue.ToString() : this.dgvSamplingPoints[0, e.RowIndex].Value.ToString();
            double newValue;
            // A value that is not a number is rejected before the sign and uniqueness checks,
            // which need a number.
            if (!Parsers.TryParse(strEnteredValue.ToString(), out newValue))
            {
                this.errTip.ToolTipTitle = Resources.strTitleInvalidValue;
                this.errTip.Show(Resources.strErrorEnterFloatingPointNumber + " (" + Resources.strPressEscToCancel + ")", this.dgvSamplingPoints.EditingControl, this.dgvSamplingPoints.EditingControl.Left, this.dgvSamplingPoints.EditingControl.Bottom);
                e.Cancel = true;
                return;
            }

            // sampling point must be higher zero for measurement sources of this type set
            if (((int)CharCurveSourceWizardData.MeasSource.TypeSet & 8) > 0 && newValue <= 0)
            {
                this.errTip.ToolTipTitle = Resources.strTitleInvalidValue;
                this.errTip.Show(Resources.strEnterFloatingPointNumberHigherZero, this.dgvSamplingPoints.EditingControl, this.dgvSamplingPoints.EditingControl.Left, this.dgvSamplingPoints.EditingControl.Bottom);
                e.Cancel = true;
                return;
            }

            // sampling point values must be unique
            for (int i = 0; i < this.bsSamplingPoints.Count; i++)     // only the stored points, not the grid's new row
            {
                if (i != e.RowIndex)
                {
                    if (Double.Parse(this.dgvSamplingPoints[0, i].Value.ToString()).Equals(newValue))
                    {
                        this.errTip.ToolTipTitle = Resources.strTitleInvalidValue;
                        this.errTip.Show(Resources.strErrorXValuesUnique + " (" + Resources.strPressEscToCancel + ")", this.dgvSamplingPoints.EditingControl, this.dgvSamplingPoints.EditingControl.Left, this.dgvSamplingPoints.EditingControl.Bottom);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip is cleared on every end edit, whether or not validation failed earlier.
        /// </summary>
        private void dgvSamplingPoints_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.errTip.RemoveAll();

            // Sort only if changes are made for current x value
            if (e.ColumnIndex == 0 && e.RowIndex < this.bsSamplingPoints.Count)
            {
                // The edited point is captured before sorting so it can be found again at its new
                // position.
                SamplingPoint currentlyEditedSamplingPoint = this.bsSamplingPoints.Current as SamplingPoint;
                if (this.bsSamplingPoints.DataSource is SamplingPointListType)
                {
                    (this.bsSamplingPoints.DataSource as SamplingPointListType).Sort(SamplingPoint.compare);
                }

                // The rebind makes the grid show the sorted order. Without it, rows would appear
                // in their old positions.
                this.bsSamplingPoints.ResetBindings(false);
                this.dgvSamplingPoints.ClearSelection();

                if (currentlyEditedSamplingPoint != null && this.bsSamplingPoints.Contains(currentlyEditedSamplingPoint))
                {
                    // For example, changing row 3's x from 10 to 1 moves that point to row 1 after
                    // sorting, and the current cell becomes the y cell of row 1.
                    this.dgvSamplingPoints.SetCurrentCellInvoked(this.dgvSamplingPoints.Rows[this.bsSamplingPoints.IndexOf(currentlyEditedSamplingPoint)].Cells[1]);
                }
            }

            // Adding is re-enabled or disabled here because an edit can complete a new row and
            // reach the limit of 16.
            this.dgvSamplingPoints.AllowUserToAddRows = this.bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;
            // Only the edited column is reformatted, since only its decimal count can have
            // changed.
            this.formatColumn(e.ColumnIndex);
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// Deleting rows from the grid is cancelled at a count of two. The context menu applies the
        /// same minimum through its Count &gt; 2 check.
        /// </summary>
        protected void dgvSamplingPoints_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // At least two sampling points must remain, so deletion is refused once the list is
            // down to two.
            if ((this.bsSamplingPoints.DataSource as SamplingPointListType).Count <= 2)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Neither argument is read, which lets tmiDeleteRow_Click call this handler with nulls.
        /// </summary>
        protected void dgvSamplingPoints_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            this.formatColumn(0);
            this.formatColumn(1);
            // After any deletion the count is below 16, so adding a row can always be allowed
            // again.
            this.dgvSamplingPoints.AllowUserToAddRows = true;
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// Besides enforcing unique x values on the new row, this handler redraws the selection
        /// arrows whenever the selection moves.
        /// </summary>
        protected void dgvSamplingPoints_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell currentCell = this.dgvSamplingPoints.CurrentCell;
            if (currentCell == null)
            {
                return;
            }
            SamplingPointListType defSampPointListType = this.bsSamplingPoints.DataSource as SamplingPointListType;
            if (defSampPointListType == null)
            {
                return;
            }
            // When selection lands on the y cell of the new row with an x value already used by
            // another row, focus is moved back to the x cell so the duplicate is fixed first.
            if (currentCell.RowIndex == this.dgvSamplingPoints.NewRowIndex && currentCell.ColumnIndex == 1)
            {
                // This returns early unless the new row already has an item in the bound list. The
                // early returns here and below also skip the arrow update.
                if (currentCell.RowIndex < 0 || currentCell.RowIndex >= defSampPointListType.Count)
                {
                    return;
                }
                if (defSampPointListType.containsXValue(defSampPointListType[currentCell.RowIndex].XValue, currentCell.RowIndex))
                {
                    if (currentCell.RowIndex < 0 || currentCell.RowIndex >= this.dgvSamplingPoints.RowCount)
                    {
                        return;
                    }
                    this.dgvSamplingPoints.CurrentCell = this.dgvSamplingPoints.Rows[currentCell.RowIndex].Cells[0];
                    this.dgvSamplingPoints.BeginEdit(false);
                }
            }
            // The arrows follow the selected rows, so the plot always marks the points that are
            // highlighted in the grid.
            updateGraphicalObjects();
        }

        private void dgvSamplingPoints_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)                                                         // Only process right mouse button event
            {
                return;
            }

            // HitTest gives a row index of -1 for headers or empty space. Such an index passes the
            // Count check but is then filtered by the hit type.
            DataGridView.HitTestInfo hitInfo = this.dgvSamplingPoints.HitTest(e.X, e.Y);    // Get HitTest at event position
            // The context menu is offered only outside edit mode, for existing data rows, and only
            // when more than two points exist, matching the minimum enforced in
            // dgvSamplingPoints_UserDeletingRow.
            if (!this.dgvSamplingPoints.IsCurrentCellInEditMode && hitInfo.RowIndex < this.bsSamplingPoints.Count)
            {
                if (hitInfo.Type == DataGridViewHitTestType.Cell || hitInfo.Type == DataGridViewHitTestType.RowHeader)
                {
                    this.dgvSamplingPoints.setSelectedRow(hitInfo.RowIndex, hitInfo.ColumnIndex, true);

                    // The new row has no bound point to delete, so no menu is shown for it.
                    if (this.dgvSamplingPoints.SelectedRows.Count > 0 && this.dgvSamplingPoints.SelectedRows[0].IsNewRow)
                    {
                        return;
                    }
                    // A row with uncommitted edits gets no menu, so removing a row never races a
                    // pending edit.
                    if (this.bsSamplingPoints.Count > 2 && !this.dgvSamplingPoints.IsCurrentRowDirty)
                    {
                        this.cmsDelete.Show(this.dgvSamplingPoints.PointToScreen(new Point(e.X, e.Y)));
                    }
                }
            }
        }

        /// <summary>
        /// The row removed is the first selected one, which dgvSamplingPoints_MouseUp selected just
        /// before opening the menu.
        /// </summary>
        private void tmiDeleteRow_Click(object sender, EventArgs e)
        {
            // Menu deletion bypasses the grid's UserDeletedRow event, so the same follow-up is
            // invoked by hand with null arguments; that handler ignores its arguments.
            this.bsSamplingPoints.RemoveAt(this.dgvSamplingPoints.SelectedRows[0].Index);
            dgvSamplingPoints_UserDeletedRow(null, null);
        }

        #endregion Event Handling

        #region Help Functions

        /// <summary>
        /// Nothing is drawn while the binding still holds only a type. updateCurve would otherwise
        /// iterate a null list.
        /// </summary>
        protected void drawZedGraph()
        {
            if (this.bsSamplingPoints.DataSource is SamplingPointListType)
            {
                this.updateCurve();
                updateGraphicalObjects();
            }
        }

        /// <summary>
        /// Rebuilds both curves from scratch on each call. Values are rounded to 8 decimals before
        /// plotting.
        /// </summary>
        protected virtual void updateCurve()
        {
            GraphPane pane = this.zedGraph.GraphPane;
            SamplingPointListType currentSampPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;

            // Get the PointPairList
            PointPairList list = new PointPairList();
            pane.CurveList.Clear();

            foreach (SamplingPoint point in currentSampPointList)
            {
                list.Add(new PointPair(RaceCon.Common.Conversion.round(point.XValue, 8), RaceCon.Common.Conversion.round(point.YValue, 8)));
            }

            // Points are drawn in list order. Because edits and pastes sort the list by x, the red
            // line runs from left to right.
            pane.AddCurve("", list, Color.Red, SymbolType.Diamond);

            // AnalogDiff has a fixed bottom line of 0V
            list = new PointPairList();
            list.Add(new PointPair(this.mMinX, 0));
            list.Add(new PointPair(this.mMaxX, 0));
            // The line is invisible but still counts in AxisChange, so the scale always spans
            // mMinX..mMaxX and includes y = 0. With the defaults, the x axis covers at least
            // 0..5000.
            pane.AddCurve("", list, Color.Transparent, SymbolType.None);

            // Calculate the Axis Scale Ranges
            this.zedGraph.AxisChange();

            // Make sure the Graph gets redrawn
            this.zedGraph.Refresh();
        }

        /// <summary>
        /// Arrow lengths depend on the y scale that AxisChange computed, so drawZedGraph calls this
        /// after updateCurve.
        /// </summary>
        protected void updateGraphicalObjects()
        {
            GraphPane pane = this.zedGraph.GraphPane;
            pane.GraphObjList.Clear();

            if (this.dgvSamplingPoints.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.dgvSamplingPoints.SelectedRows)
                {
                    if (row.DataBoundItem != null)
                    {
                        // The grid row index is used directly as the list index, which holds
                        // because the grid is bound straight to the list.
                        SamplingPoint currentPoint = this.bsSamplingPoints[row.Index] as SamplingPoint;
                        // Arrows point at the selected point from above or below: a point in the
                        // upper half of the y scale gets an arrow starting one fifth of the scale
                        // below it, otherwise above. With Max 5000 and y 4000, the arrow runs from
                        // 3000 to 4000.
                        int skalar = ((currentPoint.YValue > pane.YAxis.Scale.Max / 2) ? 1 : -1);
                        // For the lower half, with Max 5000 and y 1000, skalar is -1 and the arrow
                        // runs from 2000 down to 1000.
                        ArrowObj arrow = new ArrowObj(currentPoint.XValue, currentPoint.YValue - (pane.YAxis.Scale.Max / 5 * skalar), currentPoint.XValue, currentPoint.YValue);
                        arrow.Line.Color = Color.Blue;
                        pane.GraphObjList.Add(arrow);
                    }
                }
            }

            this.zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }

        /// <summary>
        /// Keeps the plot title and the x column header in step with the unit chosen in the combo.
        /// </summary>
        protected virtual void updateXAxisUnit()
        {
            string unitText = EnumDesc.GetDescription(this.CurrentXAxisUnit);
            this.zedGraph.GraphPane.XAxis.Title.Text = unitText;
            this.dgvSamplingPoints.Columns[0].HeaderText = unitText;
        }

        /// <summary>
        /// Uses the Unit's display text, so header and axis title match what the combo shows.
        /// </summary>
        protected void updateYAxisUnit()
        {
            this.dgvSamplingPoints.Columns[1].HeaderText = this.cmbYAxisUnit.SelectedItem.ToString();
            this.zedGraph.GraphPane.YAxis.Title.Text = this.cmbYAxisUnit.SelectedItem.ToString();
        }

        /// <summary>
        /// Labels rows from 1. The bound on both counts leaves the grid's new row without a number.
        /// </summary>
        protected void setRowNumbers()
        {
            for (int i = 0; i < this.bsSamplingPoints.Count && i < this.dgvSamplingPoints.Rows.Count; i++)
            {
                this.dgvSamplingPoints.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }

        /// <summary>
        /// The format is rebuilt from the bound list each time, so it follows the values currently
        /// bound.
        /// </summary>
        protected void formatColumn(int colIndex)
        {
            // The display format depends on the decimals the list needs per column, e.g. "f2" for
            // two places; it must be refreshed whenever the bound list changes.
            // Mono's grid reports a deleted row while it is first bound, before the list is set.
            if (this.bsSamplingPoints.DataSource is SamplingPointListType list)
                this.dgvSamplingPoints.Columns[colIndex].DefaultCellStyle.Format = "f" + list.getNumDecimalPlaces(colIndex);
        }

        #endregion Help Functions

        #region Public Members

        /// <summary>
        /// Returns false only when the user declines to discard changes. In edit mode the list is
        /// compared with the stored curve; otherwise with the two default lines, 0..5000 and
        /// -2500..2500, which can be left without asking.
        /// </summary>
        public bool wantToCancel()
        {
            // With no list bound, nothing can be lost and cancelling goes ahead.
            SamplingPointListType curSampPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;
            if (curSampPointList == null)
            {
                return true;
            }

            // In edit mode the comparison is against the sampling points of the Curve held by the
            // measurement source.
            if (this.CharCurveSourceWizardData.IsEditMode())
            {
                SamplingPointListType sampPointList = 
                    this.CharCurveSourceWizardData.MeasSource.getDirectBoxElement<Curve>().SamplingPoints;
                if (!curSampPointList.Equals(sampPointList))
                {
                    // Only an explicit No keeps the wizard open; any other answer falls through to
                    // return true.
                    if (TaskDialog.MessageBox(this, Application.ProductName, Resources.strCancelQuery,
                        Resources.strAdjustmentsLost, TaskDialogButtons.None, SysIcons.Warning, false) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Both default lists are rebuilt on each call and compared in whichever x unit is
                // currently bound.
                SamplingPointListType samplingPointsDefault = new SamplingPointListType();
                SamplingPointListType samplingPointsDefaultAnalogDiff = new SamplingPointListType();

                samplingPointsDefault.Add(new SamplingPoint(0, 0));
                samplingPointsDefault.Add(new SamplingPoint(5000, 5000));

                samplingPointsDefaultAnalogDiff.Add(new SamplingPoint(-2500, -2500));
                samplingPointsDefaultAnalogDiff.Add(new SamplingPoint(2500, 2500));

                if (!curSampPointList.Equals(samplingPointsDefault) &&
                    !curSampPointList.Equals(samplingPointsDefaultAnalogDiff))
                {
                    if (TaskDialog.MessageBox(this, Application.ProductName, Resources.strCancelQuery,
                        Resources.strAdjustmentsLost, TaskDialogButtons.None, SysIcons.Warning, false) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void dgvSamplingPoints_OnPasteFromClipboard(object sender, PasteFromClipboardEventArgs e)
        {
            // Pasted text without a single valid line ends here, and no dialog is shown.
            IList<SamplingPoint> parsedSamplingPoints = ParseSamplingPoints(e.Lines);
            if (parsedSamplingPoints.Count == 0) return;

            // A copy of the list is merged into, so cancelling or failing leaves the bound list
            // unchanged until UpdateDataSourceWithList rebinds.
            SamplingPointListType originalSamplingPoints = GetSamplingPointList();

            // The dialog receives the pasted count, the limit of 16 and the current count, and its
            // answer chooses between replacing and merging.
            DialogResult result = MSRCopyPasteDataGrid.QueryPasteReplace(this, parsedSamplingPoints.Count, MAX_COUNT_SAMPLING_POINTS, originalSamplingPoints.Count);
            if (result == DialogResult.Cancel) return;

            // Yes replaces all points; any other answer merges into a copy of the current list,
            // where a pasted point with an existing x value overwrites that point.
            SamplingPointListType newSamplingPoints = result == DialogResult.Yes ? new SamplingPointListType() : originalSamplingPoints;

            foreach (SamplingPoint point in parsedSamplingPoints)
            {
                // For example, with points at x 0, 1000 and 5000, pasting 1000/7 overwrites the y
                // value at 1000, while pasting 2000/9 appends a point. The order is fixed later by
                // sorting.
                int updateItemIndex = newSamplingPoints.FindIndex(x => x.XValue == point.XValue);
                if (updateItemIndex != -1)
                {
                    newSamplingPoints[updateItemIndex] = point;
                }
                else
                {
                    // New points beyond 16 are dropped; updates of existing x values still do not
                    // count against the limit, but the loop stops at the first point that would
                    // exceed it.
                    if (newSamplingPoints.Count >= MAX_COUNT_SAMPLING_POINTS)
                    {
                        break;
                    }
                    newSamplingPoints.Add(point);
                }
            }

            // The merged or replacing list becomes the bound list for the current unit.
            UpdateDataSourceWithList(newSamplingPoints);
        }

        /// <summary>
        /// Returns a clone so a cancelled paste leaves the bound list untouched; returns null for
        /// an unknown unit.
        /// </summary>
        protected virtual SamplingPointListType GetSamplingPointList()
        {
            // The list is chosen by the stored unit string, which InitPanel and
            // cmbXAxisUnit_SelectedIndexChanged keep in step with the combo.
            if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.ohm))
            {
                return mSamplingPointListOhm.Clone() as SamplingPointListType;
            }

            if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.mV))
            {
                return mSamplingPointListMv.Clone() as SamplingPointListType;
            }

            if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.Hz))
            {
                return mSamplingPointListHz.Clone() as SamplingPointListType;
            }

            return null;
        }

        private void UpdateDataSourceWithList(SamplingPointListType targetList)
        {
            // The grid is detached while the bound list is swapped and sorted so it never displays
            // a half-updated list.
            this.dgvSamplingPoints.DataSource = null;

            if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.ohm))
            {
                this.mSamplingPointListOhm = targetList;
                this.bsSamplingPoints.DataSource = this.mSamplingPointListOhm;
            }
            else if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.mV))
            {
                // In the mV case the field gets a new list built from targetList's elements. The
                // ohm and Hz cases store targetList itself.
                this.mSamplingPointListMv = new SamplingPointListType(targetList.ToArray());
                this.bsSamplingPoints.DataSource = this.mSamplingPointListMv;
            }
            else if (CharCurveSourceWizardData.XAxisUnit == EnumDesc.GetDescription(XAxisUnits.Hz))
            {
                this.mSamplingPointListHz = targetList;
                this.bsSamplingPoints.DataSource = this.mSamplingPointListHz;
            }
            // Sorting by x restores the order that updateCurve and the grid expect, since merged
            // points were appended at the end.
            if (this.bsSamplingPoints.DataSource is SamplingPointListType)
            {
                (this.bsSamplingPoints.DataSource as SamplingPointListType).Sort(SamplingPoint.compare);
            }

            this.dgvSamplingPoints.DataSource = this.bsSamplingPoints;
            this.dgvSamplingPoints.ClearSelection();
            // A paste that reaches 16 points removes the grid's new row straight away.
            this.dgvSamplingPoints.AllowUserToAddRows = this.bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;
            this.setRowNumbers();
            this.drawZedGraph();
        }
        #endregion Public Members

        #region Private Members

        /// <summary>
        /// This uses no instance state, so it can parse pasted lines without a panel.
        /// </summary>
        internal static IList<SamplingPoint> ParseSamplingPoints(IEnumerable<string> lines)
        {
            List<SamplingPoint> samplingPoints = new List<SamplingPoint>();
            foreach (string line in lines)
            {
                // Only the last two tab-separated fields are used, as x then y, so pasted rows
                // with leading columns such as an index still parse. Lines with fewer than two
                // fields or unparsable numbers are skipped.
                string[] values = line.Split('\t');
                // The last field is read as y and the one before it as x. For example,
                // "3\t100\t200" gives x 100 and y 200, while "100" alone is skipped.
                if (values.Length > 1 &&
                    Parsers.TryParse(values[values.Length - 1], out double yValue) &&
                    Parsers.TryParse(values[values.Length - 2], out double xValue))
                {
                    samplingPoints.Add(new SamplingPoint(xValue, yValue));
                }
            }
            return samplingPoints;
        }

        #endregion Private Members

        private void dgvSamplingPoints_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // New rows start at x = 0 and y = 0; the zero x value is then subject to the
            // uniqueness and positivity checks on validation.
            e.Row.Cells[0].Value = SAMPLING_POINTS_DEFAULT_VALUE;
            // The count is checked before writing the second cell, so a row with a single column
            // does not throw.
            if (e.Row.Cells.Count > 1)
            {
                e.Row.Cells[1].Value = SAMPLING_POINTS_DEFAULT_VALUE;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Releasing the container also releases the binding source, tooltip and context menu
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires every grid and combo event. The binding
        /// source starts with typeof(SamplingPointListType) as its DataSource, so the grid knows
        /// its columns before InitPanel binds a real list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.Windows.Forms.Label lblYAxisUnitGroup;
            System.Windows.Forms.Label lblYAxisUnit;
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle colXAxisCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle colYAxisCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PanelCharCurveSource));
            this.zedGraph = new ZedGraphControl();
            this.cmbInputChannel = new ComboBoxEdit();
            this.lblInputChannel = new System.Windows.Forms.Label();
            this.tlpMain = new TableLayoutPanel();
            this.dgvSamplingPoints = new SamplingPointTable();
            this.colXAxis = new DataGridViewTextBoxColumn();
            this.colYAxis = new DataGridViewTextBoxColumn();
            this.cmbYAxisUnitGroup = new ComboBox();
            this.cmbXAxisUnit = new ComboBox();
            this.cmbYAxisUnit = new ComboBox();
            this.lblXAxisUnit = new System.Windows.Forms.Label();
            this.bsSamplingPoints = new BindingSource(this.components);
            this.errTip = new ToolTip(this.components);
            this.cmsDelete = new ContextMenuStrip(this.components);
            this.tmiDeleteRow = new ToolStripMenuItem();
            lblYAxisUnitGroup = new System.Windows.Forms.Label();
            lblYAxisUnit = new System.Windows.Forms.Label();
            this.tlpMain.SuspendLayout();
            ((ISupportInitialize)(this.dgvSamplingPoints)).BeginInit();
            ((ISupportInitialize)(this.bsSamplingPoints)).BeginInit();
            this.cmsDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblYAxisUnitGroup
            // 
            lblYAxisUnitGroup.AutoSize = true;
            lblYAxisUnitGroup.Dock = DockStyle.Top;
            lblYAxisUnitGroup.Location = new Point(13, 77);
            lblYAxisUnitGroup.Margin = new Padding(3, 6, 3, 0);
            lblYAxisUnitGroup.Name = "lblYAxisUnitGroup";
            lblYAxisUnitGroup.Size = new Size(112, 13);
            lblYAxisUnitGroup.TabIndex = 4;
            lblYAxisUnitGroup.Text = "&Y Axis unit group";
            // 
            // lblYAxisUnit
            // 
            lblYAxisUnit.AutoSize = true;
            lblYAxisUnit.Dock = DockStyle.Top;
            lblYAxisUnit.Location = new Point(131, 77);
            lblYAxisUnit.Margin = new Padding(3, 6, 3, 0);
            lblYAxisUnit.Name = "lblYAxisUnit";
            lblYAxisUnit.Size = new Size(74, 13);
            lblYAxisUnit.TabIndex = 5;
            lblYAxisUnit.Text = "Y &Axis unit";
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = DockStyle.Fill;
            this.zedGraph.Location = new Point(10, 10);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0D;
            this.zedGraph.ScrollMaxX = 0D;
            this.zedGraph.ScrollMaxY = 0D;
            this.zedGraph.ScrollMaxY2 = 0D;
            this.zedGraph.ScrollMinX = 0D;
            this.zedGraph.ScrollMinY = 0D;
            this.zedGraph.ScrollMinY2 = 0D;
            this.zedGraph.Size = new Size(409, 306);
            this.zedGraph.TabIndex = 0;
            this.zedGraph.TabStop = false;
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = SystemColors.Window;
            this.tlpMain.SetColumnSpan(this.cmbInputChannel, 2);
            this.cmbInputChannel.Dock = DockStyle.Top;
            this.cmbInputChannel.Location = new Point(13, 19);
            this.cmbInputChannel.MnemonicControl = this.lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new Size(192, 22);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.UseLabelTooltip = true;
            this.cmbInputChannel.Visible = false;
            // 
            // lblInputChannel
            // 
            this.lblInputChannel.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInputChannel, 2);
            this.lblInputChannel.Dock = DockStyle.Top;
            this.lblInputChannel.Location = new Point(13, 0);
            this.lblInputChannel.Margin = new Padding(3, 0, 3, 3);
            this.lblInputChannel.Name = "lblInputChannel";
            this.lblInputChannel.Size = new Size(192, 13);
            this.lblInputChannel.TabIndex = 0;
            this.lblInputChannel.Text = "&Input channel";
            this.lblInputChannel.Visible = false;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tlpMain.Controls.Add(this.lblInputChannel, 0, 0);
            this.tlpMain.Controls.Add(this.dgvSamplingPoints, 0, 5);
            this.tlpMain.Controls.Add(this.cmbInputChannel, 0, 1);
            this.tlpMain.Controls.Add(this.cmbYAxisUnitGroup, 0, 4);
            this.tlpMain.Controls.Add(this.cmbXAxisUnit, 1, 2);
            this.tlpMain.Controls.Add(this.cmbYAxisUnit, 1, 4);
            this.tlpMain.Controls.Add(lblYAxisUnit, 1, 3);
            this.tlpMain.Controls.Add(lblYAxisUnitGroup, 0, 3);
            this.tlpMain.Controls.Add(this.lblXAxisUnit, 0, 2);
            this.tlpMain.Dock = DockStyle.Right;
            this.tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new Point(419, 10);
            this.tlpMain.Margin = new Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(10, 0, 0, 0);
            this.tlpMain.RowCount = 6;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.Size = new Size(208, 306);
            this.tlpMain.TabIndex = 1;
            // 
            // dgvSamplingPoints
            // 
            this.dgvSamplingPoints.AllowUserToResizeRows = false;
            this.dgvSamplingPoints.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSamplingPoints.BackgroundColor = SystemColors.Control;
            this.dgvSamplingPoints.BorderStyle = BorderStyle.None;
            this.dgvSamplingPoints.CanPasteFromExcel = true;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            columnHeadersCellStyle.BackColor = SystemColors.Control;
            columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.NullValue = null;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvSamplingPoints.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSamplingPoints.Columns.AddRange(new DataGridViewColumn[] {
                this.colXAxis,
                this.colYAxis});
            this.tlpMain.SetColumnSpan(this.dgvSamplingPoints, 2);
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.NullValue = null;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvSamplingPoints.DefaultCellStyle = defaultCellStyle;
            this.dgvSamplingPoints.Dock = DockStyle.Fill;
            this.dgvSamplingPoints.EnableHeadersVisualStyles = false;
            this.dgvSamplingPoints.Location = new Point(13, 120);
            this.dgvSamplingPoints.Name = "dgvSamplingPoints";
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = SystemColors.Control;
            rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvSamplingPoints.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.dgvSamplingPoints.RowHeadersWidth = 50;
            this.dgvSamplingPoints.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSamplingPoints.ShowEditingIcon = false;
            this.dgvSamplingPoints.Size = new Size(192, 183);
            this.dgvSamplingPoints.TabIndex = 8;
            this.dgvSamplingPoints.OnPasteFromClipboard += new EventHandler<PasteFromClipboardEventArgs>(this.dgvSamplingPoints_OnPasteFromClipboard);
            this.dgvSamplingPoints.CellEndEdit += new DataGridViewCellEventHandler(this.dgvSamplingPoints_CellEndEdit);
            this.dgvSamplingPoints.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvSamplingPoints_CellValidating);
            this.dgvSamplingPoints.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.dgvSamplingPoints_DefaultValuesNeeded);
            this.dgvSamplingPoints.SelectionChanged += new EventHandler(this.dgvSamplingPoints_SelectionChanged);
            this.dgvSamplingPoints.UserDeletedRow += new DataGridViewRowEventHandler(this.dgvSamplingPoints_UserDeletedRow);
            this.dgvSamplingPoints.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dgvSamplingPoints_UserDeletingRow);
            this.dgvSamplingPoints.MouseUp += new MouseEventHandler(this.dgvSamplingPoints_MouseUp);
            // 
            // colXAxis
            // 
            this.colXAxis.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colXAxis.DataPropertyName = "XValue";
            colXAxisCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colXAxisCellStyle.NullValue = null;
            this.colXAxis.DefaultCellStyle = colXAxisCellStyle;
            this.colXAxis.FillWeight = 40F;
            this.colXAxis.HeaderText = "";
            this.colXAxis.MaxInputLength = 50;
            this.colXAxis.Name = "colXAxis";
            this.colXAxis.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colYAxis
            // 
            this.colYAxis.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colYAxis.DataPropertyName = "YValue";
            colYAxisCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colYAxisCellStyle.NullValue = null;
            this.colYAxis.DefaultCellStyle = colYAxisCellStyle;
            this.colYAxis.FillWeight = 40F;
            this.colYAxis.HeaderText = "";
            this.colYAxis.MaxInputLength = 50;
            this.colYAxis.Name = "colYAxis";
            this.colYAxis.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // cmbYAxisUnitGroup
            // 
            this.cmbYAxisUnitGroup.Dock = DockStyle.Top;
            this.cmbYAxisUnitGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbYAxisUnitGroup.Location = new Point(13, 93);
            this.cmbYAxisUnitGroup.Name = "cmbYAxisUnitGroup";
            this.cmbYAxisUnitGroup.Size = new Size(112, 21);
            this.cmbYAxisUnitGroup.TabIndex = 6;
            this.cmbYAxisUnitGroup.SelectedIndexChanged += new EventHandler(this.cmbYAxisUnitGroup_SelectedIndexChanged);
            // 
            // cmbXAxisUnit
            // 
            this.cmbXAxisUnit.Dock = DockStyle.Top;
            this.cmbXAxisUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbXAxisUnit.Location = new Point(131, 47);
            this.cmbXAxisUnit.Name = "cmbXAxisUnit";
            this.cmbXAxisUnit.Size = new Size(74, 21);
            this.cmbXAxisUnit.TabIndex = 3;
            this.cmbXAxisUnit.SelectedIndexChanged += new EventHandler(this.cmbXAxisUnit_SelectedIndexChanged);
            // 
            // cmbYAxisUnit
            // 
            this.cmbYAxisUnit.Dock = DockStyle.Top;
            this.cmbYAxisUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbYAxisUnit.Location = new Point(131, 93);
            this.cmbYAxisUnit.Name = "cmbYAxisUnit";
            this.cmbYAxisUnit.Size = new Size(74, 21);
            this.cmbYAxisUnit.Sorted = true;
            this.cmbYAxisUnit.TabIndex = 7;
            this.cmbYAxisUnit.SelectedIndexChanged += new EventHandler(this.cmbYAxisUnit_SelectedIndexChanged);
            // 
            // lblXAxisUnit
            // 
            this.lblXAxisUnit.AutoSize = true;
            this.lblXAxisUnit.Dock = DockStyle.Top;
            this.lblXAxisUnit.Location = new Point(13, 50);
            this.lblXAxisUnit.Margin = new Padding(3, 6, 3, 0);
            this.lblXAxisUnit.Name = "lblXAxisUnit";
            this.lblXAxisUnit.Size = new Size(112, 13);
            this.lblXAxisUnit.TabIndex = 2;
            this.lblXAxisUnit.Text = "&X Axis unit";
            // 
            // bsSamplingPoints
            // 
            this.bsSamplingPoints.AllowNew = true;
            this.bsSamplingPoints.DataSource = typeof(SamplingPointListType);
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = ToolTipIcon.Error;
            // 
            // cmsDelete
            // 
            this.cmsDelete.Items.AddRange(new ToolStripItem[] {
                this.tmiDeleteRow});
            this.cmsDelete.LayoutStyle = ToolStripLayoutStyle.Table;
            this.cmsDelete.Name = "cmsGroupesOnItem";
            this.cmsDelete.Size = new Size(131, 26);
            // 
            // tmiDeleteRow
            // 
            this.tmiDeleteRow.Image = ((Image)(resources.GetObject("tmiDeleteRow.Image")));
            this.tmiDeleteRow.Name = "tmiDeleteRow";
            this.tmiDeleteRow.Size = new Size(130, 22);
            this.tmiDeleteRow.Text = "Delete row";
            this.tmiDeleteRow.Click += new EventHandler(this.tmiDeleteRow_Click);
            // 
            // PanelCharCurveSource
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(this.tlpMain);
            this.Description = "Adjust the sampling points using the grid on the right side.";
            this.FocusedControl = this.cmbXAxisUnit;
            this.Headline = "Characteristic Curve Properties";
            this.Name = "PanelCharCurveSource";
            this.Padding = new Padding(10);
            this.Size = new Size(637, 326);
            this.Load += new EventHandler(this.PanelCharCurveSource_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((ISupportInitialize)(this.dgvSamplingPoints)).EndInit();
            ((ISupportInitialize)(this.bsSamplingPoints)).EndInit();
            this.cmsDelete.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}

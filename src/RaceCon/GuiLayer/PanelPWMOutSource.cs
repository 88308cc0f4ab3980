/*
 * Implements a wizard page for a PWM output source: the user picks an input channel, an output
 * frequency, a measurement sheet and a curve of sampling points. The points live in a
 * SamplingPointListType bound through bsSamplingPoints to the grid and are plotted in a ZedGraph
 * pane, with blue arrows marking the selected rows. InitPanel copies the wizard data into the
 * controls, working on a clone of the stored list. The grid handlers keep X values unique and the
 * list sorted, refuse deletion at two points and stop adding at sixteen. BeforePanelLeave writes
 * everything back, and wantToCancel asks before edited points are thrown away.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

using GardeVik;

using RaceCon;
using RaceCon.Common;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

using ZedGraph;

#endregion

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// All state is read from and written to the shared WizardData object, seen through the
    /// PWMOutSourceWizardData property. The controls hold the edits in between.
    /// </summary>
    internal sealed class PanelPWMOutSource : PanelWizardBase
    {
        /// <summary>
        /// Upper limit on points in the list. It is checked when the add row is enabled, when
        /// pasted points are merged, and it is passed to the paste query.
        /// </summary>
        private const ushort MAX_COUNT_SAMPLING_POINTS = 16;
        /// <summary>
        /// Used as both X and Y of the first default point and as the starting value of a new grid
        /// row.
        /// </summary>
        private const ushort SAMPLING_POINTS_DEFAULT_VALUE = 0;

        #region Constructors

        /// <summary>
        /// The Tag of each input control is set to the model type whose value that control edits.
        /// </summary>
        public PanelPWMOutSource()
        {
            this.InitializeComponent();
            this.cmbInputChannel.Tag = typeof(PwmInputChannelRef);
            this.nudOutputFrequency.Tag = typeof(PwmOutFrequency);
            this.dgvSamplingPoints.Tag = typeof(Curve);      
        }

        #endregion

        #region Private method members

        /// <summary>
        /// Loads the page from the wizard data. The clone must be bound before formatColumn runs,
        /// because formatColumn casts the binding source's DataSource to the list.
        /// </summary>
        public override void InitPanel()
        {
            // With no input channel the X unit, axis title and X column header stay empty.
            string xUnit = string.Empty;
            string yUnit = this.PWMOutSourceWizardData.Unit.Name;
            if (this.PWMOutSourceWizardData.InputChannel != null)
            {
                xUnit = this.PWMOutSourceWizardData.InputChannel.Unit;
            }

            bool editMode = this.PWMOutSourceWizardData.IsEditMode();
            // Device must be a Platform here, or the cast throws.
            Platform platform = (Platform)this.PWMOutSourceWizardData.Device;
            // In edit mode the current source is passed in so its own channel can still be
            // offered.
            List<object> inputChannelList = new List<object>(platform.getAvailableInputChannels(
                AvailableChannelsMode.AllButMasterDeviceChannels, false, true, editMode ? PWMOutSourceWizardData.MeasSource : null).ToArray());

            // The list is filled before SelectedItem is set, so the stored channel is one of the
            // items.
            this.cmbInputChannel.fillItemList(inputChannelList);
            this.cmbInputChannel.SelectedItem = this.PWMOutSourceWizardData.InputChannel;
            this.nudOutputFrequency.Value = PWMOutSourceWizardData.Frequency;
            // The grid edits a clone, so the wizard data changes only when BeforePanelLeave writes
            // the list back.
            this.bsSamplingPoints.DataSource = this.PWMOutSourceWizardData.SamplingPointList.Clone() as SamplingPointListType;
            this.formatColumn(0);
            this.formatColumn(1);

            // Init graph panel
            this.zedGraph.GraphPane.Title.Text = String.Empty;
            // The X axis shows the input channel's unit and the Y axis shows the wizard data unit,
            // the same texts the grid headers get below.
            this.zedGraph.GraphPane.XAxis.Title.Text = xUnit;
            this.zedGraph.GraphPane.YAxis.Title.Text = yUnit;
            this.zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = this.zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.XAxis.MajorGrid.Color = this.zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;

            // Init grid - we have to set the data source again to update the column headers in case of changing szenarios
            this.dgvSamplingPoints.DataSource = this.bsSamplingPoints;
            // The data source is assigned again here so the column headers are rebuilt for the
            // current units.
            this.dgvSamplingPoints.AllowUserToAddRows = bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;

            // Headers are set after the grid is bound again, so the rebinding does not replace
            // them.
            this.dgvSamplingPoints.Columns[0].HeaderText = xUnit;
            this.dgvSamplingPoints.Columns[1].HeaderText = yUnit;

            // The grid is editable only once an input channel is chosen, because the default
            // points depend on that channel's range.
            this.dgvSamplingPoints.Enabled = this.PWMOutSourceWizardData.InputChannel != null;

            // The combo's items are added in OnLoad. Here only the text is set, so a sheet name
            // not in the list is still shown.
            this.cmbMeasurementSheet.Text = this.PWMOutSourceWizardData.MeasSheet;

            // display graph in the background
            this.zedGraph.GraphPane.GraphObjList.Move(0, -999);
            // Row headers are numbered before the curve and arrows are drawn from the bound list.
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// The only requirement checked is a selected input channel. Frequency and points are not
        /// validated here.
        /// </summary>
        public override bool IsInputValid(GardeVik.LeaveAction action)
        {
            // Going back skips validation and clears any error tip still shown.
            if (action == GardeVik.LeaveAction.Back)
            {
                this.errTip.RemoveAll();
                return true;
            }
            // The error tip appears 5 pixels below the channel combo, and the page is not left.
            if (this.getInputChannel() == null)
            {
                this.errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                this.errTip.Show(App.Properties.Resources.strNoInputSelected, this.cmbInputChannel, 0, this.cmbInputChannel.Height + 5);
                return false;
            }
            // A valid leave clears any tip left from an earlier failed attempt.
            this.errTip.RemoveAll();
            return true;
        }

        /// <summary>
        /// Writes every control back on each leave, including Back, and never sets e.Cancel. The
        /// bound list instance itself is handed over. InitPanel clones it again on re-entry, so
        /// later grid edits do not reach the stored object.
        /// </summary>
        public override void BeforePanelLeave(GardeVik.LeaveAction action, System.ComponentModel.CancelEventArgs e)
        {
            Channel inputChannel = this.getInputChannel();
            this.PWMOutSourceWizardData.InputChannel = inputChannel;
            this.PWMOutSourceWizardData.SamplingPointList = bsSamplingPoints.DataSource as SamplingPointListType;
            // The up-down control's maximum is 1000, so the value fits the uint cast.
            this.PWMOutSourceWizardData.Frequency = (uint)nudOutputFrequency.Value;
            this.PWMOutSourceWizardData.MeasSheet = cmbMeasurementSheet.Text;
        }

        /// <summary>
        /// Handles grid editing keys before the grid does. Returning true consumes the key, and
        /// every other case goes to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                if (this.dgvSamplingPoints.IsCurrentCellInEditMode)
                {
                    // The edit is cancelled first so EndEdit commits the original value, not the
                    // typed text.
                    this.dgvSamplingPoints.CancelEdit();
                    this.dgvSamplingPoints.EndEdit();
                    return true;
                }
            }
            else if (keyData == Keys.Tab || keyData == Keys.Enter)
            {
                if (this.dgvSamplingPoints.IsCurrentCellInEditMode)
                {
                    // Tab or Enter in the X cell moves right to the Y cell of the same row instead
                    // of leaving the row.
                    if (this.dgvSamplingPoints.CurrentCell.ColumnIndex == 0)
                    {
                        // The Right key is passed to the grid's processCmdKey so the current cell
                        // moves to the Y column.
                        this.dgvSamplingPoints.processCmdKey(Keys.Right);
                        return true;
                    }
                }
                else if (keyData == Keys.Tab)
                {
                    DataGridViewCell cell = this.dgvSamplingPoints.CurrentCell;
                    // When Tab leaves the X cell of the new row with an X that is already in the
                    // list, editing returns to that cell. This stops a duplicate point from being
                    // committed.
                    if (cell != null && cell.RowIndex == this.dgvSamplingPoints.NewRowIndex && cell.ColumnIndex == 0)
                    {
                        SamplingPointListType samplingPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;
                        if (samplingPointList.containsXValue(samplingPointList[cell.RowIndex].XValue, cell.RowIndex))
                        {
                            this.dgvSamplingPoints.CurrentCell = this.dgvSamplingPoints.Rows[cell.RowIndex].Cells[0];
                            this.dgvSamplingPoints.BeginEdit(false);
                        }
                    }
                }
            }
            // Any key not consumed above, including Escape outside edit mode, gets the default
            // processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shows the measurement sheet label and combo, which start hidden, and replaces the fixed
        /// frequency unit text with the unit from the application settings.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Column headers grow to fit their text, since InitPanel and updateXAxisUnit set unit
            // texts of varying length.
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lblOutputFreqUnit.Text = RaceCon.Common.RcSettings.Default.strDefUnitFrequency;
            this.lblMeasurementSheet.Visible = this.cmbMeasurementSheet.Visible = true;
            // The measurement sheet names come from the vehicle that owns the device.
            this.cmbMeasurementSheet.Items.AddRange(this.PWMOutSourceWizardData.Device.getParent<Vehicle>().GetMeasSheetNamesList().ToArray());
            this.setRowNumbers();
        }

        #endregion

        #region Internal property members

        /// <summary>
        /// Returns null when WizardData is a different type, and any member access on it then
        /// throws.
        /// </summary>
        internal PWMOutSourceWizardData PWMOutSourceWizardData
        {
            get
            {
                return this.WizardData as PWMOutSourceWizardData;
            }
        }

        #endregion

        #region Implementation - Events

        /// <summary>
        /// Order matters: the new default list must be bound before drawZedGraph so the graph shows
        /// the new points, not the old ones.
        /// </summary>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            Channel channel = this.getInputChannel();
            this.updateXAxisUnit(channel);
            this.updateSamplingPoints(channel);

            // draw graph
            this.drawZedGraph();
        }

        /// <summary>
        /// Only a selected BoxElement can be edited. Nothing happens when the sender is not a
        /// ComboBoxEdit or nothing is selected, and the combo is refreshed only when RequestEditing
        /// returns true.
        /// </summary>
        private void cmbInputChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            ComboBoxEdit cmbBox = sender as ComboBoxEdit;
            BoxElement cmbBoxSelected = cmbBox?.SelectedItem as BoxElement;
            if (cmbBoxSelected?.RequestEditing(sender) ?? false)
                cmbBox.Refresh();
        }

        /// <summary>
        /// Runs only while a cell is being edited, so moving through cells without typing is not
        /// checked. Both columns must parse as a number, and only the X column must also be unique.
        /// Setting e.Cancel keeps the cursor in the cell until the value is fixed or Escape is
        /// pressed.
        /// </summary>
        private void dgvSamplingPoints_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.dgvSamplingPoints.EditingControl != null)
            {
                try
                {
                    // double.Parse uses the current culture. Text that fails to parse lands in the
                    // catch below, and the cell stays in edit mode.
                    double newValue = double.Parse(e.FormattedValue.ToString());

                    // Check double values in grid - upper grid
                    if (e.ColumnIndex == 0)
                    {
                        // containsXValue is given the edited row index, so a cell keeping its own
                        // value does not count as a duplicate.
                        if ((bsSamplingPoints.DataSource as SamplingPointListType).containsXValue(newValue, e.RowIndex))
                        {
                            // The tip is anchored to the editing control's left and bottom.
                            this.errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                            this.errTip.Show("The x values must be unique! (Press ESC to cancel)", this.dgvSamplingPoints.EditingControl, this.dgvSamplingPoints.EditingControl.Left, this.dgvSamplingPoints.EditingControl.Bottom);
                            e.Cancel = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any parse failure, including empty text, ends here with the same message.
                    this.errTip.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                    this.errTip.Show("You have to enter a floating point number! (Press ESC to cancel)", this.dgvSamplingPoints.EditingControl, this.dgvSamplingPoints.EditingControl.Left, this.dgvSamplingPoints.EditingControl.Bottom);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Clears the validation tips, then, after an X edit of a bound row, re-sorts the list with
        /// SamplingPoint.compare. The current point is captured before sorting and found again by
        /// reference with IndexOf, so the selection follows it to its new row, landing on its Y
        /// cell.
        /// </summary>
        private void dgvSamplingPoints_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.errTip.RemoveAll();

            // Check new value - upper grid
            if (e.ColumnIndex == 0 && e.RowIndex < this.bsSamplingPoints.Count)
            {
                SamplingPoint oldSamplingPoint = this.bsSamplingPoints.Current as SamplingPoint;

                // Sort the SamplingPoints
                if (this.bsSamplingPoints.DataSource is SamplingPointListType)
                {
                    (this.bsSamplingPoints.DataSource as SamplingPointListType).Sort(SamplingPoint.compare);
                }
                // The sort changes the list in place, so the grid is told to re-read all rows.
                this.bsSamplingPoints.ResetBindings(false);
                this.dgvSamplingPoints.ClearSelection();

                // Select previously selected row 
                if (oldSamplingPoint != null && this.bsSamplingPoints.Contains(oldSamplingPoint))
                {
                    this.dgvSamplingPoints.SetCurrentCellInvoked(this.dgvSamplingPoints.Rows[this.bsSamplingPoints.IndexOf(oldSamplingPoint)].Cells[1]);
                }
            }
            // The add row is offered only while fewer than MAX_COUNT_SAMPLING_POINTS points exist.
            this.dgvSamplingPoints.AllowUserToAddRows = bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;
            // The new value may change how many decimals the list reports for this column, so its
            // format is refreshed.
            this.formatColumn(e.ColumnIndex);
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// Fires when the user deletes a row from the grid directly. The deletion is cancelled
        /// while the list holds two points or fewer.
        /// </summary>
        private void dgvSamplingPoints_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Min. 2 SamplingPoint in a list
            if ((bsSamplingPoints.DataSource as SamplingPointListType).Count <= 2)
            {
                e.Cancel = true;
            }
        }

        private void dgvSamplingPoints_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Removing a point can change the decimals needed in either column.
            this.formatColumn(0);
            this.formatColumn(1);
            // A deletion always leaves fewer than the maximum, so adding rows can be re-enabled
            // unconditionally.
            this.dgvSamplingPoints.AllowUserToAddRows = true;
            this.setRowNumbers();
            this.drawZedGraph();
        }

        /// <summary>
        /// When the selection moves into the Y cell of the new row and that row's X already exists,
        /// editing returns to its X cell. In every case with a current cell, the selection arrows
        /// are redrawn afterwards. The curve is left alone.
        /// </summary>
        private void dgvSamplingPoints_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = dgvSamplingPoints.CurrentCell;
            if (cell == null) return;

            // Check double values in grid - listbox - upper grid
            if (cell.RowIndex == this.dgvSamplingPoints.NewRowIndex && cell.ColumnIndex == 1)
            {
                // Until a list is bound, the DataSource is a type object, and there is nothing to
                // check.
                if (!(this.bsSamplingPoints.DataSource is SamplingPointListType samplingPointList))
                {
                    return;
                }
                // The new row may have no list item, and then indexing would throw.
                if (cell.RowIndex < 0 || (cell.RowIndex >= samplingPointList.Count))
                {
                    return;
                }

                if (samplingPointList.containsXValue(samplingPointList[cell.RowIndex].XValue, cell.RowIndex))
                {
                    if (cell.RowIndex < 0 || cell.RowIndex >= this.dgvSamplingPoints.RowCount)
                    {
                        return;
                    }
                    this.dgvSamplingPoints.CurrentCell = this.dgvSamplingPoints.Rows[cell.RowIndex].Cells[0];
                    this.dgvSamplingPoints.BeginEdit(false);
                }
            }

            // Only the arrows change with the selection, so the curve is not rebuilt.
            updateGraphicalObjects();
        }

        /// <summary>
        /// Opens the delete menu on a right click over a bound row's cell or row header. It is not
        /// shown while editing, on the placeholder row, when only two points remain, or when the
        /// current row has uncommitted changes.
        /// </summary>
        private void dgvSamplingPoints_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // HitTest gives -1 for headers and empty space, which passes the count check but fails
            // the hit type check below.
            DataGridView.HitTestInfo info = this.dgvSamplingPoints.HitTest(e.X, e.Y);

            if (this.dgvSamplingPoints.IsCurrentCellInEditMode)
            {
                return;
            }

            // This returns for hits below the last bound item, such as the new-row placeholder.
            if (info.RowIndex >= bsSamplingPoints.Count)
            {
                return;
            }

            if (info.Type == DataGridViewHitTestType.Cell || info.Type == DataGridViewHitTestType.RowHeader)
            {
                // The clicked row is selected first, so the delete menu item later removes that
                // row through SelectedRows[0].
                this.dgvSamplingPoints.setSelectedRow(info.RowIndex, info.ColumnIndex, true);
                if (this.dgvSamplingPoints.SelectedRows.Count > 0 && this.dgvSamplingPoints.SelectedRows[0].IsNewRow)
                {
                    return;
                }

                // Min. 2 SamplingPoints in a list
                if (bsSamplingPoints.Count > 2 && !this.dgvSamplingPoints.IsCurrentRowDirty)
                {
                    // The click point is converted to screen coordinates because the menu is
                    // positioned on the screen.
                    this.cmsDelete.Show(this.dgvSamplingPoints.PointToScreen(new Point(e.X, e.Y)));
                }
            }
        }

        /// <summary>
        /// The two-point minimum was already checked in the MouseUp handler before the menu was
        /// shown.
        /// </summary>
        private void tmiDeleteRow_Click(object sender, EventArgs e)
        {
            this.bsSamplingPoints.RemoveAt(this.dgvSamplingPoints.SelectedRows[0].Index);
            // This reuses the post-delete refresh. That handler never reads its arguments, so null
            // is passed.
            this.dgvSamplingPoints_UserDeletedRow(null, null);
        }

        #endregion

        #region Private method members

        /// <summary>
        /// Draws in two steps: the curve, then the arrows. Each step recalculates the axes and
        /// repaints.
        /// </summary>
        private void drawZedGraph()
        {
            // Until a list is bound, the data source is still the designer's type object, so
            // nothing is drawn.
            if (bsSamplingPoints.DataSource is SamplingPointListType)
            {
                this.updateCurve();
                this.updateGraphicalObjects();
            }
        }

        /// <summary>
        /// Rebuilds the single curve from the bound list in list order. With no channel selected
        /// the pane is left empty, though the axes are still recalculated.
        /// </summary>
        private void updateCurve()
        {
            GraphPane pane = this.zedGraph.GraphPane;
            pane.CurveList.Clear();

            // new curve
            if (this.getInputChannel() != null)
            {
                SamplingPointListType list = (bsSamplingPoints.DataSource as SamplingPointListType);
                PointPairList pointPairs = new PointPairList();
                foreach (SamplingPoint point in list)
                {
                    // Values are rounded to 8 decimal places before plotting.
                    pointPairs.Add(new PointPair(Conversion.round(point.XValue, 8), Conversion.round(point.YValue, 8)));
                }
                pane.AddCurve("", pointPairs, Color.Red, SymbolType.Diamond);
            }
            // AxisChange rescales the axes to the new data. updateGraphicalObjects reads that Y
            // maximum for the arrow lengths.
            this.zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }

        /// <summary>
        /// Replaces all graph objects with one arrow for each selected row that is bound to a
        /// point. The new-row placeholder has no DataBoundItem and gets no arrow.
        /// </summary>
        private void updateGraphicalObjects()
        {
            GraphPane pane = this.zedGraph.GraphPane;
            pane.GraphObjList.Clear();

            if (this.dgvSamplingPoints.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.dgvSamplingPoints.SelectedRows)
                {
                    if (row.DataBoundItem != null)
                    {
                        // The point is looked up by the grid row index, which works because rows
                        // and list items share the same order.
                        SamplingPoint selectedPoint = bsSamplingPoints[row.Index] as SamplingPoint;
                        // The arrow points at the selected point from above or below, depending on
                        // which half of the Y axis the point is in, so it stays inside the plot.
                        // Its length is a fifth of the axis maximum. For example, with a maximum
                        // of 100, a point at Y=80 gets an arrow from 60 up to 80, and a point at
                        // Y=10 gets one from 30 down to 10.
                        int sign = (selectedPoint.YValue > (pane.YAxis.Scale.Max / 2)) ? +1 : -1;
                        ArrowObj arrow = new ArrowObj(selectedPoint.XValue, selectedPoint.YValue - (pane.YAxis.Scale.Max / 5.0) * sign, selectedPoint.XValue, selectedPoint.YValue);
                        arrow.Line.Color = Color.Blue;
                        pane.GraphObjList.Add(arrow);
                    }
                }
            }
            // The axes are recalculated after the arrows are added, then the chart is repainted.
            this.zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }

        /// <summary>
        /// Only the X side follows the channel. The Y unit comes from the wizard data and does not
        /// change here.
        /// </summary>
        private void updateXAxisUnit(Channel channel)
        {
            string xUnit = channel != null ? channel.Unit : string.Empty;
            this.zedGraph.GraphPane.XAxis.Title.Text = xUnit;
            this.dgvSamplingPoints.Columns[0].HeaderText = xUnit;
        }

        private void updateSamplingPoints(Channel channel)
        {
            // Changing the channel always discards the edited points and replaces them with that
            // channel's defaults.
            this.bsSamplingPoints.DataSource = this.getNewSamplingPointList(channel);
            // As in InitPanel, the grid is disabled while no channel is chosen.
            this.dgvSamplingPoints.Enabled = channel != null;
            this.formatColumn(0);
            this.formatColumn(1);
        }

        /// <summary>
        /// Builds the default curve for a channel from its Min and Max. A null channel gives an
        /// empty list.
        /// </summary>
        private SamplingPointListType getNewSamplingPointList(Channel channel)
        {
            SamplingPointListType list = new SamplingPointListType();

            // add sampling points
            if (channel != null)
            {
                double min = channel.Min;
                double max = channel.Max;
                double x1 = max;
                // A new list always starts with two points, the first at (0, 0). This matches the
                // two-point minimum that deletion enforces.
                list.Add(new SamplingPoint((double)SAMPLING_POINTS_DEFAULT_VALUE, (double)SAMPLING_POINTS_DEFAULT_VALUE));
                // With a negative channel minimum, the second X is half the span: (max + min) / 2
                // - min. For example, min -10 and max 30 give (30 - 10) / 2 + 10 = 20. With min >=
                // 0 the second X stays at max.
                if (min < 0.0)
                {
                    x1 = (max + min) / 2.0;
                    x1 -= min;
                }
                // The second default point always has Y = 100.
                list.Add(new SamplingPoint(x1, 100.0));
            }
            return list;
        }

        /// <summary>
        /// Writes 1-based labels into the row headers. The loop stops at the smaller of the list
        /// count and the row count, so the add row stays unnumbered. For example, three points plus
        /// the add row give the labels "1", "2", "3".
        /// </summary>
        private void setRowNumbers()
        {
            for (int i = 0; i < this.bsSamplingPoints.Count && i < this.dgvSamplingPoints.Rows.Count; i++)
            {
                this.dgvSamplingPoints.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Needs a bound list, because the cast yields null while the DataSource is still a type
        /// object.
        /// </summary>
        private void formatColumn(int colIndex)
        {
            // The column shows as many decimals as the list reports for that column, through an
            // "f" format such as "f3".
            this.dgvSamplingPoints.Columns[colIndex].DefaultCellStyle.Format =
                "f" + (this.bsSamplingPoints.DataSource as SamplingPointListType).getNumDecimalPlaces(colIndex).ToString();
        }

        /// <summary>
        /// Null when nothing is selected or when the selected item is not a Channel.
        /// </summary>
        private Channel getInputChannel()
        {
            return this.cmbInputChannel.SelectedItem as Channel;
        }

        /// <summary>
        /// Returns true to let the wizard cancel. It returns true without asking when no list is
        /// bound or the points equal the baseline, and false only when the user answers No.
        /// </summary>
        public bool wantToCancel()
        {
            SamplingPointListType samplingPointList = this.bsSamplingPoints.DataSource as SamplingPointListType;

            if (samplingPointList != null)
            {
                SamplingPointListType dbSamplingPointList;
                Channel inputChannel = this.getInputChannel();

                // The baseline is the stored curve only when editing and the channel is unchanged.
                // Otherwise it is the default list that changing the channel would have created.
                if (this.PWMOutSourceWizardData.IsEditMode())
                {
                    // The stored curve is read from the source's Curve box element.
                    if (this.PWMOutSourceWizardData.InputChannel == inputChannel)
                    {
                        // copy list from config db
                        dbSamplingPointList = this.PWMOutSourceWizardData.MeasSource.getDirectBoxElement<Curve>().SamplingPoints;
                    }
                    else
                    {
                        dbSamplingPointList = getNewSamplingPointList(inputChannel);
                    }
                }
                else
                {
                    dbSamplingPointList = getNewSamplingPointList(inputChannel);
                }

                // if user input is changed show message box otherwise return silently
                if (!samplingPointList.Equals(dbSamplingPointList) && TaskDialog.MessageBox(this,
                    Application.ProductName,
                    App.Properties.Resources.strCancelQuery,
                    App.Properties.Resources.strAdjustmentsLost,
                                              TaskDialogButtons.YesNo, SysIcons.Warning, false) == DialogResult.No)
                {
                    // No keeps the wizard open with the edits intact.
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Pastes parsed points into the grid. The user chooses, through QueryPasteReplace, to
        /// cancel, to replace the list or to merge. In a merge, a point whose X exactly equals an
        /// existing X overwrites it, and other points are appended. For example, with points at X 0
        /// and 50, pasting (50, 7) and (80, 9) overwrites the point at 50 and adds 80, giving three
        /// points.
        /// </summary>
        private void dgvSamplingPoints_OnPasteFromClipboard(object sender, PasteFromClipboardEventArgs e)
        {
            // An empty parse result ends the paste without asking anything.
            IList<SamplingPoint> samplingPoints = PanelCharCurveSource.ParseSamplingPoints(e.Lines);
            if (samplingPoints.Count == 0)
                return;

            DialogResult pasteResult = MSRCopyPasteDataGrid.QueryPasteReplace(this,
                samplingPoints.Count,
                MAX_COUNT_SAMPLING_POINTS,
                ((SamplingPointListType)this.bsSamplingPoints.DataSource).Count);

            if (pasteResult == DialogResult.Cancel)
                return;

            // Yes starts an empty list. Any other answer merges into a clone, so the bound list is
            // left unchanged until UpdateDataSourceWithList swaps it in.
            var targetList = pasteResult == DialogResult.Yes 
                ? new SamplingPointListType()
                : ((SamplingPointListType)this.bsSamplingPoints.DataSource).Clone() as SamplingPointListType;

            foreach (SamplingPoint point in samplingPoints)
            {
                int existingIndex;

                // first handle replacement of existing values
                if (-1 != (existingIndex = targetList.FindIndex(x => x.XValue == point.XValue)))
                {
                    targetList[existingIndex] = point;
                    continue;
                }

                // then handle adding new point
                if (targetList.Count >= MAX_COUNT_SAMPLING_POINTS)
                    break;

                targetList.Add(point);
            }
            // The new list is bound only after the merge is finished, so the grid never shows a
            // half-merged list.
            UpdateDataSourceWithList(targetList);
        }

        /// <summary>
        /// The new list is sorted before the grid is rebound, so the rows and the curve come out in
        /// X order.
        /// </summary>
        private void UpdateDataSourceWithList(SamplingPointListType targetList)
        {
            this.bsSamplingPoints.DataSource = targetList;

            // Sort the SamplingPoints
            if (this.bsSamplingPoints.DataSource is SamplingPointListType)
            {
                (this.bsSamplingPoints.DataSource as SamplingPointListType).Sort(SamplingPoint.compare);
            }
            // The grid is bound again so it picks up the binding source's new list.
            dgvSamplingPoints.DataSource = this.bsSamplingPoints;
            dgvSamplingPoints.ClearSelection();

            // Allow new row
            this.dgvSamplingPoints.AllowUserToAddRows = bsSamplingPoints.Count < MAX_COUNT_SAMPLING_POINTS;

            // Row numbers, graph and column formats all read the newly bound list, so they are
            // refreshed after it is in place.
            this.setRowNumbers();
            this.drawZedGraph();
            this.formatColumn(0);
            this.formatColumn(1);
        }

        private void dgvSamplingPoints_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // New rows start at (0, 0). The Y cell is set only when the row has a second cell.
            e.Row.Cells[0].Value = SAMPLING_POINTS_DEFAULT_VALUE;
            if (e.Row.Cells.Count > 1)
            {
                e.Row.Cells[1].Value = SAMPLING_POINTS_DEFAULT_VALUE;
            }
        }

        /// <summary>
        /// Disposing components also disposes the binding source, the error tooltip and the delete
        /// menu, because they were created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelPWMOutSource));
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.lblInputChannel = new System.Windows.Forms.Label();
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.lblMeasurementSheet = new System.Windows.Forms.Label();
            this.dgvSamplingPoints = new RaceCon.GuiLayer.SamplingPointTable();
            this.colXAxis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colYAxis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nudOutputFrequency = new GardeVik.MSRNumericUpDown();
            this.lblOutputFreqUnit = new System.Windows.Forms.Label();
            this.lblOutputFrequency = new System.Windows.Forms.Label();
            this.bsSamplingPoints = new System.Windows.Forms.BindingSource(this.components);
            this.errTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmsDelete = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiDeleteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamplingPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputFrequency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSamplingPoints)).BeginInit();
            this.cmsDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Location = new System.Drawing.Point(10, 10);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0;
            this.zedGraph.ScrollMaxX = 0;
            this.zedGraph.ScrollMaxY = 0;
            this.zedGraph.ScrollMaxY2 = 0;
            this.zedGraph.ScrollMinX = 0;
            this.zedGraph.ScrollMinY = 0;
            this.zedGraph.ScrollMinY2 = 0;
            this.zedGraph.Size = new System.Drawing.Size(372, 321);
            this.zedGraph.TabIndex = 0;
            this.zedGraph.TabStop = false;
            // 
            // lblInputChannel
            // 
            this.lblInputChannel.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInputChannel, 2);
            this.lblInputChannel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblInputChannel.Location = new System.Drawing.Point(13, 0);
            this.lblInputChannel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.lblInputChannel.Name = "lblInputChannel";
            this.lblInputChannel.Size = new System.Drawing.Size(192, 13);
            this.lblInputChannel.TabIndex = 0;
            this.lblInputChannel.Text = "&Input channel";
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = System.Drawing.SystemColors.Window;
            this.tlpMain.SetColumnSpan(this.cmbInputChannel, 2);
            this.cmbInputChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbInputChannel.Location = new System.Drawing.Point(13, 19);
            this.cmbInputChannel.MnemonicControl = this.lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(192, 22);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.UseLabelTooltip = true;
            this.cmbInputChannel.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbInputChannel.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpMain.Controls.Add(this.lblInputChannel, 0, 0);
            this.tlpMain.Controls.Add(this.cmbInputChannel, 0, 1);
            this.tlpMain.Controls.Add(this.cmbMeasurementSheet, 0, 6);
            this.tlpMain.Controls.Add(this.lblMeasurementSheet, 0, 5);
            this.tlpMain.Controls.Add(this.dgvSamplingPoints, 0, 4);
            this.tlpMain.Controls.Add(this.nudOutputFrequency, 0, 3);
            this.tlpMain.Controls.Add(this.lblOutputFreqUnit, 1, 3);
            this.tlpMain.Controls.Add(this.lblOutputFrequency, 0, 2);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Right;
            this.tlpMain.Location = new System.Drawing.Point(382, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tlpMain.RowCount = 7;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(208, 321);
            this.tlpMain.TabIndex = 2;
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlpMain.SetColumnSpan(this.cmbMeasurementSheet, 2);
            this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(13, 297);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(192, 21);
            this.cmbMeasurementSheet.TabIndex = 5;
            this.cmbMeasurementSheet.Visible = false;
            // 
            // lblMeasurementSheet
            // 
            this.lblMeasurementSheet.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblMeasurementSheet, 2);
            this.lblMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMeasurementSheet.Location = new System.Drawing.Point(13, 281);
            this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMeasurementSheet.Name = "lblMeasurementSheet";
            this.lblMeasurementSheet.Size = new System.Drawing.Size(192, 13);
            this.lblMeasurementSheet.TabIndex = 4;
            this.lblMeasurementSheet.Text = "&Measurement sheet";
            this.lblMeasurementSheet.Visible = false;
            // 
            // dgvSamplingPoints
            // 
            this.dgvSamplingPoints.AllowUserToResizeRows = false;
            this.dgvSamplingPoints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSamplingPoints.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvSamplingPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSamplingPoints.CanPasteFromExcel = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Format = "N4";
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSamplingPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSamplingPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colXAxis,
            this.colYAxis});
            this.tlpMain.SetColumnSpan(this.dgvSamplingPoints, 2);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.Format = "N4";
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSamplingPoints.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSamplingPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSamplingPoints.EnableHeadersVisualStyles = false;
            this.dgvSamplingPoints.Location = new System.Drawing.Point(13, 92);
            this.dgvSamplingPoints.Name = "dgvSamplingPoints";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSamplingPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSamplingPoints.RowHeadersWidth = 46;
            this.dgvSamplingPoints.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSamplingPoints.ShowEditingIcon = false;
            this.dgvSamplingPoints.Size = new System.Drawing.Size(192, 180);
            this.dgvSamplingPoints.TabIndex = 3;
            this.dgvSamplingPoints.OnPasteFromClipboard += new System.EventHandler<GardeVik.PasteFromClipboardEventArgs>(this.dgvSamplingPoints_OnPasteFromClipboard);
            this.dgvSamplingPoints.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSamplingPoints_CellEndEdit);
            this.dgvSamplingPoints.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvSamplingPoints_CellValidating);
            this.dgvSamplingPoints.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvSamplingPoints_DefaultValuesNeeded);
            this.dgvSamplingPoints.SelectionChanged += new System.EventHandler(this.dgvSamplingPoints_SelectionChanged);
            this.dgvSamplingPoints.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvSamplingPoints_UserDeletedRow);
            this.dgvSamplingPoints.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvSamplingPoints_UserDeletingRow);
            this.dgvSamplingPoints.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvSamplingPoints_MouseUp);
            // 
            // colXAxis
            // 
            this.colXAxis.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colXAxis.DataPropertyName = "XValue";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.NullValue = null;
            this.colXAxis.DefaultCellStyle = dataGridViewCellStyle4;
            this.colXAxis.FillWeight = 40F;
            this.colXAxis.HeaderText = "";
            this.colXAxis.MaxInputLength = 50;
            this.colXAxis.Name = "colXAxis";
            this.colXAxis.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colYAxis
            // 
            this.colYAxis.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colYAxis.DataPropertyName = "YValue";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.NullValue = null;
            this.colYAxis.DefaultCellStyle = dataGridViewCellStyle5;
            this.colYAxis.FillWeight = 40F;
            this.colYAxis.HeaderText = "";
            this.colYAxis.MaxInputLength = 50;
            this.colYAxis.Name = "colYAxis";
            this.colYAxis.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nudOutputFrequency
            // 
            this.nudOutputFrequency.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudOutputFrequency.Location = new System.Drawing.Point(13, 66);
            this.nudOutputFrequency.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudOutputFrequency.Name = "nudOutputFrequency";
            this.nudOutputFrequency.Size = new System.Drawing.Size(132, 20);
            this.nudOutputFrequency.TabIndex = 1;
            this.nudOutputFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOutputFrequency.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblOutputFreqUnit
            // 
            this.lblOutputFreqUnit.AutoSize = true;
            this.lblOutputFreqUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOutputFreqUnit.Location = new System.Drawing.Point(151, 69);
            this.lblOutputFreqUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOutputFreqUnit.Name = "lblOutputFreqUnit";
            this.lblOutputFreqUnit.Size = new System.Drawing.Size(54, 13);
            this.lblOutputFreqUnit.TabIndex = 2;
            this.lblOutputFreqUnit.Text = "Hz";
            // 
            // lblOutputFrequency
            // 
            this.lblOutputFrequency.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblOutputFrequency, 2);
            this.lblOutputFrequency.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblOutputFrequency.Location = new System.Drawing.Point(13, 50);
            this.lblOutputFrequency.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOutputFrequency.Name = "lblOutputFrequency";
            this.lblOutputFrequency.Size = new System.Drawing.Size(192, 13);
            this.lblOutputFrequency.TabIndex = 0;
            this.lblOutputFrequency.Text = "&Output frequency";
            // 
            // bsSamplingPoints
            // 
            this.bsSamplingPoints.AllowNew = true;
            this.bsSamplingPoints.DataSource = typeof(RaceCon.Common.SamplingPointListType);
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // cmsDelete
            // 
            this.cmsDelete.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiDeleteRow});
            this.cmsDelete.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.cmsDelete.Name = "cmsGroupesOnItem";
            this.cmsDelete.Size = new System.Drawing.Size(131, 26);
            // 
            // tmiDeleteRow
            // 
            this.tmiDeleteRow.Image = ((System.Drawing.Image)(resources.GetObject("tmiDeleteRow.Image")));
            this.tmiDeleteRow.Name = "tmiDeleteRow";
            this.tmiDeleteRow.Size = new System.Drawing.Size(130, 22);
            this.tmiDeleteRow.Text = "Delete row";
            this.tmiDeleteRow.Click += new System.EventHandler(this.tmiDeleteRow_Click);
            // 
            // PanelPWMOutSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(this.tlpMain);
            this.Description = "Select an input channel and adjust the sampling points using the grid on the right" +
    " side.";
            this.FocusedControl = this.cmbInputChannel;
            this.Headline = "PWM Out Properties";
            this.Name = "PanelPWMOutSource";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamplingPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutputFrequency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsSamplingPoints)).EndInit();
            this.cmsDelete.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region private member data

        /// <summary>
        /// Container holding bsSamplingPoints, errTip and cmsDelete, and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ZedGraph.ZedGraphControl zedGraph;
        /// <summary>
        /// Grid of sampling points. Its columns bind to XValue and YValue, and it raises
        /// OnPasteFromClipboard.
        /// </summary>
        private SamplingPointTable dgvSamplingPoints;
        /// <summary>
        /// Link between the grid and the current list. InitPanel, a channel change and a paste each
        /// swap its DataSource.
        /// </summary>
        private System.Windows.Forms.BindingSource bsSamplingPoints;
        /// <summary>
        /// One tooltip shared by all validation messages. RemoveAll clears it on a valid leave, on
        /// Back and after each cell edit.
        /// </summary>
        private System.Windows.Forms.ToolTip errTip;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private ComboBoxEdit cmbInputChannel;
        private System.Windows.Forms.Label lblInputChannel;
        private System.Windows.Forms.Label lblOutputFrequency;
        /// <summary>
        /// Output frequency input, limited to 0 through 1000, which BeforePanelLeave casts to uint.
        /// </summary>
        private MSRNumericUpDown nudOutputFrequency;
        private System.Windows.Forms.Label lblOutputFreqUnit;
        private System.Windows.Forms.Label lblMeasurementSheet;
        private System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private System.Windows.Forms.ContextMenuStrip cmsDelete;
        private System.Windows.Forms.ToolStripMenuItem tmiDeleteRow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colXAxis;
        private System.Windows.Forms.DataGridViewTextBoxColumn colYAxis;
        #endregion
        #endregion
    }
}

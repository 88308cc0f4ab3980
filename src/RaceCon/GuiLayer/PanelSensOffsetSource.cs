/*
 * Lets a wizard page edit a linear sensor mapping: a sensitivity and an offset, plus a chosen
 * Y-axis unit group and unit. It plots the resulting line in mV against that unit. InitPanel loads
 * the wizard data into the controls, and the change handlers of the combo boxes and numeric fields
 * keep the labels and graph in step. IsInputValid blocks leaving with zero sensitivity, and
 * BeforePanelLeave writes the control values back into the same wizard data object. InitPanel must
 * run only after WizardData is set, because every member reads it through the
 * SensOffsetSourceWizardData cast.
 */
using System;
using System.Windows.Forms;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;
using ZedGraph;
using App.Properties;
using Label = System.Windows.Forms.Label;

namespace RaceCon.GuiLayer
{
    internal class PanelSensOffsetSource : PanelWizardBase
    {
        /// <summary>
        /// The X range of the graph. It starts at 0 to 5000, and InitPanel replaces it for dual
        /// analog pins.
        /// </summary>
        private double mMinX;
        private double mMaxX = 5000.0;

        private System.ComponentModel.IContainer components;
        protected ZedGraphControl zedGraph;
        protected Label lblSensitivity;
        protected Label lblOffset;
        protected Label lblSensUnit;
        protected TableLayoutPanel tlpMain;
        protected Label lblYAxisUnitGroup;
        protected ComboBox cmbYAxisUnit;
        protected Label lblYAxisUnit;
        protected ComboBox cmbYAxisUnitGroup;
        protected ToolTip errTip;
        protected Label lblOffsUnit;
        protected MSRNumericUpDown nudOffset;
        protected GardeVik.ComboBoxEdit cmbInputChannel;
        protected Label lblInputChannel;
        protected MSRNumericUpDown nudSensitivity;
        
        
        
        public PanelSensOffsetSource() {
            this.InitializeComponent();
            // Each numeric field carries the type it edits in its Tag, set here because
            // InitializeComponent has only just created the controls.
            this.nudSensitivity.Tag = typeof (Sensitivity);
            this.nudOffset.Tag = typeof (Offset);
        }

        
        public override void InitPanel() 
        {
            // Read once and used for both the Y-axis title and the sensitivity label below.
            var strYAxisUnitDesc = this.SensOffsetSourceWizardData.Unit.Name;
            // Only dual analog pins have their X range taken from the electrical offset string,
            // and the graph picks up the new range on its next redraw.
            if (this.SensOffsetSourceWizardData.Pin is PinAnalogDual)
            {
                    // Both bounds are passed by ref so the helper can overwrite the 0 to 5000
                    // defaults, while other pin types keep them.
                    AnalogSourceWizardData.getAnalogDiffPinMinMax(
                        this.SensOffsetSourceWizardData.ElectricalOffsetStr, ref this.mMinX, ref this.mMaxX);
            }

            // Clearing first keeps a repeated call of InitPanel from listing each group twice.
            this.cmbYAxisUnitGroup.Items.Clear();
            this.cmbYAxisUnitGroup.Items.AddRange(Units.getSortedUnitGroups());
            this.zedGraph.GraphPane.Title.Text = string.Empty;
            this.zedGraph.GraphPane.XAxis.Title.Text = EnumDesc.GetDescription(XAxisUnits.mV);
            this.zedGraph.GraphPane.YAxis.Title.Text = strYAxisUnitDesc;
            this.zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = this.zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            this.zedGraph.GraphPane.XAxis.MajorGrid.Color = this.zedGraph.GraphPane.YAxis.MajorGrid.Color = 
                System.Drawing.Color.Gray;
            
            // Set the group before the unit. Changing the group refills the unit list and selects
            // the group's default unit, so the stored unit has to be set afterwards to win.
            this.cmbYAxisUnitGroup.SelectedItem = this.SensOffsetSourceWizardData.UnitGroup;
            this.cmbYAxisUnit.SelectedItem = this.SensOffsetSourceWizardData.Unit;
            this.lblSensUnit.Text = EnumDesc.GetDescription(XAxisUnits.mV) + " / " + strYAxisUnitDesc;
            // Setting these values raises ValueChanged, which redraws the graph with the range
            // that was just set.
            this.nudSensitivity.Value = (decimal)this.SensOffsetSourceWizardData.SensitivityValue;
            this.lblOffsUnit.Text = EnumDesc.GetDescription(XAxisUnits.mV);
            this.nudOffset.Value = (decimal)this.SensOffsetSourceWizardData.OffsetValue;
        }

        /// <summary>
        /// Yields null when WizardData is of another type, and every member that reads a property
        /// through it would then throw NullReferenceException.
        /// </summary>
        protected SensOffsetSourceWizardData SensOffsetSourceWizardData => 
            base.WizardData as SensOffsetSourceWizardData;

        
        public override bool IsInputValid(LeaveAction action) 
        {
            // Cancelling skips validation so the wizard can always be left, and any error tip
            // still showing is cleared.
            if (action == LeaveAction.Cancelled) 
            {
                this.errTip.RemoveAll();
                return true;
            }
            // Only an exact zero is rejected, so negative or very small values pass and plot
            // normally.
            if (this.nudSensitivity.Value == decimal.Zero) 
            {
                this.errTip.ToolTipTitle = Resources.strInvalidValue;
                this.errTip.Show("The sensitivity may not be zero!", this.nudSensitivity, 0, this.nudSensitivity.Height + 5);
                return false;
            }
            this.errTip.RemoveAll();
            return true;
        }
        
        
        /// <summary>
        /// Copies the controls into the wizard data for every leave action, whatever action is
        /// passed in.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, System.ComponentModel.CancelEventArgs e) 
        {
            // The X unit is always stored as the mV description, since this page offers no X unit
            // choice.
            this.SensOffsetSourceWizardData.XAxisUnit = EnumDesc.GetDescription(XAxisUnits.mV);
            // The as casts store null when nothing is selected instead of throwing.
            this.SensOffsetSourceWizardData.UnitGroup = this.cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            this.SensOffsetSourceWizardData.Unit = this.cmbYAxisUnit.SelectedItem as RaceCon.Common.ECC.Unit;
            this.SensOffsetSourceWizardData.SensitivityValue = (double) this.nudSensitivity.Value;
            this.SensOffsetSourceWizardData.OffsetValue = (double) this.nudOffset.Value;
        }
        
        
        /// <summary>
        /// Selecting the default unit at the end raises cmbYAxisUnit_SelectedIndexChanged, which
        /// updates the unit labels and redraws the graph, so a group change is fully reflected
        /// without further calls.
        /// </summary>
        protected void cmbYAxisUnitGroup_SelectedIndexChanged(object sender, EventArgs e) 
        {
            UnitGroup selectedItem = this.cmbYAxisUnitGroup.SelectedItem as UnitGroup;
            RaceCon.Common.ECC.Unit defaultUnit = selectedItem.getDefaultUnit();
            this.cmbYAxisUnit.Items.Clear();
            // Each value of UnitsDict becomes one list entry, and the combo box shows the entries
            // sorted.
            foreach (var keyValuePair in selectedItem.UnitsDict) 
            {
                this.cmbYAxisUnit.Items.Add(keyValuePair.Value);
            }
            this.cmbYAxisUnit.SelectedItem = defaultUnit;
        }
        
        
        protected void cmbYAxisUnit_SelectedIndexChanged(object sender, EventArgs e) 
        {
            // SelectedItem is null while the unit list is being cleared and refilled, so that
            // change is ignored.
            if (this.cmbYAxisUnit.SelectedItem == null)
                return;
            // Labels are updated before the redraw so the Y title already names the new unit when
            // the graph repaints.
            this.updateYAxisUnit();
            this.updateGraph(this, EventArgs.Empty);
        }

        /// <summary>
        /// Redraws the line from x = mMinX to x = mMaxX as y = (x - offset) / sensitivity. For
        /// example, with offset 500, sensitivity 10 and mMaxX 5000, the end point is (5000, 450).
        /// </summary>
        protected virtual void updateGraph(object sender, EventArgs e) 
        {
            GraphPane graphPane = this.zedGraph.GraphPane;
            // Clearing first keeps a single curve on the pane, since every sensitivity, offset or
            // unit change calls this method.
            graphPane.CurveList.Clear();
            // With zero sensitivity the division would give infinite y values, so the curve is
            // left empty and only the axes are redrawn. IsInputValid separately stops the user
            // from leaving the page with zero.
            if (this.nudSensitivity.Value != 0M) {
                PointPairList points = new PointPairList();
                // Two points suffice because the mapping is linear. With mMinX 0, offset 500 and
                // sensitivity 10, the start point is (0, -50).
                points.Add(this.mMinX, (this.mMinX - (double)this.nudOffset.Value) / (double)this.nudSensitivity.Value);
                points.Add(this.mMaxX, (this.mMaxX - (double)this.nudOffset.Value) / (double)this.nudSensitivity.Value);
                graphPane.AddCurve("", points, System.Drawing.Color.Red, SymbolType.Diamond);
            }
            // AxisChange rescales the axes to fit the new curve before Refresh repaints the
            // control.
            this.zedGraph.AxisChange();
            this.zedGraph.Refresh();
        }
        
        
        /// <summary>
        /// The sensitivity label is read as volts per selected unit, so it has to follow every unit
        /// change.
        /// </summary>
        protected virtual void updateYAxisUnit() 
        {
            // Unlike InitPanel, which uses the unit's Name, both texts here come from the selected
            // unit's ToString.
            this.lblSensUnit.Text = EnumDesc.GetDescription(XAxisUnits.mV) + " / " + this.cmbYAxisUnit.SelectedItem;
            this.zedGraph.GraphPane.YAxis.Title.Text = this.cmbYAxisUnit.SelectedItem.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the error tooltip, which was created with it as container, so
            // disposing it also disposes errTip.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires them up: ValueChanged of both numeric fields goes to
        /// updateGraph, and each combo box goes to its own handler. The input channel label and
        /// combo box are created hidden. Both numeric fields start at 0, so no curve is drawn until
        /// InitPanel sets a nonzero sensitivity.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zedGraph = new ZedGraphControl();
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.lblInputChannel = new Label();
            this.tlpMain = new TableLayoutPanel();
            this.lblYAxisUnitGroup = new Label();
            this.cmbYAxisUnit = new ComboBox();
            this.lblYAxisUnit = new Label();
            this.cmbYAxisUnitGroup = new ComboBox();
            this.lblSensitivity = new Label();
            this.nudSensitivity = new MSRNumericUpDown();
            this.lblOffsUnit = new Label();
            this.lblSensUnit = new Label();
            this.nudOffset = new MSRNumericUpDown();
            this.lblOffset = new Label();
            this.errTip = new ToolTip(this.components);
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = DockStyle.Fill;
            this.zedGraph.BorderStyle = BorderStyle.None;
            this.zedGraph.GraphPane.Border.Color = System.Drawing.SystemColors.ControlDark;
            this.zedGraph.Location = new System.Drawing.Point(10, 10);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0D;
            this.zedGraph.ScrollMaxX = 0D;
            this.zedGraph.ScrollMaxY = 0D;
            this.zedGraph.ScrollMaxY2 = 0D;
            this.zedGraph.ScrollMinX = 0D;
            this.zedGraph.ScrollMinY = 0D;
            this.zedGraph.ScrollMinY2 = 0D;
            this.zedGraph.Size = new System.Drawing.Size(372, 321);
            this.zedGraph.TabIndex = 0;
            this.zedGraph.TabStop = false;
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = System.Drawing.SystemColors.Window;
            this.tlpMain.SetColumnSpan(this.cmbInputChannel, 2);
            this.cmbInputChannel.Dock = DockStyle.Top;
            this.cmbInputChannel.Location = new System.Drawing.Point(13, 19);
            this.cmbInputChannel.MnemonicControl = this.lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(192, 22);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.Visible = false;
            // 
            // lblInputChannel
            // 
            this.lblInputChannel.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.lblInputChannel, 2);
            this.lblInputChannel.Dock = DockStyle.Top;
            this.lblInputChannel.Location = new System.Drawing.Point(13, 0);
            this.lblInputChannel.Margin = new Padding(3, 0, 3, 3);
            this.lblInputChannel.Name = "lblInputChannel";
            this.lblInputChannel.Size = new System.Drawing.Size(192, 13);
            this.lblInputChannel.TabIndex = 0;
            this.lblInputChannel.Text = "&Input channel";
            this.lblInputChannel.Visible = false;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tlpMain.Controls.Add(this.lblSensitivity, 0, 4);
            this.tlpMain.Controls.Add(this.nudSensitivity, 0, 5);
            this.tlpMain.Controls.Add(this.lblOffsUnit, 1, 7);
            this.tlpMain.Controls.Add(this.nudOffset, 0, 7);
            this.tlpMain.Controls.Add(this.lblOffset, 0, 6);
            this.tlpMain.Controls.Add(this.lblSensUnit, 1, 5);
            this.tlpMain.Controls.Add(this.cmbYAxisUnitGroup, 0, 3);
            this.tlpMain.Controls.Add(this.cmbYAxisUnit, 1, 3);
            this.tlpMain.Controls.Add(this.lblYAxisUnit, 1, 2);
            this.tlpMain.Controls.Add(this.lblYAxisUnitGroup, 0, 2);
            this.tlpMain.Controls.Add(this.lblInputChannel, 0, 0);
            this.tlpMain.Controls.Add(this.cmbInputChannel, 0, 1);
            this.tlpMain.Dock = DockStyle.Right;
            this.tlpMain.Location = new System.Drawing.Point(382, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(10, 0, 0, 0);
            this.tlpMain.RowCount = 8;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(208, 321);
            this.tlpMain.TabIndex = 2;
            // 
            // lblYAxisUnitGroup
            // 
            this.lblYAxisUnitGroup.AutoSize = true;
            this.lblYAxisUnitGroup.Dock = DockStyle.Bottom;
            this.lblYAxisUnitGroup.Location = new System.Drawing.Point(13, 50);
            this.lblYAxisUnitGroup.Margin = new Padding(3, 6, 3, 0);
            this.lblYAxisUnitGroup.Name = "lblYAxisUnitGroup";
            this.lblYAxisUnitGroup.Size = new System.Drawing.Size(112, 13);
            this.lblYAxisUnitGroup.TabIndex = 0;
            this.lblYAxisUnitGroup.Text = "&Y Axis unit group";
            // 
            // cmbYAxisUnit
            // 
            this.cmbYAxisUnit.Dock = DockStyle.Top;
            this.cmbYAxisUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbYAxisUnit.Location = new System.Drawing.Point(131, 66);
            this.cmbYAxisUnit.Name = "cmbYAxisUnit";
            this.cmbYAxisUnit.Size = new System.Drawing.Size(74, 21);
            this.cmbYAxisUnit.Sorted = true;
            this.cmbYAxisUnit.TabIndex = 3;
            this.cmbYAxisUnit.SelectedIndexChanged += new EventHandler(this.cmbYAxisUnit_SelectedIndexChanged);
            // 
            // lblYAxisUnit
            // 
            this.lblYAxisUnit.AutoSize = true;
            this.lblYAxisUnit.Dock = DockStyle.Bottom;
            this.lblYAxisUnit.Location = new System.Drawing.Point(131, 50);
            this.lblYAxisUnit.Margin = new Padding(3, 6, 3, 0);
            this.lblYAxisUnit.Name = "lblYAxisUnit";
            this.lblYAxisUnit.Size = new System.Drawing.Size(74, 13);
            this.lblYAxisUnit.TabIndex = 1;
            this.lblYAxisUnit.Text = "Y &Axis unit";
            // 
            // cmbYAxisUnitGroup
            // 
            this.cmbYAxisUnitGroup.Dock = DockStyle.Top;
            this.cmbYAxisUnitGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbYAxisUnitGroup.Location = new System.Drawing.Point(13, 66);
            this.cmbYAxisUnitGroup.Name = "cmbYAxisUnitGroup";
            this.cmbYAxisUnitGroup.Size = new System.Drawing.Size(112, 21);
            this.cmbYAxisUnitGroup.TabIndex = 2;
            this.cmbYAxisUnitGroup.SelectedIndexChanged += new EventHandler(this.cmbYAxisUnitGroup_SelectedIndexChanged);
            // 
            // lblSensitivity
            // 
            this.lblSensitivity.AutoSize = true;
            this.lblSensitivity.Dock = DockStyle.Bottom;
            this.lblSensitivity.Location = new System.Drawing.Point(13, 96);
            this.lblSensitivity.Margin = new Padding(3, 6, 3, 0);
            this.lblSensitivity.Name = "lblSensitivity";
            this.lblSensitivity.Size = new System.Drawing.Size(112, 13);
            this.lblSensitivity.TabIndex = 4;
            this.lblSensitivity.Text = "&Sensitivity";
            // 
            // nudSensitivity
            // 
            this.nudSensitivity.AutoDecimalPlaces = true;
            this.nudSensitivity.Dock = DockStyle.Top;
            this.nudSensitivity.Location = new System.Drawing.Point(13, 112);
            this.nudSensitivity.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.nudSensitivity.Minimum = new decimal(new int[] { -1, -1, -1, int.MinValue });
            this.nudSensitivity.Name = "nudSensitivity";
            this.nudSensitivity.Size = new System.Drawing.Size(112, 20);
            this.nudSensitivity.TabIndex = 5;
            this.nudSensitivity.TextAlign = HorizontalAlignment.Right;
            this.nudSensitivity.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudSensitivity.ValueChanged += new EventHandler(this.updateGraph);
            // 
            // lblOffsUnit
            // 
            this.lblOffsUnit.AutoSize = true;
            this.lblOffsUnit.Dock = DockStyle.Top;
            this.lblOffsUnit.Location = new System.Drawing.Point(131, 160);
            this.lblOffsUnit.Margin = new Padding(3, 6, 3, 0);
            this.lblOffsUnit.Name = "lblOffsUnit";
            this.lblOffsUnit.Size = new System.Drawing.Size(74, 13);
            this.lblOffsUnit.TabIndex = 9;
            this.lblOffsUnit.Text = RcSettings.Default.strDefUnitmV;
            this.lblOffsUnit.UseMnemonic = false;
            // 
            // lblSensUnit
            // 
            this.lblSensUnit.AutoSize = true;
            this.lblSensUnit.Dock = DockStyle.Top;
            this.lblSensUnit.Location = new System.Drawing.Point(131, 115);
            this.lblSensUnit.Margin = new Padding(3, 6, 3, 0);
            this.lblSensUnit.Name = "lblSensUnit";
            this.lblSensUnit.Size = new System.Drawing.Size(74, 13);
            this.lblSensUnit.TabIndex = 6;
            this.lblSensUnit.Text = "-";
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.Dock = DockStyle.Top;
            this.nudOffset.Location = new System.Drawing.Point(13, 157);
            this.nudOffset.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.nudOffset.Minimum = new decimal(new int[] { -1, -1, -1, int.MinValue });
            this.nudOffset.MnemonicControl = this.lblOffset;
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(112, 20);
            this.nudOffset.TabIndex = 8;
            this.nudOffset.TextAlign = HorizontalAlignment.Right;
            this.nudOffset.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudOffset.ValueChanged += new EventHandler(this.updateGraph);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Dock = DockStyle.Bottom;
            this.lblOffset.Location = new System.Drawing.Point(13, 141);
            this.lblOffset.Margin = new Padding(3, 6, 3, 0);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(112, 13);
            this.lblOffset.TabIndex = 7;
            this.lblOffset.Text = "&Offset";
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = ToolTipIcon.Error;
            // 
            // PanelSensOffsetSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(this.tlpMain);
            this.Description = "Adjust sensitivity and offset by editing the values on the right side.";
            this.FocusedControl = this.cmbYAxisUnitGroup;
            this.Headline = "Sensitivity / Offset Properties";
            this.Name = "PanelSensOffsetSource";
            this.Padding = new Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

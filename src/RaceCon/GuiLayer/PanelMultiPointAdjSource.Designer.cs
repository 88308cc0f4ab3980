using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals;
using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class PanelMultiPointAdjSource
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Label lblYAxisUnitGroup;
        private System.Windows.Forms.ComboBox cmbYAxisUnit;
        private System.Windows.Forms.Label lblYAxisUnit;
        private System.Windows.Forms.ComboBox cmbYAxisUnitGroup;
        private System.Windows.Forms.SplitContainer scMain;
        private ToolTip errTip;
        private ComboBox cmbAdjustmentType;
        private Label lblAdjustmentType;
        private SamplingPointTable dgvAdjustmentPoints;
        private ZedGraph.ZedGraphControl zedGraph;
        private Label lblAdjustmentPoints;
        private BindingSource bsAdjustmentPoints;

        private sealed class DoubleWrapper
        {
            public DoubleWrapper()
            {
            }

            public DoubleWrapper(double value)
            {
                this.Value = value;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is DoubleWrapper)) return false;

                DoubleWrapper o = obj as DoubleWrapper;

                return o.Value == this.Value;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public double Value { get; set; }
        }

        private readonly List<DoubleWrapper> mAdjustmentPoints = new List<DoubleWrapper>();
        private DataGridViewTextBoxColumn colValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Designer generated code")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblAdjustmentType = new System.Windows.Forms.Label();
            this.cmbAdjustmentType = new System.Windows.Forms.ComboBox();
            this.lblYAxisUnitGroup = new System.Windows.Forms.Label();
            this.cmbYAxisUnit = new System.Windows.Forms.ComboBox();
            this.lblYAxisUnit = new System.Windows.Forms.Label();
            this.cmbYAxisUnitGroup = new System.Windows.Forms.ComboBox();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.lblAdjustmentPoints = new System.Windows.Forms.Label();
            this.dgvAdjustmentPoints = new SamplingPointTable();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.errTip = new System.Windows.Forms.ToolTip(this.components);
            this.bsAdjustmentPoints = new System.Windows.Forms.BindingSource(this.components);
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAdjustmentPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsAdjustmentPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpMain.Controls.Add(this.lblAdjustmentType, 0, 3);
            this.tlpMain.Controls.Add(this.cmbAdjustmentType, 0, 4);
            this.tlpMain.Controls.Add(this.lblYAxisUnitGroup, 0, 0);
            this.tlpMain.Controls.Add(this.cmbYAxisUnit, 1, 1);
            this.tlpMain.Controls.Add(this.lblYAxisUnit, 1, 0);
            this.tlpMain.Controls.Add(this.cmbYAxisUnitGroup, 0, 1);
            this.tlpMain.Location = new System.Drawing.Point(6, -3);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 5;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(184, 93);
            this.tlpMain.TabIndex = 3;
            // 
            // lblAdjustmentType
            // 
            this.lblAdjustmentType.AutoSize = true;
            this.lblAdjustmentType.Location = new System.Drawing.Point(3, 52);
            this.lblAdjustmentType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblAdjustmentType.Name = "lblAdjustmentType";
            this.lblAdjustmentType.Size = new System.Drawing.Size(82, 13);
            this.lblAdjustmentType.TabIndex = 4;
            this.lblAdjustmentType.Text = "Adjustment &type";
            // 
            // cmbAdjustmentType
            // 
            this.cmbAdjustmentType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAdjustmentType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbAdjustmentType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlpMain.SetColumnSpan(this.cmbAdjustmentType, 2);
            this.cmbAdjustmentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAdjustmentType.Items.AddRange(new object[] {
            "Two-point adjustment",
            "Four-point adjustment",
            "Six-point adjustment"});
            this.cmbAdjustmentType.Location = new System.Drawing.Point(3, 68);
            this.cmbAdjustmentType.Name = "cmbAdjustmentType";
            this.cmbAdjustmentType.Size = new System.Drawing.Size(178, 21);
            this.cmbAdjustmentType.TabIndex = 5;
            this.cmbAdjustmentType.SelectedIndexChanged += new System.EventHandler(this.cmbAdjustmentType_SelectedIndexChanged);
            // 
            // lblYAxisUnitGroup
            // 
            this.lblYAxisUnitGroup.AutoSize = true;
            this.lblYAxisUnitGroup.Location = new System.Drawing.Point(3, 6);
            this.lblYAxisUnitGroup.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblYAxisUnitGroup.Name = "lblYAxisUnitGroup";
            this.lblYAxisUnitGroup.Size = new System.Drawing.Size(86, 13);
            this.lblYAxisUnitGroup.TabIndex = 0;
            this.lblYAxisUnitGroup.Text = "&Y Axis unit group";
            // 
            // cmbYAxisUnit
            // 
            this.cmbYAxisUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbYAxisUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbYAxisUnit.Location = new System.Drawing.Point(113, 22);
            this.cmbYAxisUnit.Name = "cmbYAxisUnit";
            this.cmbYAxisUnit.Size = new System.Drawing.Size(68, 21);
            this.cmbYAxisUnit.Sorted = true;
            this.cmbYAxisUnit.TabIndex = 3;
            this.cmbYAxisUnit.SelectedIndexChanged += new System.EventHandler(this.cmbYAxisUnit_SelectedIndexChanged);
            // 
            // lblYAxisUnit
            // 
            this.lblYAxisUnit.AutoSize = true;
            this.lblYAxisUnit.Location = new System.Drawing.Point(113, 6);
            this.lblYAxisUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblYAxisUnit.Name = "lblYAxisUnit";
            this.lblYAxisUnit.Size = new System.Drawing.Size(56, 13);
            this.lblYAxisUnit.TabIndex = 2;
            this.lblYAxisUnit.Text = "Y &Axis unit";
            // 
            // cmbYAxisUnitGroup
            // 
            this.cmbYAxisUnitGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbYAxisUnitGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbYAxisUnitGroup.Location = new System.Drawing.Point(3, 22);
            this.cmbYAxisUnitGroup.Name = "cmbYAxisUnitGroup";
            this.cmbYAxisUnitGroup.Size = new System.Drawing.Size(104, 21);
            this.cmbYAxisUnitGroup.TabIndex = 1;
            this.cmbYAxisUnitGroup.SelectedIndexChanged += new System.EventHandler(this.cmbYAxisUnitGroup_SelectedIndexChanged);
            // 
            // scMain
            // 
            this.scMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scMain.IsSplitterFixed = true;
            this.scMain.Location = new System.Drawing.Point(13, 13);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.zedGraph);
            this.scMain.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.scMain.Panel1MinSize = 0;
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.lblAdjustmentPoints);
            this.scMain.Panel2.Controls.Add(this.dgvAdjustmentPoints);
            this.scMain.Panel2.Controls.Add(this.tlpMain);
            this.scMain.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.scMain.Panel2MinSize = 0;
            this.scMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.scMain.Size = new System.Drawing.Size(574, 315);
            this.scMain.SplitterDistance = 380;
            this.scMain.TabIndex = 0;
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Location = new System.Drawing.Point(0, 0);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollGrace = 0;
            this.zedGraph.ScrollMaxX = 0;
            this.zedGraph.ScrollMaxY = 0;
            this.zedGraph.ScrollMaxY2 = 0;
            this.zedGraph.ScrollMinX = 0;
            this.zedGraph.ScrollMinY = 0;
            this.zedGraph.ScrollMinY2 = 0;
            this.zedGraph.Size = new System.Drawing.Size(380, 315);
            this.zedGraph.TabIndex = 5;
            // 
            // lblAdjustmentPoints
            // 
            this.lblAdjustmentPoints.AutoSize = true;
            this.lblAdjustmentPoints.Location = new System.Drawing.Point(9, 95);
            this.lblAdjustmentPoints.Name = "lblAdjustmentPoints";
            this.lblAdjustmentPoints.Size = new System.Drawing.Size(90, 13);
            this.lblAdjustmentPoints.TabIndex = 3;
            this.lblAdjustmentPoints.Text = "Adjustment &points";
            // 
            // dgvAdjustmentPoints
            // 
            this.dgvAdjustmentPoints.AllowUserToAddRows = false;
            this.dgvAdjustmentPoints.AllowUserToDeleteRows = false;
            this.dgvAdjustmentPoints.AllowUserToResizeRows = false;
            this.dgvAdjustmentPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAdjustmentPoints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAdjustmentPoints.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvAdjustmentPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvAdjustmentPoints.CanCopyToExcel = true;
            this.dgvAdjustmentPoints.CanPasteFromExcel = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Format = "N4";
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAdjustmentPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAdjustmentPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvAdjustmentPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colValue});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.Format = "N4";
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAdjustmentPoints.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAdjustmentPoints.EnableHeadersVisualStyles = false;
            this.dgvAdjustmentPoints.Location = new System.Drawing.Point(9, 111);
            this.dgvAdjustmentPoints.Name = "dgvAdjustmentPoints";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAdjustmentPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvAdjustmentPoints.RowHeadersWidth = 50;
            this.dgvAdjustmentPoints.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvAdjustmentPoints.Size = new System.Drawing.Size(178, 201);
            this.dgvAdjustmentPoints.TabIndex = 4;
            this.dgvAdjustmentPoints.OnPasteFromClipboard += new System.EventHandler<GardeVik.PasteFromClipboardEventArgs>(this.dgvAdjustmentPoints_OnPasteFromClipboard);
            this.dgvAdjustmentPoints.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAdjustmentPoints_CellEndEdit);
            this.dgvAdjustmentPoints.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvAdjustmentPoints_CellValidating);
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.DataPropertyName = "Value";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.NullValue = null;
            this.colValue.DefaultCellStyle = dataGridViewCellStyle4;
            this.colValue.FillWeight = 40F;
            this.colValue.HeaderText = "";
            this.colValue.MaxInputLength = 50;
            this.colValue.Name = "colValue";
            this.colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // bsAdjustmentPoints
            // 
            this.bsAdjustmentPoints.DataSource = typeof(System.Collections.Generic.List<RaceCon.GuiLayer.PanelMultiPointAdjSource.DoubleWrapper>);
            // 
            // PanelMultiPointAdjSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scMain);
            this.Description = "Select the adjustment type and edit the point values.";
            this.FocusedControl = this.cmbYAxisUnitGroup;
            this.Headline = "Multipoint Adjustment Properties";
            this.Name = "PanelMultiPointAdjSource";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(600, 341);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAdjustmentPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsAdjustmentPoints)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal partial class PanelHysteresisOutput
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.nudOffset = new GardeVik.MSRNumericUpDown();
            this.lblOffset = new Label();
            this.lblUnitFactor = new Label();
            this.nudFactor = new GardeVik.MSRNumericUpDown();
            this.lblFactor = new Label();
            this.chkForceQuantization = new CheckBox();
            this.cmbOutputType = new ComboBox();
            this.cmbMeasurementSheet = new ComboBox();
            Label lblMeasurementSheet = new Label();
            Label lblOutputType = new Label();
            this.tlpMain.SuspendLayout();
            ((ISupportInitialize)this.nudOffset).BeginInit();
            ((ISupportInitialize)this.nudFactor).BeginInit();
            this.SuspendLayout();
            // 
            // zedGraph
            // 
            this.zedGraph.Size = new Size(546, 356);
            this.zedGraph.TabIndex = 0;
            // 
            // lblMeasurementSheet
            // 
            lblMeasurementSheet.AutoSize = true;
            this.tlpMain.SetColumnSpan(lblMeasurementSheet, 3);
            lblMeasurementSheet.Dock = DockStyle.Bottom;
            lblMeasurementSheet.Location = new Point(13, 316);
            lblMeasurementSheet.Margin = new Padding(3, 6, 3, 0);
            lblMeasurementSheet.Name = "lblMeasurementSheet";
            lblMeasurementSheet.Size = new Size(192, 13);
            lblMeasurementSheet.TabIndex = 8;
            lblMeasurementSheet.Text = "&Measurement sheet";
            // 
            // lblOutputType
            // 
            lblOutputType.AutoSize = true;
            this.tlpMain.SetColumnSpan(lblOutputType, 2);
            lblOutputType.Dock = DockStyle.Bottom;
            lblOutputType.Location = new Point(13, 6);
            lblOutputType.Margin = new Padding(3, 6, 3, 0);
            lblOutputType.Name = "lblOutputType";
            lblOutputType.Size = new Size(155, 13);
            lblOutputType.TabIndex = 0;
            lblOutputType.Text = "Output &type";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.Controls.Add(this.nudOffset, 1, 4);
            this.tlpMain.Controls.Add(this.lblOffset, 0, 4);
            this.tlpMain.Controls.Add(this.lblUnitFactor, 2, 3);
            this.tlpMain.Controls.Add(this.nudFactor, 1, 3);
            this.tlpMain.Controls.Add(this.lblFactor, 0, 3);
            this.tlpMain.Controls.Add(this.chkForceQuantization, 0, 2);
            this.tlpMain.Controls.Add(this.cmbOutputType, 0, 1);
            this.tlpMain.Controls.Add(lblOutputType, 0, 0);
            this.tlpMain.Controls.Add(this.cmbMeasurementSheet, 0, 7);
            this.tlpMain.Controls.Add(lblMeasurementSheet, 0, 6);
            this.tlpMain.Dock = DockStyle.Right;
            this.tlpMain.Location = new Point(556, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new Padding(10, 0, 0, 0);
            this.tlpMain.RowCount = 8;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.Size = new Size(208, 356);
            this.tlpMain.TabIndex = 0;
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.Dock = DockStyle.Top;
            this.nudOffset.Location = new Point(63, 98);
            this.nudOffset.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.nudOffset.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new Size(105, 20);
            this.nudOffset.TabIndex = 7;
            this.nudOffset.TextAlign = HorizontalAlignment.Right;
            this.nudOffset.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Dock = DockStyle.Top;
            this.lblOffset.Location = new Point(13, 101);
            this.lblOffset.Margin = new Padding(3, 6, 3, 0);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new Size(44, 13);
            this.lblOffset.TabIndex = 6;
            this.lblOffset.Text = "&Offset";
            // 
            // lblUnitFactor
            // 
            this.lblUnitFactor.AutoSize = true;
            this.lblUnitFactor.Dock = DockStyle.Top;
            this.lblUnitFactor.Location = new Point(174, 75);
            this.lblUnitFactor.Margin = new Padding(3, 6, 3, 0);
            this.lblUnitFactor.Name = "lblUnitFactor";
            this.lblUnitFactor.Size = new Size(31, 13);
            this.lblUnitFactor.TabIndex = 5;
            this.lblUnitFactor.Text = "x/inc";
            // 
            // nudFactor
            // 
            this.nudFactor.AutoDecimalPlaces = true;
            this.nudFactor.Dock = DockStyle.Top;
            this.nudFactor.Location = new Point(63, 72);
            this.nudFactor.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.nudFactor.Name = "nudFactor";
            this.nudFactor.Size = new Size(105, 20);
            this.nudFactor.TabIndex = 4;
            this.nudFactor.TextAlign = HorizontalAlignment.Right;
            this.nudFactor.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // lblFactor
            // 
            this.lblFactor.AutoSize = true;
            this.lblFactor.Dock = DockStyle.Top;
            this.lblFactor.Location = new Point(13, 75);
            this.lblFactor.Margin = new Padding(3, 6, 3, 0);
            this.lblFactor.Name = "lblFactor";
            this.lblFactor.Size = new Size(44, 13);
            this.lblFactor.TabIndex = 3;
            this.lblFactor.Text = "&Factor";
            // 
            // chkForceQuantization
            // 
            this.chkForceQuantization.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.chkForceQuantization, 3);
            this.chkForceQuantization.Dock = DockStyle.Fill;
            this.chkForceQuantization.Location = new Point(13, 52);
            this.chkForceQuantization.Margin = new Padding(3, 6, 3, 0);
            this.chkForceQuantization.Name = "chkForceQuantization";
            this.chkForceQuantization.Size = new Size(192, 17);
            this.chkForceQuantization.TabIndex = 2;
            this.chkForceQuantization.Text = "&Force quantization";
            this.chkForceQuantization.UseVisualStyleBackColor = true;
            this.chkForceQuantization.CheckedChanged += new EventHandler(this.chkForceQuantization_CheckedChanged);
            // 
            // cmbOutputType
            // 
            this.tlpMain.SetColumnSpan(this.cmbOutputType, 2);
            this.cmbOutputType.Dock = DockStyle.Top;
            this.cmbOutputType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbOutputType.Location = new Point(13, 22);
            this.cmbOutputType.Name = "cmbOutputType";
            this.cmbOutputType.Size = new Size(155, 21);
            this.cmbOutputType.TabIndex = 1;
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.tlpMain.SetColumnSpan(this.cmbMeasurementSheet, 2);
            this.cmbMeasurementSheet.Dock = DockStyle.Bottom;
            this.cmbMeasurementSheet.Location = new Point(13, 332);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new Size(155, 21);
            this.cmbMeasurementSheet.TabIndex = 9;
            // 
            // PanelHysteresisOutput
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Description = "The hysteresis output type can be changed.";
            this.FocusedControl = this.cmbOutputType;
            this.Headline = "Hysteresis output properties";
            this.Name = "PanelHysteresisOutput";
            this.Controls.SetChildIndex(this.tlpMain, 0);
            this.Controls.SetChildIndex(this.zedGraph, 0);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((ISupportInitialize)this.nudOffset).EndInit();
            ((ISupportInitialize)this.nudFactor).EndInit();
            this.ResumeLayout(false);
        }

        private GardeVik.MSRNumericUpDown nudOffset;
        private Label lblOffset;
        private Label lblUnitFactor;
        private GardeVik.MSRNumericUpDown nudFactor;
        private Label lblFactor;
        private CheckBox chkForceQuantization;
        private ComboBox cmbOutputType;
        private ComboBox cmbMeasurementSheet;
        private TableLayoutPanel tlpMain;
    }
}

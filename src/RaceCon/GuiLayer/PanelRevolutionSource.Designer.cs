using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class PanelRevolutionSource
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblNumIncrements = new System.Windows.Forms.Label();
            this.lblOutputDataType = new System.Windows.Forms.Label();
            this.lblMeasurementSheet = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblUnitMax = new System.Windows.Forms.Label();
            this.lblUnitMin = new System.Windows.Forms.Label();
            this.nudMax = new GardeVik.MSRNumericUpDown();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.nudMin = new GardeVik.MSRNumericUpDown();
            this.nudNumIncrements = new GardeVik.MSRNumericUpDown();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.cmbOutputDataType = new System.Windows.Forms.ComboBox();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumIncrements)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNumIncrements
            // 
            this.lblNumIncrements.AutoSize = true;
            this.lblNumIncrements.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNumIncrements.Location = new System.Drawing.Point(3, 2);
            this.lblNumIncrements.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblNumIncrements.Name = "lblNumIncrements";
            this.lblNumIncrements.Size = new System.Drawing.Size(159, 13);
            this.lblNumIncrements.TabIndex = 0;
            this.lblNumIncrements.Text = "&Number of pulses per revolution:";
            // 
            // lblOutputDataType
            // 
            this.lblOutputDataType.AutoSize = true;
            this.lblOutputDataType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOutputDataType.Location = new System.Drawing.Point(3, 58);
            this.lblOutputDataType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblOutputDataType.Name = "lblOutputDataType";
            this.lblOutputDataType.Size = new System.Drawing.Size(159, 13);
            this.lblOutputDataType.TabIndex = 2;
            this.lblOutputDataType.Text = "&Output data type:";
            // 
            // lblMeasurementSheet
            // 
            this.lblMeasurementSheet.AutoSize = true;
            this.lblMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMeasurementSheet.Location = new System.Drawing.Point(3, 286);
            this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.lblMeasurementSheet.Name = "lblMeasurementSheet";
            this.lblMeasurementSheet.Size = new System.Drawing.Size(159, 13);
            this.lblMeasurementSheet.TabIndex = 12;
            this.lblMeasurementSheet.Text = "&Measurement sheet:";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Controls.Add(this.lblUnitMax, 2, 5);
            this.tlpMain.Controls.Add(this.lblUnitMin, 2, 4);
            this.tlpMain.Controls.Add(this.nudMax, 1, 5);
            this.tlpMain.Controls.Add(this.lblMax, 0, 5);
            this.tlpMain.Controls.Add(this.lblMin, 0, 4);
            this.tlpMain.Controls.Add(this.nudMin, 1, 4);
            this.tlpMain.Controls.Add(this.nudNumIncrements, 1, 0);
            this.tlpMain.Controls.Add(this.lblMeasurementSheet, 0, 6);
            this.tlpMain.Controls.Add(this.cmbMeasurementSheet, 1, 6);
            this.tlpMain.Controls.Add(this.lblNumIncrements, 0, 0);
            this.tlpMain.Controls.Add(this.lblOutputDataType, 0, 1);
            this.tlpMain.Controls.Add(this.cmbOutputDataType, 1, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(20, 20);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 7;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(507, 307);
            this.tlpMain.TabIndex = 7;
           
            // 
            // lblUnitMax
            // 
            this.lblUnitMax.AutoSize = true;
            this.lblUnitMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnitMax.Location = new System.Drawing.Point(480, 226);
            this.lblUnitMax.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.lblUnitMax.Name = "lblUnitMax";
            this.lblUnitMax.Size = new System.Drawing.Size(24, 13);
            this.lblUnitMax.TabIndex = 11;
            this.lblUnitMax.Text = "rpm";
            // 
            // lblUnitMin
            // 
            this.lblUnitMin.AutoSize = true;
            this.lblUnitMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnitMin.Location = new System.Drawing.Point(480, 170);
            this.lblUnitMin.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.lblUnitMin.Name = "lblUnitMin";
            this.lblUnitMin.Size = new System.Drawing.Size(24, 13);
            this.lblUnitMin.TabIndex = 8;
            this.lblUnitMin.Text = "rpm";
            // 
            // nudMax
            // 
            this.nudMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMax.Location = new System.Drawing.Point(168, 224);
            this.nudMax.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudMax.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudMax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(306, 20);
            this.nudMax.TabIndex = 10;
            this.nudMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMax.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMax.Location = new System.Drawing.Point(3, 226);
            this.lblMax.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(159, 13);
            this.lblMax.TabIndex = 9;
            this.lblMax.Text = "Limit m&aximum:";
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMin.Location = new System.Drawing.Point(3, 170);
            this.lblMin.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(159, 13);
            this.lblMin.TabIndex = 6;
            this.lblMin.Text = "Limit m&inimum:";
            // 
            // nudMin
            // 
            this.nudMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMin.Location = new System.Drawing.Point(168, 168);
            this.nudMin.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudMin.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(306, 20);
            this.nudMin.TabIndex = 7;
            this.nudMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudNumIncrements
            // 
            this.nudNumIncrements.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudNumIncrements.Location = new System.Drawing.Point(168, 0);
            this.nudNumIncrements.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudNumIncrements.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudNumIncrements.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumIncrements.Name = "nudNumIncrements";
            this.nudNumIncrements.Size = new System.Drawing.Size(306, 20);
            this.nudNumIncrements.TabIndex = 1;
            this.nudNumIncrements.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudNumIncrements.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(168, 283);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(306, 21);
            this.cmbMeasurementSheet.TabIndex = 13;
            // 
            // cmbOutputDataType
            // 
            this.cmbOutputDataType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbOutputDataType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbOutputDataType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbOutputDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputDataType.Location = new System.Drawing.Point(168, 56);
            this.cmbOutputDataType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmbOutputDataType.Name = "cmbOutputDataType";
            this.cmbOutputDataType.Size = new System.Drawing.Size(306, 21);
            this.cmbOutputDataType.TabIndex = 3;
            // 
            // PanelRevolutionSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Description = "Configure a frequency input to measure a rotational speed.";
            this.Headline = "Revolution Properties";
            this.Name = "PanelRevolutionSource";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.Size = new System.Drawing.Size(547, 347);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumIncrements)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Label lblNumIncrements;
        private Label lblOutputDataType;
        private Label lblMeasurementSheet;
        private TableLayoutPanel tlpMain;
        private MSRNumericUpDown nudNumIncrements;
        private ComboBox cmbMeasurementSheet;
        private ComboBox cmbOutputDataType;
        private MSRNumericUpDown nudMin;
        private Label lblMin;
        private Label lblMax;
        private MSRNumericUpDown nudMax;
        private Label lblUnitMax;
        private Label lblUnitMin;
    }
}

namespace RaceCon.GuiLayer
{
    internal sealed partial class PanelVelocitySource
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nudNumIncrements = new GardeVik.MSRNumericUpDown();
            this.lblNumIncrements = new System.Windows.Forms.Label();
            this.lblWheelCircumferenceUnit = new System.Windows.Forms.Label();
            this.nudWheelCircumference = new GardeVik.MSRNumericUpDown();
            this.lblWheelCircumference = new System.Windows.Forms.Label();
            this.cmbOutputDataType = new System.Windows.Forms.ComboBox();
            this.lblOutputDataType = new System.Windows.Forms.Label();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.lblMeasurementSheet = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblUnitMin = new System.Windows.Forms.Label();
            this.lblUnitMax = new System.Windows.Forms.Label();
            this.nudMin = new GardeVik.MSRNumericUpDown();
            this.nudMax = new GardeVik.MSRNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumIncrements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWheelCircumference)).BeginInit();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            this.SuspendLayout();
            // 
            // nudNumIncrements
            // 
            this.nudNumIncrements.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudNumIncrements.Location = new System.Drawing.Point(122, 0);
            this.nudNumIncrements.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudNumIncrements.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudNumIncrements.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumIncrements.Name = "nudNumIncrements";
            this.nudNumIncrements.Size = new System.Drawing.Size(397, 20);
            this.nudNumIncrements.TabIndex = 1;
            this.nudNumIncrements.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudNumIncrements.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblNumIncrements
            // 
            this.lblNumIncrements.AutoSize = true;
            this.lblNumIncrements.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNumIncrements.Location = new System.Drawing.Point(3, 2);
            this.lblNumIncrements.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblNumIncrements.Name = "lblNumIncrements";
            this.lblNumIncrements.Size = new System.Drawing.Size(113, 13);
            this.lblNumIncrements.TabIndex = 0;
            this.lblNumIncrements.Text = "&Number of increments:";
            // 
            // lblWheelCircumferenceUnit
            // 
            this.lblWheelCircumferenceUnit.AutoSize = true;
            this.lblWheelCircumferenceUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWheelCircumferenceUnit.Location = new System.Drawing.Point(525, 58);
            this.lblWheelCircumferenceUnit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.lblWheelCircumferenceUnit.Name = "lblWheelCircumferenceUnit";
            this.lblWheelCircumferenceUnit.Size = new System.Drawing.Size(32, 13);
            this.lblWheelCircumferenceUnit.TabIndex = 4;
            this.lblWheelCircumferenceUnit.Text = "mm";
            // 
            // nudWheelCircumference
            // 
            this.nudWheelCircumference.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudWheelCircumference.Location = new System.Drawing.Point(122, 56);
            this.nudWheelCircumference.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudWheelCircumference.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudWheelCircumference.Name = "nudWheelCircumference";
            this.nudWheelCircumference.Size = new System.Drawing.Size(397, 20);
            this.nudWheelCircumference.TabIndex = 3;
            this.nudWheelCircumference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudWheelCircumference.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // lblWheelCircumference
            // 
            this.lblWheelCircumference.AutoSize = true;
            this.lblWheelCircumference.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWheelCircumference.Location = new System.Drawing.Point(3, 58);
            this.lblWheelCircumference.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblWheelCircumference.Name = "lblWheelCircumference";
            this.lblWheelCircumference.Size = new System.Drawing.Size(113, 13);
            this.lblWheelCircumference.TabIndex = 2;
            this.lblWheelCircumference.Text = "&Wheel circumference:";
            // 
            // cmbOutputDataType
            // 
            this.cmbOutputDataType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbOutputDataType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbOutputDataType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbOutputDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputDataType.Location = new System.Drawing.Point(122, 112);
            this.cmbOutputDataType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmbOutputDataType.Name = "cmbOutputDataType";
            this.cmbOutputDataType.Size = new System.Drawing.Size(397, 21);
            this.cmbOutputDataType.TabIndex = 6;
            // 
            // lblOutputDataType
            // 
            this.lblOutputDataType.AutoSize = true;
            this.lblOutputDataType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOutputDataType.Location = new System.Drawing.Point(3, 114);
            this.lblOutputDataType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblOutputDataType.Name = "lblOutputDataType";
            this.lblOutputDataType.Size = new System.Drawing.Size(113, 13);
            this.lblOutputDataType.TabIndex = 5;
            this.lblOutputDataType.Text = "&Output data type:";
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(122, 339);
            this.cmbMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(397, 21);
            this.cmbMeasurementSheet.TabIndex = 17;
            // 
            // lblMeasurementSheet
            // 
            this.lblMeasurementSheet.AutoSize = true;
            this.lblMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMeasurementSheet.Location = new System.Drawing.Point(3, 342);
            this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
            this.lblMeasurementSheet.Name = "lblMeasurementSheet";
            this.lblMeasurementSheet.Size = new System.Drawing.Size(113, 13);
            this.lblMeasurementSheet.TabIndex = 16;
            this.lblMeasurementSheet.Text = "&Measurement sheet:";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Controls.Add(this.lblMin, 0, 3);
            this.tlpMain.Controls.Add(this.lblNumIncrements, 0, 0);
            this.tlpMain.Controls.Add(this.lblMeasurementSheet, 0, 6);
            this.tlpMain.Controls.Add(this.cmbMeasurementSheet, 1, 6);
            this.tlpMain.Controls.Add(this.nudNumIncrements, 1, 0);
            this.tlpMain.Controls.Add(this.lblWheelCircumference, 0, 1);
            this.tlpMain.Controls.Add(this.lblOutputDataType, 0, 2);
            this.tlpMain.Controls.Add(this.cmbOutputDataType, 1, 2);
            this.tlpMain.Controls.Add(this.nudWheelCircumference, 1, 1);
            this.tlpMain.Controls.Add(this.lblWheelCircumferenceUnit, 2, 1);
            this.tlpMain.Controls.Add(this.lblMax, 0, 4);
            this.tlpMain.Controls.Add(this.lblUnitMin, 2, 3);
            this.tlpMain.Controls.Add(this.lblUnitMax, 2, 4);
            this.tlpMain.Controls.Add(this.nudMin, 1, 3);
            this.tlpMain.Controls.Add(this.nudMax, 1, 4);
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
            this.tlpMain.Size = new System.Drawing.Size(560, 363);
            this.tlpMain.TabIndex = 12;
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMin.Location = new System.Drawing.Point(3, 170);
            this.lblMin.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(113, 13);
            this.lblMin.TabIndex = 7;
            this.lblMin.Text = "Limit m&inimum:";
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMax.Location = new System.Drawing.Point(3, 226);
            this.lblMax.Margin = new System.Windows.Forms.Padding(3, 2, 3, 41);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(113, 13);
            this.lblMax.TabIndex = 10;
            this.lblMax.Text = "Limit m&aximum:";
            // 
            // lblUnitMin
            // 
            this.lblUnitMin.AutoSize = true;
            this.lblUnitMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnitMin.Location = new System.Drawing.Point(525, 170);
            this.lblUnitMin.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.lblUnitMin.Name = "lblUnitMin";
            this.lblUnitMin.Size = new System.Drawing.Size(32, 13);
            this.lblUnitMin.TabIndex = 9;
            this.lblUnitMin.Text = "km/h";
            // 
            // lblUnitMax
            // 
            this.lblUnitMax.AutoSize = true;
            this.lblUnitMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnitMax.Location = new System.Drawing.Point(525, 226);
            this.lblUnitMax.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.lblUnitMax.Name = "lblUnitMax";
            this.lblUnitMax.Size = new System.Drawing.Size(32, 13);
            this.lblUnitMax.TabIndex = 12;
            this.lblUnitMax.Text = "km/h";
            // 
            // nudMin
            // 
            this.nudMin.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMin.Location = new System.Drawing.Point(122, 168);
            this.nudMin.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudMin.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudMin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(397, 20);
            this.nudMin.TabIndex = 8;
            this.nudMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMin.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nudMax
            // 
            this.nudMax.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMax.Location = new System.Drawing.Point(122, 224);
            this.nudMax.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.nudMax.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudMax.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(397, 20);
            this.nudMax.TabIndex = 11;
            this.nudMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMax.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // PanelVelocitySource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Description = "Configure a frequency input to measure a linear velocity.";
            this.Headline = "Velocity Properties";
            this.Name = "PanelVelocitySource";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(600, 403);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumIncrements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWheelCircumference)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblUnitMin;
        private System.Windows.Forms.Label lblUnitMax;
        private GardeVik.MSRNumericUpDown nudNumIncrements;
        private System.Windows.Forms.Label lblNumIncrements;
        private System.Windows.Forms.Label lblWheelCircumferenceUnit;
        private GardeVik.MSRNumericUpDown nudWheelCircumference;
        private System.Windows.Forms.Label lblWheelCircumference;
        private System.Windows.Forms.ComboBox cmbOutputDataType;
        private System.Windows.Forms.Label lblOutputDataType;
        private System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private System.Windows.Forms.Label lblMeasurementSheet;
        private GardeVik.MSRNumericUpDown nudMin;
        private GardeVik.MSRNumericUpDown nudMax;
    }
}

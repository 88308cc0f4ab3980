namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    internal sealed partial class MathOutputCtrl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TableLayoutPanel tlpMain;
            System.Windows.Forms.Label lblMathRaster;
            System.Windows.Forms.Label lblMax;
            System.Windows.Forms.Label lblMin;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label lblOutputType;
            System.Windows.Forms.Label lblOffset;
            System.Windows.Forms.Label lblFactor;
            this.gbxTimeGrid = new System.Windows.Forms.GroupBox();
            this.cmbRaster = new System.Windows.Forms.ComboBox();
            this.gbxOutput = new System.Windows.Forms.GroupBox();
            this.nudMaximum = new GardeVik.MSRNumericUpDown();
            this.nudMinimum = new GardeVik.MSRNumericUpDown();
            this.unitComboBox = new System.Windows.Forms.ComboBox();
            this.unitGroupComboBox = new System.Windows.Forms.ComboBox();
            this.cmbDataType = new System.Windows.Forms.ComboBox();
            this.gbxQuanti = new System.Windows.Forms.GroupBox();
            this.lblQuantResult = new System.Windows.Forms.Label();
            this.lblQuant = new System.Windows.Forms.Label();
            this.nudOffset = new GardeVik.MSRNumericUpDown();
            this.nudFactor = new GardeVik.MSRNumericUpDown();
            this.cbQuantization = new System.Windows.Forms.CheckBox();
            this.tooltipError = new System.Windows.Forms.ToolTip(this.components);
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            lblMathRaster = new System.Windows.Forms.Label();
            lblMax = new System.Windows.Forms.Label();
            lblMin = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            lblOutputType = new System.Windows.Forms.Label();
            lblOffset = new System.Windows.Forms.Label();
            lblFactor = new System.Windows.Forms.Label();
            tlpMain.SuspendLayout();
            this.gbxTimeGrid.SuspendLayout();
            this.gbxOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).BeginInit();
            this.gbxQuanti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.gbxTimeGrid, 0, 2);
            tlpMain.Controls.Add(this.gbxOutput, 0, 0);
            tlpMain.Controls.Add(this.gbxQuanti, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(444, 345);
            tlpMain.TabIndex = 0;
            // 
            // gbxTimeGrid
            // 
            this.gbxTimeGrid.AutoSize = true;
            this.gbxTimeGrid.Controls.Add(this.cmbRaster);
            this.gbxTimeGrid.Controls.Add(lblMathRaster);
            this.gbxTimeGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxTimeGrid.Location = new System.Drawing.Point(3, 270);
            this.gbxTimeGrid.Name = "gbxTimeGrid";
            this.gbxTimeGrid.Size = new System.Drawing.Size(438, 59);
            this.gbxTimeGrid.TabIndex = 3;
            this.gbxTimeGrid.TabStop = false;
            this.gbxTimeGrid.Text = "Time grid";
            // 
            // cmbRaster
            // 
            this.cmbRaster.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRaster.Location = new System.Drawing.Point(74, 19);
            this.cmbRaster.Name = "cmbRaster";
            this.cmbRaster.Size = new System.Drawing.Size(133, 21);
            this.cmbRaster.TabIndex = 1;
            // 
            // lblMathRaster
            // 
            lblMathRaster.AutoSize = true;
            lblMathRaster.Location = new System.Drawing.Point(6, 22);
            lblMathRaster.Name = "lblMathRaster";
            lblMathRaster.Size = new System.Drawing.Size(41, 13);
            lblMathRaster.TabIndex = 0;
            lblMathRaster.Text = "Raster:";
            // 
            // gbxOutput
            // 
            this.gbxOutput.AutoSize = true;
            this.gbxOutput.Controls.Add(this.nudMaximum);
            this.gbxOutput.Controls.Add(this.nudMinimum);
            this.gbxOutput.Controls.Add(this.unitComboBox);
            this.gbxOutput.Controls.Add(this.unitGroupComboBox);
            this.gbxOutput.Controls.Add(this.cmbDataType);
            this.gbxOutput.Controls.Add(lblMax);
            this.gbxOutput.Controls.Add(lblMin);
            this.gbxOutput.Controls.Add(label2);
            this.gbxOutput.Controls.Add(label1);
            this.gbxOutput.Controls.Add(lblOutputType);
            this.gbxOutput.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxOutput.Location = new System.Drawing.Point(3, 3);
            this.gbxOutput.Name = "gbxOutput";
            this.gbxOutput.Size = new System.Drawing.Size(438, 118);
            this.gbxOutput.TabIndex = 0;
            this.gbxOutput.TabStop = false;
            this.gbxOutput.Text = "Output";
            // 
            // nudMaximum
            // 
            this.nudMaximum.AutoDecimalPlaces = true;
            this.nudMaximum.Enabled = false;
            this.nudMaximum.Location = new System.Drawing.Point(75, 79);
            this.nudMaximum.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudMaximum.Name = "nudMaximum";
            this.nudMaximum.Size = new System.Drawing.Size(132, 20);
            this.nudMaximum.TabIndex = 8;
            this.nudMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMaximum.Value = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudMaximum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.QuantizationUpdated);
            // 
            // nudMinimum
            // 
            this.nudMinimum.AutoDecimalPlaces = true;
            this.nudMinimum.Enabled = false;
            this.nudMinimum.Location = new System.Drawing.Point(75, 51);
            this.nudMinimum.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudMinimum.Name = "nudMinimum";
            this.nudMinimum.Size = new System.Drawing.Size(132, 20);
            this.nudMinimum.TabIndex = 4;
            this.nudMinimum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudMinimum.Value = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.nudMinimum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.QuantizationUpdated);
            // 
            // unitComboBox
            // 
            this.unitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitComboBox.Location = new System.Drawing.Point(281, 50);
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.Size = new System.Drawing.Size(133, 21);
            this.unitComboBox.TabIndex = 6;
            // 
            // unitGroupComboBox
            // 
            this.unitGroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitGroupComboBox.Location = new System.Drawing.Point(281, 24);
            this.unitGroupComboBox.Name = "unitGroupComboBox";
            this.unitGroupComboBox.Size = new System.Drawing.Size(133, 21);
            this.unitGroupComboBox.TabIndex = 2;
            this.unitGroupComboBox.SelectedIndexChanged += new System.EventHandler(this.unitGroupComboBox_SelectedIndexChanged);
            // 
            // cmbDataType
            // 
            this.cmbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataType.Location = new System.Drawing.Point(74, 24);
            this.cmbDataType.Name = "cmbDataType";
            this.cmbDataType.Size = new System.Drawing.Size(133, 21);
            this.cmbDataType.TabIndex = 0;
            this.cmbDataType.SelectedIndexChanged += new System.EventHandler(this.cmbDataType_SelectedIndexChanged);
            // 
            // lblMax
            // 
            lblMax.AutoSize = true;
            lblMax.Location = new System.Drawing.Point(6, 81);
            lblMax.Name = "lblMax";
            lblMax.Size = new System.Drawing.Size(54, 13);
            lblMax.TabIndex = 7;
            lblMax.Text = "Maximum:";
            // 
            // lblMin
            // 
            lblMin.AutoSize = true;
            lblMin.Location = new System.Drawing.Point(6, 53);
            lblMin.Name = "lblMin";
            lblMin.Size = new System.Drawing.Size(51, 13);
            lblMin.TabIndex = 3;
            lblMin.Text = "Minimum:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(213, 53);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(29, 13);
            label2.TabIndex = 5;
            label2.Text = "Unit:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(213, 27);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(59, 13);
            label1.TabIndex = 1;
            label1.Text = "Unit group:";
            // 
            // lblOutputType
            // 
            lblOutputType.AutoSize = true;
            lblOutputType.Location = new System.Drawing.Point(6, 27);
            lblOutputType.Name = "lblOutputType";
            lblOutputType.Size = new System.Drawing.Size(56, 13);
            lblOutputType.TabIndex = 1;
            lblOutputType.Text = "Data type:";
            // 
            // gbxQuanti
            // 
            this.gbxQuanti.AutoSize = true;
            this.gbxQuanti.Controls.Add(this.lblQuantResult);
            this.gbxQuanti.Controls.Add(this.lblQuant);
            this.gbxQuanti.Controls.Add(lblOffset);
            this.gbxQuanti.Controls.Add(lblFactor);
            this.gbxQuanti.Controls.Add(this.nudOffset);
            this.gbxQuanti.Controls.Add(this.nudFactor);
            this.gbxQuanti.Controls.Add(this.cbQuantization);
            this.gbxQuanti.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxQuanti.Location = new System.Drawing.Point(3, 127);
            this.gbxQuanti.Name = "gbxQuanti";
            this.gbxQuanti.Size = new System.Drawing.Size(438, 137);
            this.gbxQuanti.TabIndex = 2;
            this.gbxQuanti.TabStop = false;
            this.gbxQuanti.Text = "Quantization";
            // 
            // lblQuantResult
            // 
            this.lblQuantResult.AutoSize = true;
            this.lblQuantResult.Location = new System.Drawing.Point(123, 108);
            this.lblQuantResult.Name = "lblQuantResult";
            this.lblQuantResult.Size = new System.Drawing.Size(10, 13);
            this.lblQuantResult.TabIndex = 6;
            this.lblQuantResult.Text = "-";
            // 
            // lblQuant
            // 
            this.lblQuant.AutoSize = true;
            this.lblQuant.Location = new System.Drawing.Point(6, 108);
            this.lblQuant.Name = "lblQuant";
            this.lblQuant.Size = new System.Drawing.Size(111, 13);
            this.lblQuant.TabIndex = 5;
            this.lblQuant.Text = "Physical Quantization:";
            // 
            // lblOffset
            // 
            lblOffset.AutoSize = true;
            lblOffset.Location = new System.Drawing.Point(6, 70);
            lblOffset.Name = "lblOffset";
            lblOffset.Size = new System.Drawing.Size(38, 13);
            lblOffset.TabIndex = 3;
            lblOffset.Text = "Offset:";
            // 
            // lblFactor
            // 
            lblFactor.AutoSize = true;
            lblFactor.Location = new System.Drawing.Point(6, 44);
            lblFactor.Name = "lblFactor";
            lblFactor.Size = new System.Drawing.Size(40, 13);
            lblFactor.TabIndex = 1;
            lblFactor.Text = "Factor:";
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.Enabled = false;
            this.nudOffset.Location = new System.Drawing.Point(75, 68);
            this.nudOffset.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(132, 20);
            this.nudOffset.TabIndex = 4;
            this.nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudFactor
            // 
            this.nudFactor.AutoDecimalPlaces = true;
            this.nudFactor.Enabled = false;
            this.nudFactor.Location = new System.Drawing.Point(75, 42);
            this.nudFactor.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudFactor.Name = "nudFactor";
            this.nudFactor.Size = new System.Drawing.Size(132, 20);
            this.nudFactor.TabIndex = 2;
            this.nudFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudFactor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbQuantization
            // 
            this.cbQuantization.AutoSize = true;
            this.cbQuantization.Location = new System.Drawing.Point(20, 19);
            this.cbQuantization.Name = "cbQuantization";
            this.cbQuantization.Size = new System.Drawing.Size(113, 17);
            this.cbQuantization.TabIndex = 0;
            this.cbQuantization.Text = "Force quantization";
            this.cbQuantization.UseVisualStyleBackColor = true;
            this.cbQuantization.CheckedChanged += new System.EventHandler(this.chbQuantization_CheckedChanged);
            // 
            // tooltipError
            // 
            this.tooltipError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            // 
            // MathOutputCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Name = "MathOutputCtrl";
            this.Size = new System.Drawing.Size(444, 345);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.gbxTimeGrid.ResumeLayout(false);
            this.gbxTimeGrid.PerformLayout();
            this.gbxOutput.ResumeLayout(false);
            this.gbxOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).EndInit();
            this.gbxQuanti.ResumeLayout(false);
            this.gbxQuanti.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxOutput;
        private System.Windows.Forms.GroupBox gbxQuanti;
        private System.Windows.Forms.ToolTip tooltipError;
        private System.Windows.Forms.GroupBox gbxTimeGrid;
        private System.Windows.Forms.ComboBox unitComboBox;
        private System.Windows.Forms.ComboBox unitGroupComboBox;
        private System.Windows.Forms.Label lblQuantResult;
        private System.Windows.Forms.Label lblQuant;
        private System.Windows.Forms.ComboBox cmbDataType;
        private System.Windows.Forms.ComboBox cmbRaster;
        private GardeVik.MSRNumericUpDown nudMaximum;
        private GardeVik.MSRNumericUpDown nudMinimum;
        private GardeVik.MSRNumericUpDown nudOffset;
        private GardeVik.MSRNumericUpDown nudFactor;
        private System.Windows.Forms.CheckBox cbQuantization;
        private System.Windows.Forms.ErrorProvider errProvider;
    }
}

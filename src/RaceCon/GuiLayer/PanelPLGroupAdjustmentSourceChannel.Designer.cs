#nullable disable
namespace RaceCon.GuiLayer
{
    partial class PanelPLGroupAdjustmentSourceChannel
    {
        private System.ComponentModel.IContainer components;
        private GardeVik.ComboBoxEdit cmbInputChannel;
        private System.Windows.Forms.ComboBox cmbOutputType;
        private GardeVik.ComboNumericUpDown nudAdjustValue;
        private System.Windows.Forms.Label lblUnit1;
        private System.Windows.Forms.CheckBox cbForceQuantization;
        private GardeVik.MSRNumericUpDown nudOffset;
        private System.Windows.Forms.Label lblUnitFactor;
        private GardeVik.MSRNumericUpDown nudFactor;
        private GardeVik.MSRErrorProvider err;
        private System.Windows.Forms.Label lblUnit2;
        private System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private System.Windows.Forms.TableLayoutPanel pnlForceQuantisationValues;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbForceQuantization = new System.Windows.Forms.CheckBox();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            this.nudAdjustValue = new GardeVik.ComboNumericUpDown();
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.cmbOutputType = new System.Windows.Forms.ComboBox();
            this.pnlForceQuantisationValues = new System.Windows.Forms.TableLayoutPanel();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.lblUnitFactor = new System.Windows.Forms.Label();
            this.nudOffset = new GardeVik.MSRNumericUpDown();
            this.nudFactor = new GardeVik.MSRNumericUpDown();
            this.lblUnit1 = new System.Windows.Forms.Label();
            this.err = new GardeVik.MSRErrorProvider(this.components);
            System.Windows.Forms.Label lblInputChannel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblOutputType = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblAdjustValue = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblOffset = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFactor = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblMeasurementSheet = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.pnlForceQuantisationValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInputChannel
            // 
            lblInputChannel.AutoSize = true;
            lblInputChannel.Location = new System.Drawing.Point(3, 6);
            lblInputChannel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblInputChannel.Name = "lblInputChannel";
            lblInputChannel.Size = new System.Drawing.Size(75, 13);
            lblInputChannel.TabIndex = 0;
            lblInputChannel.Text = "&Input channel:";
            // 
            // lblOutputType
            // 
            lblOutputType.AutoSize = true;
            lblOutputType.Location = new System.Drawing.Point(3, 63);
            lblOutputType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblOutputType.Name = "lblOutputType";
            lblOutputType.Size = new System.Drawing.Size(65, 13);
            lblOutputType.TabIndex = 5;
            lblOutputType.Text = "&Output type:";
            // 
            // lblAdjustValue
            // 
            lblAdjustValue.AutoSize = true;
            lblAdjustValue.Location = new System.Drawing.Point(3, 33);
            lblAdjustValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblAdjustValue.Name = "lblAdjustValue";
            lblAdjustValue.Size = new System.Drawing.Size(68, 13);
            lblAdjustValue.TabIndex = 2;
            lblAdjustValue.Text = "&Adjust value:";
            // 
            // lblOffset
            // 
            lblOffset.AutoSize = true;
            lblOffset.Location = new System.Drawing.Point(3, 32);
            lblOffset.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblOffset.Name = "lblOffset";
            lblOffset.Size = new System.Drawing.Size(38, 13);
            lblOffset.TabIndex = 3;
            lblOffset.Text = "&Offset:";
            // 
            // lblFactor
            // 
            lblFactor.AutoSize = true;
            lblFactor.Location = new System.Drawing.Point(3, 6);
            lblFactor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblFactor.Name = "lblFactor";
            lblFactor.Size = new System.Drawing.Size(40, 13);
            lblFactor.TabIndex = 0;
            lblFactor.Text = "&Factor:";
            // 
            // lblMeasurementSheet
            // 
            lblMeasurementSheet.AutoSize = true;
            lblMeasurementSheet.Location = new System.Drawing.Point(3, 181);
            lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblMeasurementSheet.Name = "lblMeasurementSheet";
            lblMeasurementSheet.Size = new System.Drawing.Size(103, 13);
            lblMeasurementSheet.TabIndex = 10;
            lblMeasurementSheet.Text = "&Measurement sheet:";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(lblInputChannel, 0, 0);
            tlpMain.Controls.Add(this.cbForceQuantization, 1, 3);
            tlpMain.Controls.Add(lblMeasurementSheet, 0, 6);
            tlpMain.Controls.Add(lblAdjustValue, 0, 1);
            tlpMain.Controls.Add(this.cmbMeasurementSheet, 1, 6);
            tlpMain.Controls.Add(this.nudAdjustValue, 1, 1);
            tlpMain.Controls.Add(this.cmbInputChannel, 1, 0);
            tlpMain.Controls.Add(lblOutputType, 0, 2);
            tlpMain.Controls.Add(this.cmbOutputType, 1, 2);
            tlpMain.Controls.Add(this.pnlForceQuantisationValues, 1, 4);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(10, 10);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 7;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(340, 202);
            tlpMain.TabIndex = 0;
            // 
            // cbForceQuantization
            // 
            this.cbForceQuantization.AutoSize = true;
            this.cbForceQuantization.Location = new System.Drawing.Point(112, 87);
            this.cbForceQuantization.Name = "cbForceQuantization";
            this.cbForceQuantization.Size = new System.Drawing.Size(113, 17);
            this.cbForceQuantization.TabIndex = 8;
            this.cbForceQuantization.Text = "Force &quantization";
            this.cbForceQuantization.UseVisualStyleBackColor = true;
            this.cbForceQuantization.CheckedChanged += new System.EventHandler(this.cbForceQuantization_CheckedChanged);
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(112, 178);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(225, 21);
            this.cmbMeasurementSheet.TabIndex = 10;
            // 
            // nudAdjustValue
            // 
            this.nudAdjustValue.AutoDecimalPlaces = true;
            this.nudAdjustValue.Location = new System.Drawing.Point(112, 30);
            this.nudAdjustValue.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.nudAdjustValue.MinimumSize = new System.Drawing.Size(0, 24);
            this.nudAdjustValue.Name = "nudAdjustValue";
            this.nudAdjustValue.Size = new System.Drawing.Size(133, 24);
            this.nudAdjustValue.TabIndex = 3;
            this.nudAdjustValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbInputChannel.Location = new System.Drawing.Point(112, 3);
            this.cmbInputChannel.MnemonicControl = lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(225, 21);
            this.cmbInputChannel.TabIndex = 1;
            this.cmbInputChannel.EditButton_Clicked += new System.EventHandler(this.cmbInputChannel_EditButton_Clicked);
            this.cmbInputChannel.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // cmbOutputType
            // 
            this.cmbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputType.Location = new System.Drawing.Point(112, 60);
            this.cmbOutputType.Name = "cmbOutputType";
            this.cmbOutputType.Size = new System.Drawing.Size(133, 21);
            this.cmbOutputType.TabIndex = 6;
            this.cmbOutputType.SelectedIndexChanged += new System.EventHandler(this.cmbOutputType_SelectedIndexChanged);
            // 
            // pnlForceQuantisationValues
            // 
            this.pnlForceQuantisationValues.AutoSize = true;
            this.pnlForceQuantisationValues.ColumnCount = 3;
            this.pnlForceQuantisationValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlForceQuantisationValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlForceQuantisationValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlForceQuantisationValues.Controls.Add(this.lblUnit2, 2, 1);
            this.pnlForceQuantisationValues.Controls.Add(lblFactor, 0, 0);
            this.pnlForceQuantisationValues.Controls.Add(this.lblUnitFactor, 2, 0);
            this.pnlForceQuantisationValues.Controls.Add(this.nudOffset, 1, 1);
            this.pnlForceQuantisationValues.Controls.Add(lblOffset, 0, 1);
            this.pnlForceQuantisationValues.Controls.Add(this.nudFactor, 1, 0);
            this.pnlForceQuantisationValues.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.pnlForceQuantisationValues.Location = new System.Drawing.Point(112, 110);
            this.pnlForceQuantisationValues.Name = "pnlForceQuantisationValues";
            this.pnlForceQuantisationValues.RowCount = 2;
            this.pnlForceQuantisationValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlForceQuantisationValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlForceQuantisationValues.Size = new System.Drawing.Size(149, 52);
            this.pnlForceQuantisationValues.TabIndex = 9;
            // 
            // lblUnit2
            // 
            this.lblUnit2.AutoSize = true;
            this.lblUnit2.Location = new System.Drawing.Point(146, 32);
            this.lblUnit2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(0, 13);
            this.lblUnit2.TabIndex = 5;
            // 
            // lblUnitFactor
            // 
            this.lblUnitFactor.AutoSize = true;
            this.lblUnitFactor.Location = new System.Drawing.Point(146, 6);
            this.lblUnitFactor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblUnitFactor.Name = "lblUnitFactor";
            this.lblUnitFactor.Size = new System.Drawing.Size(0, 13);
            this.lblUnitFactor.TabIndex = 2;
            // 
            // nudOffset
            // 
            this.nudOffset.AutoDecimalPlaces = true;
            this.nudOffset.DecimalPlaces = 1;
            this.nudOffset.Location = new System.Drawing.Point(49, 29);
            this.nudOffset.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(91, 20);
            this.nudOffset.TabIndex = 4;
            this.nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudFactor
            // 
            this.nudFactor.AutoDecimalPlaces = true;
            this.nudFactor.DecimalPlaces = 1;
            this.nudFactor.Location = new System.Drawing.Point(49, 3);
            this.nudFactor.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.nudFactor.Name = "nudFactor";
            this.nudFactor.Size = new System.Drawing.Size(91, 20);
            this.nudFactor.TabIndex = 1;
            this.nudFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblUnit1
            // 
            this.lblUnit1.AutoSize = true;
            this.lblUnit1.Location = new System.Drawing.Point(248, 42);
            this.lblUnit1.Name = "lblUnit1";
            this.lblUnit1.Size = new System.Drawing.Size(0, 13);
            this.lblUnit1.TabIndex = 4;
            // 
            // PanelPLGroupAdjustmentSourceChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Controls.Add(this.lblUnit1);
            this.Description = "Adjust the analog source properties.";
            this.Headline = "Analog Source Properties";
            this.Name = "PanelPLGroupAdjustmentSourceChannel";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(360, 222);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.pnlForceQuantisationValues.ResumeLayout(false);
            this.pnlForceQuantisationValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFactor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

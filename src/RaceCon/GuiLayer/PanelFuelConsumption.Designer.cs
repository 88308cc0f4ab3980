namespace RaceCon.GuiLayer
{
    partial class PanelFuelConsumption
    {
        private System.ComponentModel.IContainer components;
        private GardeVik.MSRNumericUpDown nudTankCapacity;
        private GardeVik.MSRComboBox cmbDevice;
        private GardeVik.ComboBoxEdit cmbInput;
        private System.Windows.Forms.ComboBox cmbInputMode;
        private System.Windows.Forms.Label lblTargetUnit;
        private GardeVik.MSRNumericUpDown nudTargetLapCons;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.ComboBox cmbLapsMode;
        private System.Windows.Forms.Label lblReleaseThresholdUnit;
        private GardeVik.MSRNumericUpDownEx nudReleaseThreshold;
        private System.Windows.Forms.Label lblReleaseThreshold;
        private System.Windows.Forms.ComboBox cmbResetMode;
        private GardeVik.ComboBoxEdit cmbResetSignal;
        private System.Windows.Forms.ComboBox cmbResetLevel;
        private GardeVik.MSRNumericalTextBox tbCorrectionFactor;
        private GardeVik.MSRNumericalTextBox tbAdaptionFactor;
        private System.Windows.Forms.Label lblTankCapacity;
        private System.Windows.Forms.Label lblAdaptionFactorUnit;
        private GardeVik.MSRErrorProvider mErrorProvider;
        private System.Windows.Forms.Label lblResetSignal;
        private System.Windows.Forms.Label lblResetThreshold;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.GroupBox gbResetMode;
        private System.Windows.Forms.GroupBox gbRemainingLapsCalc;
        private System.Windows.Forms.GroupBox gbFuelCalc;
        private GardeVik.MSRInfoPanel pnlInfo;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Label lblDisplayUnit;
        private System.Windows.Forms.ComboBox cmbDisplayUnit;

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
            this.components = new System.ComponentModel.Container();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.cmbDevice = new GardeVik.MSRComboBox();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.lblDisplayUnit = new System.Windows.Forms.Label();
            this.cmbDisplayUnit = new System.Windows.Forms.ComboBox();
            this.nudTankCapacity = new GardeVik.MSRNumericUpDown();
            this.lblTankCapacity = new System.Windows.Forms.Label();
            this.gbFuelCalc = new System.Windows.Forms.GroupBox();
            this.cmbInputMode = new System.Windows.Forms.ComboBox();
            this.cmbInput = new GardeVik.ComboBoxEdit();
            this.tbAdaptionFactor = new GardeVik.MSRNumericalTextBox();
            this.lblAdaptionFactorUnit = new System.Windows.Forms.Label();
            this.tbCorrectionFactor = new GardeVik.MSRNumericalTextBox();
            this.gbRemainingLapsCalc = new System.Windows.Forms.GroupBox();
            this.lblTargetUnit = new System.Windows.Forms.Label();
            this.cmbLapsMode = new System.Windows.Forms.ComboBox();
            this.lblTarget = new System.Windows.Forms.Label();
            this.nudTargetLapCons = new GardeVik.MSRNumericUpDown();
            this.gbResetMode = new System.Windows.Forms.GroupBox();
            this.cmbResetMode = new System.Windows.Forms.ComboBox();
            this.lblResetSignal = new System.Windows.Forms.Label();
            this.cmbResetSignal = new GardeVik.ComboBoxEdit();
            this.lblResetThreshold = new System.Windows.Forms.Label();
            this.cmbResetLevel = new System.Windows.Forms.ComboBox();
            this.lblReleaseThreshold = new System.Windows.Forms.Label();
            this.nudReleaseThreshold = new GardeVik.MSRNumericUpDownEx();
            this.lblReleaseThresholdUnit = new System.Windows.Forms.Label();
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDevice = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFuelInput = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            this.tlpMain.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTankCapacity)).BeginInit();
            this.gbFuelCalc.SuspendLayout();
            this.gbRemainingLapsCalc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTargetLapCons)).BeginInit();
            this.gbResetMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudReleaseThreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(6, 49);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(75, 13);
            label4.TabIndex = 2;
            label4.Text = "Tank capacity";
            // 
            // lblDevice
            // 
            lblDevice.AutoSize = true;
            lblDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblDevice.Location = new System.Drawing.Point(13, 20);
            lblDevice.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            lblDevice.Name = "lblDevice";
            lblDevice.Size = new System.Drawing.Size(102, 13);
            lblDevice.TabIndex = 0;
            lblDevice.Text = "Configure on device";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(6, 77);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(148, 13);
            label5.TabIndex = 7;
            label5.Text = "Consumption correction factor";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(6, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(34, 13);
            label3.TabIndex = 0;
            label3.Text = "Mode";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(366, 50);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(14, 13);
            label1.TabIndex = 4;
            label1.Text = "X";
            // 
            // lblFuelInput
            // 
            lblFuelInput.AutoSize = true;
            lblFuelInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFuelInput.Location = new System.Drawing.Point(6, 51);
            lblFuelInput.Name = "lblFuelInput";
            lblFuelInput.Size = new System.Drawing.Size(53, 13);
            lblFuelInput.TabIndex = 2;
            lblFuelInput.Text = "Fuel input";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(6, 22);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(34, 13);
            label6.TabIndex = 0;
            label6.Text = "Mode";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(6, 22);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(34, 13);
            label7.TabIndex = 0;
            label7.Text = "Mode";
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 166F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(lblDevice, 0, 0);
            this.tlpMain.Controls.Add(this.cmbDevice, 1, 0);
            this.tlpMain.Controls.Add(this.gbGeneral, 0, 1);
            this.tlpMain.Controls.Add(this.gbFuelCalc, 0, 2);
            this.tlpMain.Controls.Add(this.gbRemainingLapsCalc, 0, 3);
            this.tlpMain.Controls.Add(this.gbResetMode, 0, 4);
            this.tlpMain.Controls.Add(this.pnlInfo, 1, 5);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(10);
            this.tlpMain.RowCount = 6;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(600, 423);
            this.tlpMain.TabIndex = 4;
            // 
            // cmbDevice
            // 
            this.cmbDevice.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbDevice.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevice.Location = new System.Drawing.Point(179, 18);
            this.cmbDevice.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.cmbDevice.MnemonicControl = lblDevice;
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(196, 21);
            this.cmbDevice.Sorted = true;
            this.cmbDevice.TabIndex = 1;
            this.cmbDevice.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // gbGeneral
            // 
            this.tlpMain.SetColumnSpan(this.gbGeneral, 2);
            this.gbGeneral.Controls.Add(this.lblDisplayUnit);
            this.gbGeneral.Controls.Add(this.cmbDisplayUnit);
            this.gbGeneral.Controls.Add(label4);
            this.gbGeneral.Controls.Add(this.nudTankCapacity);
            this.gbGeneral.Controls.Add(this.lblTankCapacity);
            this.gbGeneral.Location = new System.Drawing.Point(13, 50);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.Size = new System.Drawing.Size(574, 73);
            this.gbGeneral.TabIndex = 2;
            this.gbGeneral.TabStop = false;
            this.gbGeneral.Text = "General";
            // 
            // lblDisplayUnit
            // 
            this.lblDisplayUnit.AutoSize = true;
            this.lblDisplayUnit.Location = new System.Drawing.Point(6, 21);
            this.lblDisplayUnit.Name = "lblDisplayUnit";
            this.lblDisplayUnit.Size = new System.Drawing.Size(61, 13);
            this.lblDisplayUnit.TabIndex = 0;
            this.lblDisplayUnit.Text = "Display unit";
            // 
            // cmbDisplayUnit
            // 
            this.cmbDisplayUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplayUnit.FormattingEnabled = true;
            this.cmbDisplayUnit.Location = new System.Drawing.Point(166, 18);
            this.cmbDisplayUnit.Name = "cmbDisplayUnit";
            this.cmbDisplayUnit.Size = new System.Drawing.Size(196, 21);
            this.cmbDisplayUnit.TabIndex = 1;
            this.cmbDisplayUnit.SelectedIndexChanged += new System.EventHandler(this.cmbDisplayUnit_SelectedIndexChanged);
            // 
            // nudTankCapacity
            // 
            this.nudTankCapacity.AutoDecimalPlaces = true;
            this.nudTankCapacity.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudTankCapacity.Location = new System.Drawing.Point(166, 47);
            this.nudTankCapacity.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.nudTankCapacity.Name = "nudTankCapacity";
            this.nudTankCapacity.Size = new System.Drawing.Size(196, 20);
            this.nudTankCapacity.TabIndex = 3;
            this.nudTankCapacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudTankCapacity.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblTankCapacity
            // 
            this.lblTankCapacity.AutoSize = true;
            this.lblTankCapacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTankCapacity.Location = new System.Drawing.Point(368, 49);
            this.lblTankCapacity.Name = "lblTankCapacity";
            this.lblTankCapacity.Size = new System.Drawing.Size(9, 13);
            this.lblTankCapacity.TabIndex = 2;
            this.lblTankCapacity.Text = "l";
            // 
            // gbFuelCalc
            // 
            this.tlpMain.SetColumnSpan(this.gbFuelCalc, 2);
            this.gbFuelCalc.Controls.Add(label3);
            this.gbFuelCalc.Controls.Add(this.cmbInputMode);
            this.gbFuelCalc.Controls.Add(lblFuelInput);
            this.gbFuelCalc.Controls.Add(this.cmbInput);
            this.gbFuelCalc.Controls.Add(label1);
            this.gbFuelCalc.Controls.Add(this.tbAdaptionFactor);
            this.gbFuelCalc.Controls.Add(this.lblAdaptionFactorUnit);
            this.gbFuelCalc.Controls.Add(label5);
            this.gbFuelCalc.Controls.Add(this.tbCorrectionFactor);
            this.gbFuelCalc.Location = new System.Drawing.Point(13, 129);
            this.gbFuelCalc.Name = "gbFuelCalc";
            this.gbFuelCalc.Size = new System.Drawing.Size(574, 101);
            this.gbFuelCalc.TabIndex = 3;
            this.gbFuelCalc.TabStop = false;
            this.gbFuelCalc.Text = "Fuel consumption calculation";
            // 
            // cmbInputMode
            // 
            this.cmbInputMode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbInputMode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbInputMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInputMode.Location = new System.Drawing.Point(166, 19);
            this.cmbInputMode.Name = "cmbInputMode";
            this.cmbInputMode.Size = new System.Drawing.Size(196, 21);
            this.cmbInputMode.TabIndex = 1;
            this.cmbInputMode.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // cmbInput
            // 
            this.cmbInput.BackColor = System.Drawing.Color.Transparent;
            this.cmbInput.Location = new System.Drawing.Point(166, 46);
            this.cmbInput.MnemonicControl = lblFuelInput;
            this.cmbInput.Name = "cmbInput";
            this.cmbInput.Size = new System.Drawing.Size(196, 22);
            this.cmbInput.TabIndex = 3;
            this.cmbInput.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbInput.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // tbAdaptionFactor
            // 
            this.tbAdaptionFactor.Location = new System.Drawing.Point(386, 47);
            this.tbAdaptionFactor.Name = "tbAdaptionFactor";
            this.tbAdaptionFactor.Size = new System.Drawing.Size(57, 20);
            this.tbAdaptionFactor.TabIndex = 5;
            this.tbAdaptionFactor.TextChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblAdaptionFactorUnit
            // 
            this.lblAdaptionFactorUnit.AutoSize = true;
            this.lblAdaptionFactorUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdaptionFactorUnit.Location = new System.Drawing.Point(449, 50);
            this.lblAdaptionFactorUnit.Name = "lblAdaptionFactorUnit";
            this.lblAdaptionFactorUnit.Size = new System.Drawing.Size(120, 13);
            this.lblAdaptionFactorUnit.TabIndex = 6;
            this.lblAdaptionFactorUnit.Text = "Adaption factor to [ml/s]";
            // 
            // tbCorrectionFactor
            // 
            this.tbCorrectionFactor.Location = new System.Drawing.Point(166, 74);
            this.tbCorrectionFactor.Name = "tbCorrectionFactor";
            this.tbCorrectionFactor.Size = new System.Drawing.Size(196, 20);
            this.tbCorrectionFactor.TabIndex = 8;
            this.tbCorrectionFactor.TextChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // gbRemainingLapsCalc
            // 
            this.tlpMain.SetColumnSpan(this.gbRemainingLapsCalc, 2);
            this.gbRemainingLapsCalc.Controls.Add(label6);
            this.gbRemainingLapsCalc.Controls.Add(this.lblTargetUnit);
            this.gbRemainingLapsCalc.Controls.Add(this.cmbLapsMode);
            this.gbRemainingLapsCalc.Controls.Add(this.lblTarget);
            this.gbRemainingLapsCalc.Controls.Add(this.nudTargetLapCons);
            this.gbRemainingLapsCalc.Location = new System.Drawing.Point(13, 236);
            this.gbRemainingLapsCalc.Name = "gbRemainingLapsCalc";
            this.gbRemainingLapsCalc.Size = new System.Drawing.Size(574, 73);
            this.gbRemainingLapsCalc.TabIndex = 4;
            this.gbRemainingLapsCalc.TabStop = false;
            this.gbRemainingLapsCalc.Text = "Remaining laps calculation";
            // 
            // lblTargetUnit
            // 
            this.lblTargetUnit.AutoSize = true;
            this.lblTargetUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTargetUnit.Location = new System.Drawing.Point(366, 48);
            this.lblTargetUnit.Name = "lblTargetUnit";
            this.lblTargetUnit.Size = new System.Drawing.Size(9, 13);
            this.lblTargetUnit.TabIndex = 4;
            this.lblTargetUnit.Text = "l";
            // 
            // cmbLapsMode
            // 
            this.cmbLapsMode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbLapsMode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbLapsMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLapsMode.Location = new System.Drawing.Point(166, 19);
            this.cmbLapsMode.Name = "cmbLapsMode";
            this.cmbLapsMode.Size = new System.Drawing.Size(196, 21);
            this.cmbLapsMode.TabIndex = 1;
            this.cmbLapsMode.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTarget.Location = new System.Drawing.Point(6, 48);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(118, 13);
            this.lblTarget.TabIndex = 2;
            this.lblTarget.Text = "Target lap consumption";
            // 
            // nudTargetLapCons
            // 
            this.nudTargetLapCons.AutoDecimalPlaces = true;
            this.nudTargetLapCons.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudTargetLapCons.Location = new System.Drawing.Point(166, 46);
            this.nudTargetLapCons.Name = "nudTargetLapCons";
            this.nudTargetLapCons.Size = new System.Drawing.Size(196, 20);
            this.nudTargetLapCons.TabIndex = 3;
            this.nudTargetLapCons.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudTargetLapCons.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // gbResetMode
            // 
            this.tlpMain.SetColumnSpan(this.gbResetMode, 2);
            this.gbResetMode.Controls.Add(label7);
            this.gbResetMode.Controls.Add(this.cmbResetMode);
            this.gbResetMode.Controls.Add(this.lblResetSignal);
            this.gbResetMode.Controls.Add(this.cmbResetSignal);
            this.gbResetMode.Controls.Add(this.lblResetThreshold);
            this.gbResetMode.Controls.Add(this.cmbResetLevel);
            this.gbResetMode.Controls.Add(this.lblReleaseThreshold);
            this.gbResetMode.Controls.Add(this.nudReleaseThreshold);
            this.gbResetMode.Controls.Add(this.lblReleaseThresholdUnit);
            this.gbResetMode.Location = new System.Drawing.Point(13, 315);
            this.gbResetMode.Name = "gbResetMode";
            this.gbResetMode.Size = new System.Drawing.Size(574, 128);
            this.gbResetMode.TabIndex = 5;
            this.gbResetMode.TabStop = false;
            this.gbResetMode.Text = "Reset fuel consumption";
            // 
            // cmbResetMode
            // 
            this.cmbResetMode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbResetMode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbResetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResetMode.Location = new System.Drawing.Point(166, 19);
            this.cmbResetMode.Name = "cmbResetMode";
            this.cmbResetMode.Size = new System.Drawing.Size(196, 21);
            this.cmbResetMode.TabIndex = 1;
            this.cmbResetMode.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // lblResetSignal
            // 
            this.lblResetSignal.AutoSize = true;
            this.lblResetSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResetSignal.Location = new System.Drawing.Point(6, 46);
            this.lblResetSignal.Name = "lblResetSignal";
            this.lblResetSignal.Size = new System.Drawing.Size(100, 13);
            this.lblResetSignal.TabIndex = 2;
            this.lblResetSignal.Text = "Reset signal source";
            // 
            // cmbResetSignal
            // 
            this.cmbResetSignal.BackColor = System.Drawing.Color.Transparent;
            this.cmbResetSignal.Location = new System.Drawing.Point(166, 46);
            this.cmbResetSignal.MnemonicControl = this.lblResetSignal;
            this.cmbResetSignal.Name = "cmbResetSignal";
            this.cmbResetSignal.Size = new System.Drawing.Size(196, 22);
            this.cmbResetSignal.TabIndex = 3;
            this.cmbResetSignal.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbResetSignal.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblResetThreshold
            // 
            this.lblResetThreshold.AutoSize = true;
            this.lblResetThreshold.Location = new System.Drawing.Point(6, 77);
            this.lblResetThreshold.Name = "lblResetThreshold";
            this.lblResetThreshold.Size = new System.Drawing.Size(111, 13);
            this.lblResetThreshold.TabIndex = 4;
            this.lblResetThreshold.Text = "Reset signal threshold";
            // 
            // cmbResetLevel
            // 
            this.cmbResetLevel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbResetLevel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbResetLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResetLevel.Location = new System.Drawing.Point(166, 74);
            this.cmbResetLevel.Name = "cmbResetLevel";
            this.cmbResetLevel.Size = new System.Drawing.Size(196, 21);
            this.cmbResetLevel.TabIndex = 5;
            this.cmbResetLevel.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // lblReleaseThreshold
            // 
            this.lblReleaseThreshold.AutoSize = true;
            this.lblReleaseThreshold.Location = new System.Drawing.Point(6, 103);
            this.lblReleaseThreshold.Name = "lblReleaseThreshold";
            this.lblReleaseThreshold.Size = new System.Drawing.Size(92, 13);
            this.lblReleaseThreshold.TabIndex = 6;
            this.lblReleaseThreshold.Text = "Release threshold";
            // 
            // nudReleaseThreshold
            // 
            this.nudReleaseThreshold.Disabled = false;
            this.nudReleaseThreshold.DisabledText = "Not Used";
            this.nudReleaseThreshold.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudReleaseThreshold.Location = new System.Drawing.Point(166, 101);
            this.nudReleaseThreshold.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nudReleaseThreshold.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudReleaseThreshold.Name = "nudReleaseThreshold";
            this.nudReleaseThreshold.Size = new System.Drawing.Size(196, 21);
            this.nudReleaseThreshold.TabIndex = 7;
            this.nudReleaseThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudReleaseThreshold.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudReleaseThreshold.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblReleaseThresholdUnit
            // 
            this.lblReleaseThresholdUnit.AutoSize = true;
            this.lblReleaseThresholdUnit.Location = new System.Drawing.Point(368, 103);
            this.lblReleaseThresholdUnit.Name = "lblReleaseThresholdUnit";
            this.lblReleaseThresholdUnit.Size = new System.Drawing.Size(22, 13);
            this.lblReleaseThresholdUnit.TabIndex = 8;
            this.lblReleaseThresholdUnit.Text = "mV";
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(179, 449);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(200, 70);
            this.pnlInfo.TabIndex = 6;
            // 
            // PanelFuelConsumption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Description = "Select a fuel consumption source channel for computing the fuel consumption.";
            this.FocusedControl = this.cmbDevice;
            this.Headline = "Fuel Consumption Configuration";
            this.MinimumSize = new System.Drawing.Size(600, 423);
            this.Name = "PanelFuelConsumption";
            this.Size = new System.Drawing.Size(600, 423);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTankCapacity)).EndInit();
            this.gbFuelCalc.ResumeLayout(false);
            this.gbFuelCalc.PerformLayout();
            this.gbRemainingLapsCalc.ResumeLayout(false);
            this.gbRemainingLapsCalc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTargetLapCons)).EndInit();
            this.gbResetMode.ResumeLayout(false);
            this.gbResetMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudReleaseThreshold)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

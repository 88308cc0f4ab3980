namespace RaceCon.GuiLayer
{
    sealed partial class OptionSheetCreation
    {
        private System.ComponentModel.IContainer components = null;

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
            this.nudCANCellsUnitWidth = new GardeVik.MSRNumericUpDown();
            this.nudCANCellsLabelWidth = new GardeVik.MSRNumericUpDown();
            this.nudCANCellsHeight = new GardeVik.MSRNumericUpDown();
            this.nudCANCellsWidth = new GardeVik.MSRNumericUpDown();
            this.nudCANColumnCount = new GardeVik.MSRNumericUpDown();
            this.nudSensorsUnitWidth = new GardeVik.MSRNumericUpDown();
            this.nudSensorsLabelWidth = new GardeVik.MSRNumericUpDown();
            this.nudSensorsCellsHeight = new GardeVik.MSRNumericUpDown();
            this.nudSensorsCellsWidth = new GardeVik.MSRNumericUpDown();
            this.cbReadonlyCharacteristics = new System.Windows.Forms.CheckBox();
            this.cbIncludeFilteredChannels = new System.Windows.Forms.CheckBox();
            this.nudSensorsColumnCount = new GardeVik.MSRNumericUpDown();
            this.cbAutoCreation = new System.Windows.Forms.CheckBox();
            this.txtFolderName = new GardeVik.MSRTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.GroupBox gbMain = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox gbSizingCAN = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label15 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label16 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label20 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox gbSensors = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox gbSizing = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Panel pnlSheet = new System.Windows.Forms.Panel();
            gbMain.SuspendLayout();
            groupBox2.SuspendLayout();
            gbSizingCAN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsUnitWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsLabelWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANColumnCount)).BeginInit();
            gbSensors.SuspendLayout();
            gbSizing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsUnitWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsLabelWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsCellsHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsCellsWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsColumnCount)).BeginInit();
            pnlSheet.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            gbMain.AutoSize = true;
            gbMain.Controls.Add(groupBox2);
            gbMain.Controls.Add(gbSensors);
            gbMain.Controls.Add(pnlSheet);
            gbMain.Dock = System.Windows.Forms.DockStyle.Top;
            gbMain.Location = new System.Drawing.Point(0, 0);
            gbMain.Name = "gbMain";
            gbMain.Size = new System.Drawing.Size(450, 336);
            gbMain.TabIndex = 0;
            gbMain.TabStop = false;
            gbMain.Text = "Set layout parameters for automatic creation of sheets";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(gbSizingCAN);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(this.nudCANColumnCount);
            groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox2.Location = new System.Drawing.Point(3, 206);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(444, 127);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "CAN input channels";
            // 
            // gbSizingCAN
            // 
            gbSizingCAN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            gbSizingCAN.Controls.Add(label14);
            gbSizingCAN.Controls.Add(this.nudCANCellsUnitWidth);
            gbSizingCAN.Controls.Add(label15);
            gbSizingCAN.Controls.Add(label16);
            gbSizingCAN.Controls.Add(this.nudCANCellsLabelWidth);
            gbSizingCAN.Controls.Add(label17);
            gbSizingCAN.Controls.Add(this.nudCANCellsHeight);
            gbSizingCAN.Controls.Add(label18);
            gbSizingCAN.Controls.Add(this.nudCANCellsWidth);
            gbSizingCAN.Controls.Add(label19);
            gbSizingCAN.Controls.Add(label20);
            gbSizingCAN.Location = new System.Drawing.Point(196, 19);
            gbSizingCAN.Name = "gbSizingCAN";
            gbSizingCAN.Size = new System.Drawing.Size(242, 102);
            gbSizingCAN.TabIndex = 2;
            gbSizingCAN.TabStop = false;
            gbSizingCAN.Text = "Sizing";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(138, 73);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(15, 13);
            label14.TabIndex = 10;
            label14.Text = "%";
            // 
            // nudCANCellsUnitWidth
            // 
            this.nudCANCellsUnitWidth.GroupMouseWheelNotifications = false;
            this.nudCANCellsUnitWidth.Location = new System.Drawing.Point(82, 71);
            this.nudCANCellsUnitWidth.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudCANCellsUnitWidth.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCANCellsUnitWidth.Name = "nudCANCellsUnitWidth";
            this.nudCANCellsUnitWidth.Size = new System.Drawing.Size(53, 20);
            this.nudCANCellsUnitWidth.TabIndex = 9;
            this.nudCANCellsUnitWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCANCellsUnitWidth.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(19, 73);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(57, 13);
            label15.TabIndex = 8;
            label15.Text = "Unit width:";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(138, 47);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(15, 13);
            label16.TabIndex = 7;
            label16.Text = "%";
            // 
            // nudCANCellsLabelWidth
            // 
            this.nudCANCellsLabelWidth.GroupMouseWheelNotifications = false;
            this.nudCANCellsLabelWidth.Location = new System.Drawing.Point(82, 45);
            this.nudCANCellsLabelWidth.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudCANCellsLabelWidth.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCANCellsLabelWidth.Name = "nudCANCellsLabelWidth";
            this.nudCANCellsLabelWidth.Size = new System.Drawing.Size(53, 20);
            this.nudCANCellsLabelWidth.TabIndex = 6;
            this.nudCANCellsLabelWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCANCellsLabelWidth.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(12, 47);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(64, 13);
            label17.TabIndex = 5;
            label17.Text = "Label width:";
            // 
            // nudCANCellsHeight
            // 
            this.nudCANCellsHeight.GroupMouseWheelNotifications = false;
            this.nudCANCellsHeight.Location = new System.Drawing.Point(159, 19);
            this.nudCANCellsHeight.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudCANCellsHeight.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudCANCellsHeight.Name = "nudCANCellsHeight";
            this.nudCANCellsHeight.Size = new System.Drawing.Size(41, 20);
            this.nudCANCellsHeight.TabIndex = 3;
            this.nudCANCellsHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCANCellsHeight.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(23, 21);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(53, 13);
            label18.TabIndex = 0;
            label18.Text = "Cells size:";
            // 
            // nudCANCellsWidth
            // 
            this.nudCANCellsWidth.GroupMouseWheelNotifications = false;
            this.nudCANCellsWidth.Location = new System.Drawing.Point(82, 19);
            this.nudCANCellsWidth.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.nudCANCellsWidth.Minimum = new decimal(new int[] { 180, 0, 0, 0 });
            this.nudCANCellsWidth.Name = "nudCANCellsWidth";
            this.nudCANCellsWidth.Size = new System.Drawing.Size(53, 20);
            this.nudCANCellsWidth.TabIndex = 1;
            this.nudCANCellsWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCANCellsWidth.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(141, 21);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(12, 13);
            label19.TabIndex = 2;
            label19.Text = "x";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(206, 21);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(28, 13);
            label20.TabIndex = 4;
            label20.Text = "pixel";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 21);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(75, 13);
            label1.TabIndex = 0;
            label1.Text = "Column count:";
            // 
            // nudCANColumnCount
            // 
            this.nudCANColumnCount.GroupMouseWheelNotifications = false;
            this.nudCANColumnCount.Location = new System.Drawing.Point(88, 19);
            this.nudCANColumnCount.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCANColumnCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCANColumnCount.Name = "nudCANColumnCount";
            this.nudCANColumnCount.Size = new System.Drawing.Size(45, 20);
            this.nudCANColumnCount.TabIndex = 1;
            this.nudCANColumnCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudCANColumnCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // gbSensors
            // 
            gbSensors.Controls.Add(gbSizing);
            gbSensors.Controls.Add(this.cbReadonlyCharacteristics);
            gbSensors.Controls.Add(this.cbIncludeFilteredChannels);
            gbSensors.Controls.Add(label2);
            gbSensors.Controls.Add(this.nudSensorsColumnCount);
            gbSensors.Dock = System.Windows.Forms.DockStyle.Top;
            gbSensors.Location = new System.Drawing.Point(3, 72);
            gbSensors.Name = "gbSensors";
            gbSensors.Size = new System.Drawing.Size(444, 134);
            gbSensors.TabIndex = 1;
            gbSensors.TabStop = false;
            gbSensors.Text = "Sensors";
            // 
            // gbSizing
            // 
            gbSizing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            gbSizing.Controls.Add(label12);
            gbSizing.Controls.Add(this.nudSensorsUnitWidth);
            gbSizing.Controls.Add(label13);
            gbSizing.Controls.Add(label11);
            gbSizing.Controls.Add(this.nudSensorsLabelWidth);
            gbSizing.Controls.Add(label10);
            gbSizing.Controls.Add(this.nudSensorsCellsHeight);
            gbSizing.Controls.Add(label6);
            gbSizing.Controls.Add(this.nudSensorsCellsWidth);
            gbSizing.Controls.Add(label5);
            gbSizing.Controls.Add(label8);
            gbSizing.Location = new System.Drawing.Point(196, 19);
            gbSizing.Name = "gbSizing";
            gbSizing.Size = new System.Drawing.Size(242, 102);
            gbSizing.TabIndex = 4;
            gbSizing.TabStop = false;
            gbSizing.Text = "Sizing";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(138, 75);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(15, 13);
            label12.TabIndex = 10;
            label12.Text = "%";
            // 
            // nudSensorsUnitWidth
            // 
            this.nudSensorsUnitWidth.GroupMouseWheelNotifications = false;
            this.nudSensorsUnitWidth.Location = new System.Drawing.Point(82, 71);
            this.nudSensorsUnitWidth.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudSensorsUnitWidth.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudSensorsUnitWidth.Name = "nudSensorsUnitWidth";
            this.nudSensorsUnitWidth.Size = new System.Drawing.Size(53, 20);
            this.nudSensorsUnitWidth.TabIndex = 9;
            this.nudSensorsUnitWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSensorsUnitWidth.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(19, 73);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(57, 13);
            label13.TabIndex = 8;
            label13.Text = "Unit width:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(138, 47);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(15, 13);
            label11.TabIndex = 7;
            label11.Text = "%";
            // 
            // nudSensorsLabelWidth
            // 
            this.nudSensorsLabelWidth.GroupMouseWheelNotifications = false;
            this.nudSensorsLabelWidth.Location = new System.Drawing.Point(82, 45);
            this.nudSensorsLabelWidth.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudSensorsLabelWidth.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudSensorsLabelWidth.Name = "nudSensorsLabelWidth";
            this.nudSensorsLabelWidth.Size = new System.Drawing.Size(53, 20);
            this.nudSensorsLabelWidth.TabIndex = 6;
            this.nudSensorsLabelWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSensorsLabelWidth.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(12, 47);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(64, 13);
            label10.TabIndex = 5;
            label10.Text = "Label width:";
            // 
            // nudSensorsCellsHeight
            // 
            this.nudSensorsCellsHeight.GroupMouseWheelNotifications = false;
            this.nudSensorsCellsHeight.Location = new System.Drawing.Point(159, 19);
            this.nudSensorsCellsHeight.Maximum = new decimal(new int[] { 80, 0, 0, 0 });
            this.nudSensorsCellsHeight.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudSensorsCellsHeight.Name = "nudSensorsCellsHeight";
            this.nudSensorsCellsHeight.Size = new System.Drawing.Size(41, 20);
            this.nudSensorsCellsHeight.TabIndex = 3;
            this.nudSensorsCellsHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSensorsCellsHeight.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(23, 21);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(53, 13);
            label6.TabIndex = 0;
            label6.Text = "Cells size:";
            // 
            // nudSensorsCellsWidth
            // 
            this.nudSensorsCellsWidth.GroupMouseWheelNotifications = false;
            this.nudSensorsCellsWidth.Location = new System.Drawing.Point(82, 19);
            this.nudSensorsCellsWidth.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.nudSensorsCellsWidth.Minimum = new decimal(new int[] { 180, 0, 0, 0 });
            this.nudSensorsCellsWidth.Name = "nudSensorsCellsWidth";
            this.nudSensorsCellsWidth.Size = new System.Drawing.Size(53, 20);
            this.nudSensorsCellsWidth.TabIndex = 1;
            this.nudSensorsCellsWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSensorsCellsWidth.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(141, 21);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(12, 13);
            label5.TabIndex = 2;
            label5.Text = "x";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(206, 21);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(28, 13);
            label8.TabIndex = 4;
            label8.Text = "pixel";
            // 
            // cbReadonlyCharacteristics
            // 
            this.cbReadonlyCharacteristics.AutoSize = true;
            this.cbReadonlyCharacteristics.Location = new System.Drawing.Point(9, 100);
            this.cbReadonlyCharacteristics.Name = "cbReadonlyCharacteristics";
            this.cbReadonlyCharacteristics.Size = new System.Drawing.Size(142, 17);
            this.cbReadonlyCharacteristics.TabIndex = 3;
            this.cbReadonlyCharacteristics.Text = "Read&only characteristics";
            this.cbReadonlyCharacteristics.UseVisualStyleBackColor = true;
            // 
            // cbIncludeFilteredChannels
            // 
            this.cbIncludeFilteredChannels.AutoSize = true;
            this.cbIncludeFilteredChannels.Location = new System.Drawing.Point(10, 74);
            this.cbIncludeFilteredChannels.Name = "cbIncludeFilteredChannels";
            this.cbIncludeFilteredChannels.Size = new System.Drawing.Size(141, 17);
            this.cbIncludeFilteredChannels.TabIndex = 2;
            this.cbIncludeFilteredChannels.Text = "Include &filtered channels";
            this.cbIncludeFilteredChannels.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 21);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(75, 13);
            label2.TabIndex = 0;
            label2.Text = "Column count:";
            // 
            // nudSensorsColumnCount
            // 
            this.nudSensorsColumnCount.GroupMouseWheelNotifications = false;
            this.nudSensorsColumnCount.Location = new System.Drawing.Point(88, 19);
            this.nudSensorsColumnCount.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudSensorsColumnCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSensorsColumnCount.Name = "nudSensorsColumnCount";
            this.nudSensorsColumnCount.Size = new System.Drawing.Size(45, 20);
            this.nudSensorsColumnCount.TabIndex = 1;
            this.nudSensorsColumnCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSensorsColumnCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // pnlSheet
            // 
            pnlSheet.AutoSize = true;
            pnlSheet.Controls.Add(this.cbAutoCreation);
            pnlSheet.Controls.Add(this.txtFolderName);
            pnlSheet.Controls.Add(this.label9);
            pnlSheet.Dock = System.Windows.Forms.DockStyle.Top;
            pnlSheet.Location = new System.Drawing.Point(3, 16);
            pnlSheet.Name = "pnlSheet";
            pnlSheet.Padding = new System.Windows.Forms.Padding(0, 8, 0, 2);
            pnlSheet.Size = new System.Drawing.Size(444, 56);
            pnlSheet.TabIndex = 0;
            // 
            // cbAutoCreation
            // 
            this.cbAutoCreation.AutoSize = true;
            this.cbAutoCreation.Location = new System.Drawing.Point(81, 34);
            this.cbAutoCreation.Name = "cbAutoCreation";
            this.cbAutoCreation.Size = new System.Drawing.Size(320, 17);
            this.cbAutoCreation.TabIndex = 2;
            this.cbAutoCreation.Text = "&Recreate sheets if a configuration has been sent to the device";
            this.cbAutoCreation.UseVisualStyleBackColor = true;
            // 
            // txtFolderName
            // 
            this.txtFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFolderName.Location = new System.Drawing.Point(81, 8);
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.Size = new System.Drawing.Size(357, 20);
            this.txtFolderName.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 11);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(68, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Folder &name:";
            // 
            // OptionSheetCreation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gbMain);
            this.Name = "OptionSheetCreation";
            this.Size = new System.Drawing.Size(450, 346);
            gbMain.ResumeLayout(false);
            gbMain.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            gbSizingCAN.ResumeLayout(false);
            gbSizingCAN.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsUnitWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsLabelWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANCellsWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCANColumnCount)).EndInit();
            gbSensors.ResumeLayout(false);
            gbSensors.PerformLayout();
            gbSizing.ResumeLayout(false);
            gbSizing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsUnitWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsLabelWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsCellsHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsCellsWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSensorsColumnCount)).EndInit();
            pnlSheet.ResumeLayout(false);
            pnlSheet.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbAutoCreation;
        private GardeVik.MSRNumericUpDown nudSensorsCellsHeight;
        private GardeVik.MSRNumericUpDown nudSensorsCellsWidth;
        private GardeVik.MSRNumericUpDown nudSensorsColumnCount;
        private GardeVik.MSRNumericUpDown nudCANColumnCount;
        private System.Windows.Forms.CheckBox cbIncludeFilteredChannels;
        private System.Windows.Forms.CheckBox cbReadonlyCharacteristics;
        private GardeVik.MSRTextBox txtFolderName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolTip toolTip;
        private GardeVik.MSRNumericUpDown nudSensorsLabelWidth;
        private GardeVik.MSRNumericUpDown nudSensorsUnitWidth;
        private GardeVik.MSRNumericUpDown nudCANCellsUnitWidth;
        private GardeVik.MSRNumericUpDown nudCANCellsLabelWidth;
        private GardeVik.MSRNumericUpDown nudCANCellsHeight;
        private GardeVik.MSRNumericUpDown nudCANCellsWidth;
    }
}

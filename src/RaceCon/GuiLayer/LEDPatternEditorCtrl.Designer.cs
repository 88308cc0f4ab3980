namespace RaceCon.GuiLayer
{
    internal sealed partial class LEDPatternEditorCtrl
    {
        private System.ComponentModel.IContainer components;
        private GardeVik.LEDPatternCtrl ctrlPattern;
        private System.Windows.Forms.RadioButton rbModeSlow;
        private System.Windows.Forms.RadioButton rbModeSolid;
        private System.Windows.Forms.GroupBox gbShow;
        private System.Windows.Forms.RadioButton rbDisplayOff;
        private System.Windows.Forms.RadioButton rbDisplayOn;
        private System.Windows.Forms.Label pnlConditionDescription;
        private GardeVik.ComboBoxEdit cmbCondition;
        private System.Windows.Forms.Label lblErrorText;
        private GardeVik.MSRErrorProvider mErrorProvider;
        private System.Windows.Forms.ToolTip tooltipEdit;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.RadioButton rbModeFast;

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
            this.ctrlPattern = new GardeVik.LEDPatternCtrl();
            this.rbModeSolid = new System.Windows.Forms.RadioButton();
            this.rbModeSlow = new System.Windows.Forms.RadioButton();
            this.rbModeFast = new System.Windows.Forms.RadioButton();
            this.pnlConditionDescription = new System.Windows.Forms.Label();
            this.lblErrorText = new System.Windows.Forms.Label();
            this.cmbCondition = new GardeVik.ComboBoxEdit();
            this.rbDisplayOn = new System.Windows.Forms.RadioButton();
            this.rbDisplayOff = new System.Windows.Forms.RadioButton();
            this.gbShow = new System.Windows.Forms.GroupBox();
            this.tooltipEdit = new System.Windows.Forms.ToolTip(this.components);
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            System.Windows.Forms.GroupBox gbPattern = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox gpMode = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.FlowLayoutPanel flpMode = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.CheckBox cbDemo = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox gbCondition = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tlpCondition = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flpPattern = new System.Windows.Forms.FlowLayoutPanel();
            gbPattern.SuspendLayout();
            gpMode.SuspendLayout();
            flpMode.SuspendLayout();
            gbCondition.SuspendLayout();
            tlpCondition.SuspendLayout();
            flpPattern.SuspendLayout();
            this.gbShow.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPattern
            // 
            this.tlpMain.SetColumnSpan(gbPattern, 2);
            gbPattern.Controls.Add(this.ctrlPattern);
            gbPattern.Cursor = System.Windows.Forms.Cursors.Hand;
            gbPattern.Dock = System.Windows.Forms.DockStyle.Top;
            gbPattern.Location = new System.Drawing.Point(3, 3);
            gbPattern.Name = "gbPattern";
            gbPattern.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            gbPattern.Size = new System.Drawing.Size(611, 66);
            gbPattern.TabIndex = 1;
            gbPattern.TabStop = false;
            gbPattern.Text = "Pattern";
            // 
            // ctrlPattern
            // 
            this.ctrlPattern.ContextMenuHidden = false;
            this.ctrlPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlPattern.EnablePatternContextMenu = false;
            this.ctrlPattern.LEDs = new int[0];
            this.ctrlPattern.Location = new System.Drawing.Point(6, 16);
            this.ctrlPattern.Name = "ctrlPattern";
            this.ctrlPattern.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.ctrlPattern.Size = new System.Drawing.Size(599, 44);
            this.ctrlPattern.TabIndex = 0;
            // 
            // gpMode
            // 
            gpMode.AutoSize = true;
            gpMode.Controls.Add(flpMode);
            gpMode.Location = new System.Drawing.Point(3, 75);
            gpMode.Name = "gpMode";
            gpMode.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            gpMode.Size = new System.Drawing.Size(218, 45);
            gpMode.TabIndex = 2;
            gpMode.TabStop = false;
            gpMode.Text = "Mode";
            // 
            // flpMode
            // 
            flpMode.AutoSize = true;
            flpMode.Controls.Add(this.rbModeSolid);
            flpMode.Controls.Add(this.rbModeSlow);
            flpMode.Controls.Add(this.rbModeFast);
            flpMode.Dock = System.Windows.Forms.DockStyle.Fill;
            flpMode.Location = new System.Drawing.Point(6, 16);
            flpMode.Name = "flpMode";
            flpMode.Size = new System.Drawing.Size(206, 23);
            flpMode.TabIndex = 3;
            // 
            // rbModeSolid
            // 
            this.rbModeSolid.AutoSize = true;
            this.rbModeSolid.Location = new System.Drawing.Point(3, 3);
            this.rbModeSolid.Name = "rbModeSolid";
            this.rbModeSolid.Size = new System.Drawing.Size(48, 17);
            this.rbModeSolid.TabIndex = 0;
            this.rbModeSolid.TabStop = true;
            this.rbModeSolid.Text = "Solid";
            this.rbModeSolid.UseVisualStyleBackColor = true;
            this.rbModeSolid.Click += new System.EventHandler(this.rbMode_Click);
            // 
            // rbModeSlow
            // 
            this.rbModeSlow.AutoSize = true;
            this.rbModeSlow.Location = new System.Drawing.Point(57, 3);
            this.rbModeSlow.Name = "rbModeSlow";
            this.rbModeSlow.Size = new System.Drawing.Size(72, 17);
            this.rbModeSlow.TabIndex = 1;
            this.rbModeSlow.TabStop = true;
            this.rbModeSlow.Text = "Blink slow";
            this.rbModeSlow.UseVisualStyleBackColor = true;
            this.rbModeSlow.Click += new System.EventHandler(this.rbMode_Click);
            // 
            // rbModeFast
            // 
            this.rbModeFast.AutoSize = true;
            this.rbModeFast.Location = new System.Drawing.Point(135, 3);
            this.rbModeFast.Name = "rbModeFast";
            this.rbModeFast.Size = new System.Drawing.Size(68, 17);
            this.rbModeFast.TabIndex = 2;
            this.rbModeFast.TabStop = true;
            this.rbModeFast.Text = "Blink fast";
            this.rbModeFast.UseVisualStyleBackColor = true;
            this.rbModeFast.Click += new System.EventHandler(this.rbMode_Click);
            // 
            // cbDemo
            // 
            cbDemo.AutoSize = true;
            cbDemo.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbDemo.Location = new System.Drawing.Point(3, 3);
            cbDemo.Name = "cbDemo";
            cbDemo.Size = new System.Drawing.Size(75, 17);
            cbDemo.TabIndex = 3;
            cbDemo.Text = "Run demo";
            cbDemo.UseVisualStyleBackColor = true;
            cbDemo.Click += new System.EventHandler(this.cbDemo_Click);
            // 
            // gbCondition
            // 
            gbCondition.AutoSize = true;
            this.tlpMain.SetColumnSpan(gbCondition, 2);
            gbCondition.Controls.Add(tlpCondition);
            gbCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            gbCondition.Location = new System.Drawing.Point(3, 126);
            gbCondition.Name = "gbCondition";
            gbCondition.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            gbCondition.Size = new System.Drawing.Size(611, 67);
            gbCondition.TabIndex = 4;
            gbCondition.TabStop = false;
            gbCondition.Text = "Condition";
            // 
            // tlpCondition
            // 
            tlpCondition.AutoSize = true;
            tlpCondition.ColumnCount = 2;
            tlpCondition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpCondition.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpCondition.Controls.Add(this.pnlConditionDescription, 1, 0);
            tlpCondition.Controls.Add(this.lblErrorText, 0, 1);
            tlpCondition.Controls.Add(this.cmbCondition, 0, 0);
            tlpCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpCondition.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpCondition.Location = new System.Drawing.Point(6, 16);
            tlpCondition.Name = "tlpCondition";
            tlpCondition.RowCount = 2;
            tlpCondition.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpCondition.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpCondition.Size = new System.Drawing.Size(599, 45);
            tlpCondition.TabIndex = 3;
            // 
            // pnlConditionDescription
            // 
            this.pnlConditionDescription.BackColor = System.Drawing.SystemColors.Info;
            this.pnlConditionDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlConditionDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConditionDescription.Location = new System.Drawing.Point(302, 3);
            this.pnlConditionDescription.Margin = new System.Windows.Forms.Padding(3);
            this.pnlConditionDescription.Name = "pnlConditionDescription";
            tlpCondition.SetRowSpan(this.pnlConditionDescription, 2);
            this.pnlConditionDescription.Size = new System.Drawing.Size(294, 39);
            this.pnlConditionDescription.TabIndex = 1;
            this.pnlConditionDescription.Text = "Condition's Description";
            this.pnlConditionDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pnlConditionDescription.UseMnemonic = false;
            // 
            // lblErrorText
            // 
            this.lblErrorText.AutoSize = true;
            this.lblErrorText.Location = new System.Drawing.Point(3, 27);
            this.lblErrorText.Name = "lblErrorText";
            this.lblErrorText.Size = new System.Drawing.Size(181, 13);
            this.lblErrorText.TabIndex = 2;
            this.lblErrorText.Text = "Select a condition for the led pattern!";
            this.lblErrorText.Visible = false;
            // 
            // cmbCondition
            // 
            this.cmbCondition.BackColor = System.Drawing.SystemColors.Window;
            this.cmbCondition.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbCondition.Location = new System.Drawing.Point(3, 3);
            this.cmbCondition.MnemonicControl = null;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(293, 21);
            this.cmbCondition.TabIndex = 0;
            this.cmbCondition.EditButton_Clicked += new System.EventHandler(this.cmbCondition_EditButton_Clicked);
            this.cmbCondition.ValueChanged += new System.EventHandler(this.cmbCondition_ValueChanged);
            // 
            // flpPattern
            // 
            flpPattern.AutoSize = true;
            flpPattern.Controls.Add(cbDemo);
            flpPattern.Controls.Add(this.rbDisplayOn);
            flpPattern.Controls.Add(this.rbDisplayOff);
            flpPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            flpPattern.Location = new System.Drawing.Point(6, 16);
            flpPattern.Name = "flpPattern";
            flpPattern.Size = new System.Drawing.Size(365, 23);
            flpPattern.TabIndex = 4;
            // 
            // rbDisplayOn
            // 
            this.rbDisplayOn.AutoSize = true;
            this.rbDisplayOn.Location = new System.Drawing.Point(104, 3);
            this.rbDisplayOn.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this.rbDisplayOn.Name = "rbDisplayOn";
            this.rbDisplayOn.Size = new System.Drawing.Size(114, 17);
            this.rbDisplayOn.TabIndex = 0;
            this.rbDisplayOn.TabStop = true;
            this.rbDisplayOn.Text = "Display 'on' pattern";
            this.rbDisplayOn.UseVisualStyleBackColor = true;
            this.rbDisplayOn.Click += new System.EventHandler(this.rbDisplay_Click);
            // 
            // rbDisplayOff
            // 
            this.rbDisplayOff.AutoSize = true;
            this.rbDisplayOff.Location = new System.Drawing.Point(224, 3);
            this.rbDisplayOff.Name = "rbDisplayOff";
            this.rbDisplayOff.Size = new System.Drawing.Size(114, 17);
            this.rbDisplayOff.TabIndex = 1;
            this.rbDisplayOff.TabStop = true;
            this.rbDisplayOff.Text = "Display 'off' pattern";
            this.rbDisplayOff.UseVisualStyleBackColor = true;
            this.rbDisplayOff.Click += new System.EventHandler(this.rbDisplay_Click);
            // 
            // gbShow
            // 
            this.gbShow.AutoSize = true;
            this.gbShow.Controls.Add(flpPattern);
            this.gbShow.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbShow.Location = new System.Drawing.Point(237, 75);
            this.gbShow.Margin = new System.Windows.Forms.Padding(13, 3, 3, 3);
            this.gbShow.Name = "gbShow";
            this.gbShow.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.gbShow.Size = new System.Drawing.Size(377, 45);
            this.gbShow.TabIndex = 3;
            this.gbShow.TabStop = false;
            this.gbShow.Text = "Pattern selection";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(gbPattern, 0, 0);
            this.tlpMain.Controls.Add(gbCondition, 0, 2);
            this.tlpMain.Controls.Add(gpMode, 0, 1);
            this.tlpMain.Controls.Add(this.gbShow, 1, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(10, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(617, 196);
            this.tlpMain.TabIndex = 5;
            // 
            // LEDPatternEditorCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "LEDPatternEditorCtrl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(637, 216);
            gbPattern.ResumeLayout(false);
            gpMode.ResumeLayout(false);
            gpMode.PerformLayout();
            flpMode.ResumeLayout(false);
            flpMode.PerformLayout();
            gbCondition.ResumeLayout(false);
            gbCondition.PerformLayout();
            tlpCondition.ResumeLayout(false);
            tlpCondition.PerformLayout();
            flpPattern.ResumeLayout(false);
            flpPattern.PerformLayout();
            this.gbShow.ResumeLayout(false);
            this.gbShow.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

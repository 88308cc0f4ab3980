namespace RaceCon.GuiLayer
{
    partial class OptionDisplaySheet
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrlForeColor = new DevExpress.XtraEditors.ColorEdit();
            this.ctrlBackColor = new DevExpress.XtraEditors.ColorEdit();
            this.nudGridSizeHeight = new GardeVik.MSRNumericUpDown();
            this.nudGridSizeWidth = new GardeVik.MSRNumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkShowRandomValues = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDefaultColor = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlForeColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBackColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridSizeHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridSizeWidth)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.ctrlForeColor);
            groupBox2.Controls.Add(this.ctrlBackColor);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(lblDefaultColor);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(this.nudGridSizeHeight);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(this.nudGridSizeWidth);
            groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox2.Location = new System.Drawing.Point(0, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(383, 99);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Appearance";
            // 
            // ctrlForeColor
            // 
            this.ctrlForeColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlForeColor.EditValue = System.Drawing.Color.Empty;
            this.ctrlForeColor.Location = new System.Drawing.Point(161, 70);
            this.ctrlForeColor.Name = "ctrlForeColor";
            this.ctrlForeColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ctrlForeColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ctrlForeColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.ctrlForeColor.Properties.ShowSystemColors = false;
            this.ctrlForeColor.Properties.ShowWebColors = false;
            this.ctrlForeColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ctrlForeColor.Size = new System.Drawing.Size(210, 20);
            this.ctrlForeColor.TabIndex = 10;
            // 
            // ctrlBackColor
            // 
            this.ctrlBackColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlBackColor.EditValue = System.Drawing.Color.Empty;
            this.ctrlBackColor.Location = new System.Drawing.Point(161, 44);
            this.ctrlBackColor.Name = "ctrlBackColor";
            this.ctrlBackColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ctrlBackColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ctrlBackColor.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.ctrlBackColor.Properties.ShowSystemColors = false;
            this.ctrlBackColor.Properties.ShowWebColors = false;
            this.ctrlBackColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ctrlBackColor.Size = new System.Drawing.Size(210, 20);
            this.ctrlBackColor.TabIndex = 9;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 73);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(143, 13);
            label2.TabIndex = 7;
            label2.Text = "Initial sheet &foreground color:";
            // 
            // lblDefaultColor
            // 
            lblDefaultColor.AutoSize = true;
            lblDefaultColor.Location = new System.Drawing.Point(6, 47);
            lblDefaultColor.Name = "lblDefaultColor";
            lblDefaultColor.Size = new System.Drawing.Size(149, 13);
            lblDefaultColor.TabIndex = 5;
            lblDefaultColor.Text = "Initial sheet &background color:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(285, 21);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(28, 13);
            label7.TabIndex = 4;
            label7.Text = "pixel";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(220, 21);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(12, 13);
            label4.TabIndex = 2;
            label4.Text = "x";
            // 
            // nudGridSizeHeight
            // 
            this.nudGridSizeHeight.Location = new System.Drawing.Point(238, 19);
            this.nudGridSizeHeight.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudGridSizeHeight.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudGridSizeHeight.Name = "nudGridSizeHeight";
            this.nudGridSizeHeight.Size = new System.Drawing.Size(41, 20);
            this.nudGridSizeHeight.TabIndex = 3;
            this.nudGridSizeHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudGridSizeHeight.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 21);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(50, 13);
            label3.TabIndex = 0;
            label3.Text = "&Grid size:";
            // 
            // nudGridSizeWidth
            // 
            this.nudGridSizeWidth.Location = new System.Drawing.Point(161, 19);
            this.nudGridSizeWidth.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudGridSizeWidth.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudGridSizeWidth.Name = "nudGridSizeWidth";
            this.nudGridSizeWidth.Size = new System.Drawing.Size(53, 20);
            this.nudGridSizeWidth.TabIndex = 1;
            this.nudGridSizeWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudGridSizeWidth.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkShowRandomValues);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 99);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 41);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Values";
            // 
            // chkShowRandomValues
            // 
            this.chkShowRandomValues.AutoSize = true;
            this.chkShowRandomValues.Location = new System.Drawing.Point(6, 19);
            this.chkShowRandomValues.Name = "chkShowRandomValues";
            this.chkShowRandomValues.Size = new System.Drawing.Size(125, 17);
            this.chkShowRandomValues.TabIndex = 0;
            this.chkShowRandomValues.Text = "Show random values";
            this.chkShowRandomValues.UseVisualStyleBackColor = true;
            // 
            // OptionDisplaySheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(groupBox2);
            this.Name = "OptionDisplaySheet";
            this.Size = new System.Drawing.Size(383, 153);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlForeColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBackColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridSizeHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridSizeWidth)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GardeVik.MSRNumericUpDown nudGridSizeHeight;
        private GardeVik.MSRNumericUpDown nudGridSizeWidth;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkShowRandomValues;
        private DevExpress.XtraEditors.ColorEdit ctrlForeColor;
        private DevExpress.XtraEditors.ColorEdit ctrlBackColor;
    }
}

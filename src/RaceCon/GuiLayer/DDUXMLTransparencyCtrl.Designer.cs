namespace RaceCon.GuiLayer
{
    sealed partial class DDUXMLTransparencyCtrl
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
            this.lblToleance = new System.Windows.Forms.Label();
            this.lblColorKey = new System.Windows.Forms.Label();
            this.cbUseTransparency = new System.Windows.Forms.CheckBox();
            this.trckBarTolerance = new System.Windows.Forms.TrackBar();
            this.tblLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cbxColorKey = new DevExpress.XtraEditors.ColorEdit();
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance)).BeginInit();
            this.tblLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxColorKey.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblToleance
            // 
            this.lblToleance.AutoSize = true;
            this.lblToleance.Location = new System.Drawing.Point(3, 66);
            this.lblToleance.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblToleance.Name = "lblToleance";
            this.lblToleance.Size = new System.Drawing.Size(58, 13);
            this.lblToleance.TabIndex = 3;
            this.lblToleance.Text = "&Tolerance:";
            // 
            // lblColorKey
            // 
            this.lblColorKey.AutoSize = true;
            this.lblColorKey.Location = new System.Drawing.Point(3, 36);
            this.lblColorKey.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblColorKey.Name = "lblColorKey";
            this.lblColorKey.Size = new System.Drawing.Size(54, 13);
            this.lblColorKey.TabIndex = 1;
            this.lblColorKey.Text = "&Color key:";
            // 
            // cbUseTransparency
            // 
            this.cbUseTransparency.AutoSize = true;
            this.cbUseTransparency.Location = new System.Drawing.Point(67, 9);
            this.cbUseTransparency.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.cbUseTransparency.Name = "cbUseTransparency";
            this.cbUseTransparency.Size = new System.Drawing.Size(140, 17);
            this.cbUseTransparency.TabIndex = 0;
            this.cbUseTransparency.Text = "&Use image transparency";
            this.cbUseTransparency.UseVisualStyleBackColor = true;
            // 
            // trckBarTolerance
            // 
            this.trckBarTolerance.BackColor = System.Drawing.SystemColors.Control;
            this.trckBarTolerance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trckBarTolerance.Location = new System.Drawing.Point(67, 63);
            this.trckBarTolerance.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.trckBarTolerance.Maximum = 100;
            this.trckBarTolerance.Name = "trckBarTolerance";
            this.trckBarTolerance.Size = new System.Drawing.Size(246, 24);
            this.trckBarTolerance.TabIndex = 4;
            this.trckBarTolerance.TickFrequency = 10;
            // 
            // tblLayoutPanel
            // 
            this.tblLayoutPanel.ColumnCount = 2;
            this.tblLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPanel.Controls.Add(this.trckBarTolerance, 1, 2);
            this.tblLayoutPanel.Controls.Add(this.cbUseTransparency, 1, 0);
            this.tblLayoutPanel.Controls.Add(this.lblColorKey, 0, 1);
            this.tblLayoutPanel.Controls.Add(this.cbxColorKey, 1, 1);
            this.tblLayoutPanel.Controls.Add(this.lblToleance, 0, 2);
            this.tblLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tblLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.tblLayoutPanel.Name = "tblLayoutPanel";
            this.tblLayoutPanel.RowCount = 4;
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPanel.Size = new System.Drawing.Size(313, 105);
            this.tblLayoutPanel.TabIndex = 0;
            // 
            // cbxColorKey
            // 
            this.cbxColorKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxColorKey.EditValue = System.Drawing.Color.Empty;
            this.cbxColorKey.Location = new System.Drawing.Point(67, 33);
            this.cbxColorKey.Name = "cbxColorKey";
            this.cbxColorKey.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxColorKey.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxColorKey.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.cbxColorKey.Properties.ShowSystemColors = false;
            this.cbxColorKey.Properties.ShowWebColors = false;
            this.cbxColorKey.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cbxColorKey.Size = new System.Drawing.Size(243, 20);
            this.cbxColorKey.TabIndex = 2;
            // 
            // DDUXMLTransparencyCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblLayoutPanel);
            this.Name = "DDUXMLTransparencyCtrl";
            this.Size = new System.Drawing.Size(313, 105);
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance)).EndInit();
            this.tblLayoutPanel.ResumeLayout(false);
            this.tblLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxColorKey.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox cbUseTransparency;
        private System.Windows.Forms.TrackBar trckBarTolerance;
        private System.Windows.Forms.TableLayoutPanel tblLayoutPanel;
        private System.Windows.Forms.Label lblToleance;
        private System.Windows.Forms.Label lblColorKey;
        private DevExpress.XtraEditors.ColorEdit cbxColorKey;

    }
}

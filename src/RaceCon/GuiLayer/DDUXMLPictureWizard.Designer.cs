namespace RaceCon.GuiLayer
{
    sealed partial class DDUXMLPictureWizard
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl wizardTabCtrl;
        private System.Windows.Forms.TabPage tabCommon;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox cbUseTransparency;
        private System.Windows.Forms.Label lblColorKey;
        private DevExpress.XtraEditors.ColorEdit cbxColorKey;
        private System.Windows.Forms.Label lblToleance;
        private DevExpress.XtraEditors.TrackBarControl trckBarTolerance;
        private GardeVik.MSRTextBox txtPicture;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblPicture;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDUXMLPictureWizard));
            this.wizardTabCtrl = new System.Windows.Forms.TabControl();
            this.tabCommon = new System.Windows.Forms.TabPage();
            this.trckBarTolerance = new DevExpress.XtraEditors.TrackBarControl();
            this.cbxColorKey = new DevExpress.XtraEditors.ColorEdit();
            this.lblToleance = new System.Windows.Forms.Label();
            this.txtPicture = new GardeVik.MSRTextBox();
            this.cbUseTransparency = new System.Windows.Forms.CheckBox();
            this.lblColorKey = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip();
            lblPicture = new System.Windows.Forms.Label();
            this.wizardTabCtrl.SuspendLayout();
            this.tabCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxColorKey.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPicture
            // 
            lblPicture.AutoSize = true;
            lblPicture.Location = new System.Drawing.Point(3, 3);
            lblPicture.Name = "lblPicture";
            lblPicture.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            lblPicture.Size = new System.Drawing.Size(43, 19);
            lblPicture.TabIndex = 0;
            lblPicture.Text = "Picture:";
            // 
            // wizardTabCtrl
            // 
            this.wizardTabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.wizardTabCtrl.Controls.Add(this.tabCommon);
            this.wizardTabCtrl.Location = new System.Drawing.Point(13, 68);
            this.wizardTabCtrl.Name = "wizardTabCtrl";
            this.wizardTabCtrl.SelectedIndex = 0;
            this.wizardTabCtrl.Size = new System.Drawing.Size(500, 234);
            this.wizardTabCtrl.TabIndex = 1;
            // 
            // tabCommon
            // 
            this.tabCommon.AutoScroll = true;
            this.tabCommon.BackColor = System.Drawing.Color.Transparent;
            this.tabCommon.Controls.Add(this.trckBarTolerance);
            this.tabCommon.Controls.Add(this.cbxColorKey);
            this.tabCommon.Controls.Add(this.lblToleance);
            this.tabCommon.Controls.Add(this.txtPicture);
            this.tabCommon.Controls.Add(this.cbUseTransparency);
            this.tabCommon.Controls.Add(this.lblColorKey);
            this.tabCommon.Controls.Add(lblPicture);
            this.tabCommon.Controls.Add(this.btnBrowse);
            this.tabCommon.Location = new System.Drawing.Point(4, 22);
            this.tabCommon.Name = "tabCommon";
            this.tabCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tabCommon.Size = new System.Drawing.Size(492, 208);
            this.tabCommon.TabIndex = 0;
            this.tabCommon.Text = "General";
            this.tabCommon.UseVisualStyleBackColor = true;
            // 
            // trckBarTolerance
            // 
            this.trckBarTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trckBarTolerance.EditValue = null;
            this.trckBarTolerance.Location = new System.Drawing.Point(25, 141);
            this.trckBarTolerance.Name = "trckBarTolerance";
            this.trckBarTolerance.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.trckBarTolerance.Properties.Appearance.Options.UseBackColor = true;
            this.trckBarTolerance.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.trckBarTolerance.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.trckBarTolerance.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.trckBarTolerance.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.trckBarTolerance.Properties.Maximum = 100;
            this.trckBarTolerance.Properties.TickFrequency = 10;
            this.trckBarTolerance.Size = new System.Drawing.Size(423, 45);
            this.trckBarTolerance.TabIndex = 7;
            this.trckBarTolerance.ValueChanged += new System.EventHandler(this.UpdateFromGUI);
            // 
            // cbxColorKey
            // 
            this.cbxColorKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxColorKey.EditValue = System.Drawing.Color.Empty;
            this.cbxColorKey.Location = new System.Drawing.Point(25, 99);
            this.cbxColorKey.Name = "cbxColorKey";
            this.cbxColorKey.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxColorKey.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.cbxColorKey.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.cbxColorKey.Properties.ShowSystemColors = false;
            this.cbxColorKey.Properties.ShowWebColors = false;
            this.cbxColorKey.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cbxColorKey.Size = new System.Drawing.Size(423, 20);
            this.cbxColorKey.TabIndex = 5;
            this.cbxColorKey.EditValueChanged += new System.EventHandler(this.UpdateFromGUI);
            // 
            // lblToleance
            // 
            this.lblToleance.AutoSize = true;
            this.lblToleance.Location = new System.Drawing.Point(22, 125);
            this.lblToleance.Name = "lblToleance";
            this.lblToleance.Size = new System.Drawing.Size(58, 13);
            this.lblToleance.TabIndex = 6;
            this.lblToleance.Text = "Tolerance:";
            // 
            // txtPicture
            // 
            this.txtPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPicture.BackColor = System.Drawing.SystemColors.Window;
            this.txtPicture.Location = new System.Drawing.Point(6, 25);
            this.txtPicture.MnemonicControl = lblPicture;
            this.txtPicture.Name = "txtPicture";
            this.txtPicture.PromptText = "Choose a picture to display";
            this.txtPicture.ReadOnly = true;
            this.txtPicture.Size = new System.Drawing.Size(442, 20);
            this.txtPicture.TabIndex = 1;
            // 
            // cbUseTransparency
            // 
            this.cbUseTransparency.AutoSize = true;
            this.cbUseTransparency.Location = new System.Drawing.Point(6, 57);
            this.cbUseTransparency.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.cbUseTransparency.Name = "cbUseTransparency";
            this.cbUseTransparency.Size = new System.Drawing.Size(140, 17);
            this.cbUseTransparency.TabIndex = 3;
            this.cbUseTransparency.Text = "&Use image transparency";
            this.cbUseTransparency.UseVisualStyleBackColor = true;
            this.cbUseTransparency.CheckedChanged += new System.EventHandler(this.UpdateFromGUI);
            // 
            // lblColorKey
            // 
            this.lblColorKey.AutoSize = true;
            this.lblColorKey.Location = new System.Drawing.Point(22, 77);
            this.lblColorKey.Name = "lblColorKey";
            this.lblColorKey.Size = new System.Drawing.Size(54, 13);
            this.lblColorKey.TabIndex = 4;
            this.lblColorKey.Text = "Color key:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBrowse.Location = new System.Drawing.Point(454, 23);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnBrowse.Size = new System.Drawing.Size(32, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
            // 
            // DDUXMLPictureWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 361);
            this.Controls.Add(this.wizardTabCtrl);
            this.DescriptionText = "Enable \'Use transparency\' to define parts of the image as tranparent.";
            this.HeaderText = "Configure the image element...";
            this.MinimumSize = new System.Drawing.Size(540, 400);
            this.Name = "DDUXMLPictureWizard";
            this.Text = "Picture Wizard";
            this.ButtonClicked += new System.EventHandler(this.DduxmlPictureWizardButtonClicked);
            this.Controls.SetChildIndex(this.wizardTabCtrl, 0);
            this.wizardTabCtrl.ResumeLayout(false);
            this.tabCommon.ResumeLayout(false);
            this.tabCommon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trckBarTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxColorKey.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

namespace RaceCon.GuiLayer
{
  sealed partial class DDUXMLLabelWizard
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.Label label1;
      System.Windows.Forms.Label label5;
      System.Windows.Forms.Label label4;
      System.Windows.Forms.Label label3;
      System.Windows.Forms.Label label2;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDUXMLLabelWizard));
      this.wizardTabCtrl = new System.Windows.Forms.TabControl();
      this.tabCommon = new System.Windows.Forms.TabPage();
      this.tbxTitle = new GardeVik.ASCIITextBox();
      this.tbxText = new GardeVik.ASCIITextBox();
      this.grBxFormat = new System.Windows.Forms.GroupBox();
      this.cbxAlignment = new System.Windows.Forms.ComboBox();
      this.dduxmlColorCtrl1 = new RaceCon.GuiLayer.DDUXMLColorCtrl();
      this.cbxBorderStyle = new System.Windows.Forms.ComboBox();
      this.cbxFontSize = new System.Windows.Forms.ComboBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      label1 = new System.Windows.Forms.Label();
      label5 = new System.Windows.Forms.Label();
      label4 = new System.Windows.Forms.Label();
      label3 = new System.Windows.Forms.Label();
      label2 = new System.Windows.Forms.Label();
      this.wizardTabCtrl.SuspendLayout();
      this.tabCommon.SuspendLayout();
      this.grBxFormat.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(13, 54);
      label1.Name = "label2";
      label1.Size = new System.Drawing.Size(31, 13);
      label1.TabIndex = 2;
      label1.Text = "Te&xt:";
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.Location = new System.Drawing.Point(16, 77);
      label5.Name = "label1";
      label5.Size = new System.Drawing.Size(62, 13);
      label5.TabIndex = 4;
      label5.Text = "&Borderstyle:";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new System.Drawing.Point(16, 48);
      label4.Name = "lblAlign";
      label4.Size = new System.Drawing.Size(56, 13);
      label4.TabIndex = 2;
      label4.Text = "&Alignment:";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(16, 22);
      label3.Name = "lblFontSize";
      label3.Size = new System.Drawing.Size(52, 13);
      label3.TabIndex = 0;
      label3.Text = "&Font size:";
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(13, 28);
      label2.Name = "lblTitle";
      label2.Size = new System.Drawing.Size(30, 13);
      label2.TabIndex = 0;
      label2.Text = "&Title:";
      // 
      // wizardTabCtrl
      // 
      this.wizardTabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.wizardTabCtrl.Controls.Add(this.tabCommon);
      this.wizardTabCtrl.Location = new System.Drawing.Point(13, 68);
      this.wizardTabCtrl.Name = "wizardTabCtrl";
      this.wizardTabCtrl.SelectedIndex = 0;
      this.wizardTabCtrl.Size = new System.Drawing.Size(505, 241);
      this.wizardTabCtrl.TabIndex = 0;
      // 
      // tabCommon
      // 
      this.tabCommon.AutoScroll = true;
      this.tabCommon.BackColor = System.Drawing.SystemColors.Control;
      this.tabCommon.Controls.Add(this.tbxTitle);
      this.tabCommon.Controls.Add(this.tbxText);
      this.tabCommon.Controls.Add(label1);
      this.tabCommon.Controls.Add(this.grBxFormat);
      this.tabCommon.Controls.Add(label2);
      this.tabCommon.Location = new System.Drawing.Point(4, 22);
      this.tabCommon.Name = "tabCommon";
      this.tabCommon.Padding = new System.Windows.Forms.Padding(3);
      this.tabCommon.Size = new System.Drawing.Size(497, 215);
      this.tabCommon.TabIndex = 0;
      this.tabCommon.Text = "General";
      // 
      // tbxTitle
      // 
      this.tbxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxTitle.Location = new System.Drawing.Point(49, 25);
      this.tbxTitle.MaxLength = 200;
      this.tbxTitle.Name = "tbxTitle";
      this.tbxTitle.Size = new System.Drawing.Size(168, 20);
      this.tbxTitle.TabIndex = 1;
      // 
      // tbxText
      // 
      this.tbxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxText.Location = new System.Drawing.Point(49, 51);
      this.tbxText.MaxLength = 200;
      this.tbxText.Name = "tbxText";
      this.tbxText.Size = new System.Drawing.Size(168, 20);
      this.tbxText.TabIndex = 3;
      // 
      // grBxFormat
      // 
      this.grBxFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.grBxFormat.Controls.Add(this.cbxAlignment);
      this.grBxFormat.Controls.Add(this.dduxmlColorCtrl1);
      this.grBxFormat.Controls.Add(label5);
      this.grBxFormat.Controls.Add(label4);
      this.grBxFormat.Controls.Add(this.cbxBorderStyle);
      this.grBxFormat.Controls.Add(label3);
      this.grBxFormat.Controls.Add(this.cbxFontSize);
      this.grBxFormat.Location = new System.Drawing.Point(239, 6);
      this.grBxFormat.Name = "grBxFormat";
      this.grBxFormat.Size = new System.Drawing.Size(252, 197);
      this.grBxFormat.TabIndex = 4;
      this.grBxFormat.TabStop = false;
      this.grBxFormat.Text = "Format";
      // 
      // cbxAlignment
      // 
      this.cbxAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxAlignment.Location = new System.Drawing.Point(104, 45);
      this.cbxAlignment.Name = "cbxAlignment";
      this.cbxAlignment.Size = new System.Drawing.Size(135, 21);
      this.cbxAlignment.TabIndex = 3;
      // 
      // dduxmlColorCtrl1
      // 
      this.dduxmlColorCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dduxmlColorCtrl1.Location = new System.Drawing.Point(9, 102);
      this.dduxmlColorCtrl1.Name = "dduxmlColorCtrl1";
      this.dduxmlColorCtrl1.Size = new System.Drawing.Size(237, 78);
      this.dduxmlColorCtrl1.TabIndex = 6;
      // 
      // cbxBorderStyle
      // 
      this.cbxBorderStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbxBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxBorderStyle.Location = new System.Drawing.Point(104, 72);
      this.cbxBorderStyle.Name = "cbxBorderStyle";
      this.cbxBorderStyle.Size = new System.Drawing.Size(135, 21);
      this.cbxBorderStyle.TabIndex = 5;
      // 
      // cbxFontSize
      // 
      this.cbxFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbxFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxFontSize.Location = new System.Drawing.Point(104, 18);
      this.cbxFontSize.Name = "cbxFontSize";
      this.cbxFontSize.Size = new System.Drawing.Size(135, 21);
      this.cbxFontSize.TabIndex = 1;
      // 
      // DDUXMLLabelWizard
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(529, 368);
      this.Controls.Add(this.wizardTabCtrl);
      this.DescriptionText = "See configuration changes live on the display behind...";
      this.HeaderText = "Configure the label display element...";
      this.MinimumSize = new System.Drawing.Size(537, 381);
      this.Name = "DDUXMLLabelWizard";
      this.Text = "Label Wizard";
      this.ButtonClicked += new System.EventHandler(this.DDUXMLLabelWizard_ButtonClicked);
      this.Controls.SetChildIndex(this.wizardTabCtrl, 0);
      this.wizardTabCtrl.ResumeLayout(false);
      this.tabCommon.ResumeLayout(false);
      this.tabCommon.PerformLayout();
      this.grBxFormat.ResumeLayout(false);
      this.grBxFormat.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TabControl wizardTabCtrl;
    private System.Windows.Forms.TabPage tabCommon;
    private GardeVik.ASCIITextBox tbxText;
    private System.Windows.Forms.GroupBox grBxFormat;
    private DDUXMLColorCtrl dduxmlColorCtrl1;
    private System.Windows.Forms.ComboBox cbxBorderStyle;
    private System.Windows.Forms.ComboBox cbxFontSize;
    private System.Windows.Forms.ComboBox cbxAlignment;
    private GardeVik.ASCIITextBox tbxTitle;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}

namespace RaceCon.GuiLayer
  {
  partial class FormatUSBStickDlg
    {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      this.pbFormatting = new System.Windows.Forms.ProgressBar();
      this.lblStatus = new System.Windows.Forms.Label();
      this.pnlInfo = new GardeVik.MSRInfoPanel();
      this.lblMaxFiles = new System.Windows.Forms.Label();
      this.cmbMaxFiles = new System.Windows.Forms.ComboBox();
      this.lblLogger = new System.Windows.Forms.Label();
      this.lblSize = new System.Windows.Forms.Label();
      this.lblFormat = new System.Windows.Forms.Label();
      this.timerUSBStick = new System.Windows.Forms.Timer(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
      tlpMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlBottom
      // 
      this.pnlBottom.Location = new System.Drawing.Point(0, 322);
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(13, 36);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(42, 13);
      label2.TabIndex = 2;
      label2.Text = "Format:";
      label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(13, 10);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(30, 13);
      label1.TabIndex = 0;
      label1.Text = "Size:";
      label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // tlpMain
      // 
      tlpMain.ColumnCount = 3;
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.Controls.Add(this.pbFormatting, 0, 4);
      tlpMain.Controls.Add(this.lblStatus, 0, 3);
      tlpMain.Controls.Add(this.pnlInfo, 0, 5);
      tlpMain.Controls.Add(this.lblMaxFiles, 0, 2);
      tlpMain.Controls.Add(this.cmbMaxFiles, 1, 2);
      tlpMain.Controls.Add(this.lblLogger, 2, 2);
      tlpMain.Controls.Add(label1, 0, 0);
      tlpMain.Controls.Add(this.lblSize, 1, 0);
      tlpMain.Controls.Add(this.lblFormat, 1, 1);
      tlpMain.Controls.Add(label2, 0, 1);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.Location = new System.Drawing.Point(0, 59);
      tlpMain.Name = "tlpMain";
      tlpMain.Padding = new System.Windows.Forms.Padding(10);
      tlpMain.RowCount = 6;
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tlpMain.Size = new System.Drawing.Size(450, 263);
      tlpMain.TabIndex = 0;
      // 
      // pbFormatting
      // 
      tlpMain.SetColumnSpan(this.pbFormatting, 3);
      this.pbFormatting.Dock = System.Windows.Forms.DockStyle.Top;
      this.pbFormatting.Location = new System.Drawing.Point(13, 128);
      this.pbFormatting.Name = "pbFormatting";
      this.pbFormatting.Size = new System.Drawing.Size(424, 24);
      this.pbFormatting.TabIndex = 8;
      // 
      // lblStatus
      // 
      this.lblStatus.AutoSize = true;
      tlpMain.SetColumnSpan(this.lblStatus, 3);
      this.lblStatus.Location = new System.Drawing.Point(13, 112);
      this.lblStatus.Margin = new System.Windows.Forms.Padding(3, 13, 3, 0);
      this.lblStatus.Name = "lblStatus";
      this.lblStatus.Size = new System.Drawing.Size(117, 13);
      this.lblStatus.TabIndex = 7;
      this.lblStatus.Text = "Waiting for USB stick...";
      // 
      // pnlInfo
      // 
      this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
      this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
      tlpMain.SetColumnSpan(this.pnlInfo, 3);
      this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
      this.pnlInfo.Location = new System.Drawing.Point(13, 168);
      this.pnlInfo.Margin = new System.Windows.Forms.Padding(3, 13, 3, 3);
      this.pnlInfo.Name = "pnlInfo";
      this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
      this.pnlInfo.ShowInfoIcon = true;
      this.pnlInfo.Size = new System.Drawing.Size(424, 79);
      this.pnlInfo.TabIndex = 9;
      // 
      // lblMaxFiles
      // 
      this.lblMaxFiles.AutoSize = true;
      this.lblMaxFiles.Location = new System.Drawing.Point(13, 67);
      this.lblMaxFiles.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      this.lblMaxFiles.Name = "lblMaxFiles";
      this.lblMaxFiles.Size = new System.Drawing.Size(106, 13);
      this.lblMaxFiles.TabIndex = 4;
      this.lblMaxFiles.Text = "Recorded files (max):";
      this.lblMaxFiles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cmbMaxFiles
      // 
      this.cmbMaxFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbMaxFiles.FormattingEnabled = true;
      this.cmbMaxFiles.Location = new System.Drawing.Point(125, 65);
      this.cmbMaxFiles.Margin = new System.Windows.Forms.Padding(3, 3, 3, 13);
      this.cmbMaxFiles.Name = "cmbMaxFiles";
      this.cmbMaxFiles.Size = new System.Drawing.Size(79, 21);
      this.cmbMaxFiles.TabIndex = 5;
      // 
      // lblLogger
      // 
      this.lblLogger.AutoSize = true;
      this.lblLogger.Location = new System.Drawing.Point(210, 67);
      this.lblLogger.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      this.lblLogger.Name = "lblLogger";
      this.lblLogger.Size = new System.Drawing.Size(40, 13);
      this.lblLogger.TabIndex = 6;
      this.lblLogger.Text = "Logger";
      // 
      // lblSize
      // 
      this.lblSize.AutoSize = true;
      tlpMain.SetColumnSpan(this.lblSize, 2);
      this.lblSize.Location = new System.Drawing.Point(125, 10);
      this.lblSize.Margin = new System.Windows.Forms.Padding(3, 0, 3, 13);
      this.lblSize.Name = "lblSize";
      this.lblSize.Size = new System.Drawing.Size(60, 13);
      this.lblSize.TabIndex = 1;
      this.lblSize.Text = "unknown...";
      this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblFormat
      // 
      this.lblFormat.AutoSize = true;
      tlpMain.SetColumnSpan(this.lblFormat, 2);
      this.lblFormat.Location = new System.Drawing.Point(125, 36);
      this.lblFormat.Margin = new System.Windows.Forms.Padding(3, 0, 3, 13);
      this.lblFormat.Name = "lblFormat";
      this.lblFormat.Size = new System.Drawing.Size(60, 13);
      this.lblFormat.TabIndex = 3;
      this.lblFormat.Text = "unknown...";
      this.lblFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // timerUSBStick
      // 
      this.timerUSBStick.Enabled = true;
      this.timerUSBStick.Interval = 200;
      this.timerUSBStick.Tick += new System.EventHandler(this.timerUSBStick_Tick);
      // 
      // FormatUSBStickDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(450, 375);
      this.Controls.Add(tlpMain);
      this.DescriptionText = "Please insert a USB stick to start formatting.";
      this.HeaderText = "Format USB stick";
      this.Margin = new System.Windows.Forms.Padding(5);
      this.MinimumSize = new System.Drawing.Size(466, 414);
      this.Name = "FormatUSBStickDlg";
      this.Text = "Format USB Stick";
      this.ButtonClicked += new System.EventHandler(this.FormatUSBStickDlg_ButtonClicked);
      this.Controls.SetChildIndex(this.pnlTop, 0);
      this.Controls.SetChildIndex(this.pnlBottom, 0);
      this.Controls.SetChildIndex(tlpMain, 0);
      tlpMain.ResumeLayout(false);
      tlpMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
      }

    #endregion

    private System.Windows.Forms.ProgressBar pbFormatting;
    private System.Windows.Forms.Label lblFormat;
    private System.Windows.Forms.Label lblSize;
    private System.Windows.Forms.Timer timerUSBStick;
    private GardeVik.MSRInfoPanel pnlInfo;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.ComboBox cmbMaxFiles;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label lblLogger;
    private System.Windows.Forms.Label lblMaxFiles;
    }
  }

namespace RaceCon.GuiLayer
{
  partial class OptionELRONEX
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
      this.grbGeneral = new System.Windows.Forms.GroupBox();
      this.lblNoELRONEX = new System.Windows.Forms.Label();
      this.chkActive = new System.Windows.Forms.CheckBox();
      this.grbCAN = new System.Windows.Forms.GroupBox();
      this.rdb1mb = new System.Windows.Forms.RadioButton();
      this.rdb800kb = new System.Windows.Forms.RadioButton();
      this.rdb500kb = new System.Windows.Forms.RadioButton();
      this.rdb250kb = new System.Windows.Forms.RadioButton();
      this.rdb125kb = new System.Windows.Forms.RadioButton();
      this.rdb100kb = new System.Windows.Forms.RadioButton();
      this.rdb83kb = new System.Windows.Forms.RadioButton();
      this.rdb75kb = new System.Windows.Forms.RadioButton();
      this.rdb62kb = new System.Windows.Forms.RadioButton();
      this.rdb50kb = new System.Windows.Forms.RadioButton();
      this.rdb20kb = new System.Windows.Forms.RadioButton();
      this.rdb10kb = new System.Windows.Forms.RadioButton();
      this.grbGeneral.SuspendLayout();
      this.grbCAN.SuspendLayout();
      this.SuspendLayout();
      // 
      // grbGeneral
      // 
      this.grbGeneral.Controls.Add(this.lblNoELRONEX);
      this.grbGeneral.Controls.Add(this.chkActive);
      this.grbGeneral.Dock = System.Windows.Forms.DockStyle.Top;
      this.grbGeneral.Location = new System.Drawing.Point(0, 0);
      this.grbGeneral.Name = "grbGeneral";
      this.grbGeneral.Size = new System.Drawing.Size(349, 45);
      this.grbGeneral.TabIndex = 0;
      this.grbGeneral.TabStop = false;
      this.grbGeneral.Text = "General";
      // 
      // lblNoELRONEX
      // 
      this.lblNoELRONEX.AutoSize = true;
      this.lblNoELRONEX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblNoELRONEX.Location = new System.Drawing.Point(112, 17);
      this.lblNoELRONEX.Name = "lblNoELRONEX";
      this.lblNoELRONEX.Size = new System.Drawing.Size(177, 17);
      this.lblNoELRONEX.TabIndex = 1;
      this.lblNoELRONEX.Text = "No ELRONEX-Box connected";
      // 
      // chkActive
      // 
      this.chkActive.AutoSize = true;
      this.chkActive.Location = new System.Drawing.Point(6, 19);
      this.chkActive.Name = "chkActive";
      this.chkActive.Size = new System.Drawing.Size(56, 17);
      this.chkActive.TabIndex = 0;
      this.chkActive.Text = "Active";
      this.chkActive.UseVisualStyleBackColor = true;
      this.chkActive.CheckedChanged += new System.EventHandler(this.chkActive_CheckedChanged);
      // 
      // grbCAN
      // 
      this.grbCAN.Controls.Add(this.rdb1mb);
      this.grbCAN.Controls.Add(this.rdb800kb);
      this.grbCAN.Controls.Add(this.rdb500kb);
      this.grbCAN.Controls.Add(this.rdb250kb);
      this.grbCAN.Controls.Add(this.rdb125kb);
      this.grbCAN.Controls.Add(this.rdb100kb);
      this.grbCAN.Controls.Add(this.rdb83kb);
      this.grbCAN.Controls.Add(this.rdb75kb);
      this.grbCAN.Controls.Add(this.rdb62kb);
      this.grbCAN.Controls.Add(this.rdb50kb);
      this.grbCAN.Controls.Add(this.rdb20kb);
      this.grbCAN.Controls.Add(this.rdb10kb);
      this.grbCAN.Dock = System.Windows.Forms.DockStyle.Top;
      this.grbCAN.Location = new System.Drawing.Point(0, 45);
      this.grbCAN.Name = "grbCAN";
      this.grbCAN.Size = new System.Drawing.Size(349, 93);
      this.grbCAN.TabIndex = 1;
      this.grbCAN.TabStop = false;
      this.grbCAN.Text = "CAN-Baudrate";
      // 
      // rdb1mb
      // 
      this.rdb1mb.AutoSize = true;
      this.rdb1mb.Location = new System.Drawing.Point(262, 65);
      this.rdb1mb.Name = "rdb1mb";
      this.rdb1mb.Size = new System.Drawing.Size(65, 17);
      this.rdb1mb.TabIndex = 11;
      this.rdb1mb.TabStop = true;
      this.rdb1mb.Text = "1 MBit/s";
      this.rdb1mb.UseVisualStyleBackColor = true;
      // 
      // rdb800kb
      // 
      this.rdb800kb.AutoSize = true;
      this.rdb800kb.Location = new System.Drawing.Point(262, 42);
      this.rdb800kb.Name = "rdb800kb";
      this.rdb800kb.Size = new System.Drawing.Size(74, 17);
      this.rdb800kb.TabIndex = 10;
      this.rdb800kb.TabStop = true;
      this.rdb800kb.Text = "800 kBit/s";
      this.rdb800kb.UseVisualStyleBackColor = true;
      // 
      // rdb500kb
      // 
      this.rdb500kb.AutoSize = true;
      this.rdb500kb.Location = new System.Drawing.Point(262, 19);
      this.rdb500kb.Name = "rdb500kb";
      this.rdb500kb.Size = new System.Drawing.Size(74, 17);
      this.rdb500kb.TabIndex = 9;
      this.rdb500kb.TabStop = true;
      this.rdb500kb.Text = "500 kBit/s";
      this.rdb500kb.UseVisualStyleBackColor = true;
      // 
      // rdb250kb
      // 
      this.rdb250kb.AutoSize = true;
      this.rdb250kb.Location = new System.Drawing.Point(177, 65);
      this.rdb250kb.Name = "rdb250kb";
      this.rdb250kb.Size = new System.Drawing.Size(74, 17);
      this.rdb250kb.TabIndex = 8;
      this.rdb250kb.TabStop = true;
      this.rdb250kb.Text = "250 kBit/s";
      this.rdb250kb.UseVisualStyleBackColor = true;
      // 
      // rdb125kb
      // 
      this.rdb125kb.AutoSize = true;
      this.rdb125kb.Location = new System.Drawing.Point(177, 42);
      this.rdb125kb.Name = "rdb125kb";
      this.rdb125kb.Size = new System.Drawing.Size(74, 17);
      this.rdb125kb.TabIndex = 7;
      this.rdb125kb.TabStop = true;
      this.rdb125kb.Text = "125 kBit/s";
      this.rdb125kb.UseVisualStyleBackColor = true;
      // 
      // rdb100kb
      // 
      this.rdb100kb.AutoSize = true;
      this.rdb100kb.Location = new System.Drawing.Point(177, 19);
      this.rdb100kb.Name = "rdb100kb";
      this.rdb100kb.Size = new System.Drawing.Size(74, 17);
      this.rdb100kb.TabIndex = 6;
      this.rdb100kb.TabStop = true;
      this.rdb100kb.Text = "100 kBit/s";
      this.rdb100kb.UseVisualStyleBackColor = true;
      // 
      // rdb83kb
      // 
      this.rdb83kb.AutoSize = true;
      this.rdb83kb.Location = new System.Drawing.Point(91, 65);
      this.rdb83kb.Name = "rdb83kb";
      this.rdb83kb.Size = new System.Drawing.Size(68, 17);
      this.rdb83kb.TabIndex = 5;
      this.rdb83kb.TabStop = true;
      this.rdb83kb.Text = "83 kBit/s";
      this.rdb83kb.UseVisualStyleBackColor = true;
      // 
      // rdb75kb
      // 
      this.rdb75kb.AutoSize = true;
      this.rdb75kb.Location = new System.Drawing.Point(91, 42);
      this.rdb75kb.Name = "rdb75kb";
      this.rdb75kb.Size = new System.Drawing.Size(68, 17);
      this.rdb75kb.TabIndex = 4;
      this.rdb75kb.TabStop = true;
      this.rdb75kb.Text = "75 kBit/s";
      this.rdb75kb.UseVisualStyleBackColor = true;
      // 
      // rdb62kb
      // 
      this.rdb62kb.AutoSize = true;
      this.rdb62kb.Location = new System.Drawing.Point(91, 19);
      this.rdb62kb.Name = "rdb62kb";
      this.rdb62kb.Size = new System.Drawing.Size(68, 17);
      this.rdb62kb.TabIndex = 3;
      this.rdb62kb.TabStop = true;
      this.rdb62kb.Text = "62 kBit/s";
      this.rdb62kb.UseVisualStyleBackColor = true;
      // 
      // rdb50kb
      // 
      this.rdb50kb.AutoSize = true;
      this.rdb50kb.Location = new System.Drawing.Point(6, 65);
      this.rdb50kb.Name = "rdb50kb";
      this.rdb50kb.Size = new System.Drawing.Size(68, 17);
      this.rdb50kb.TabIndex = 2;
      this.rdb50kb.TabStop = true;
      this.rdb50kb.Text = "50 kBit/s";
      this.rdb50kb.UseVisualStyleBackColor = true;
      // 
      // rdb20kb
      // 
      this.rdb20kb.AutoSize = true;
      this.rdb20kb.Location = new System.Drawing.Point(6, 42);
      this.rdb20kb.Name = "rdb20kb";
      this.rdb20kb.Size = new System.Drawing.Size(68, 17);
      this.rdb20kb.TabIndex = 1;
      this.rdb20kb.TabStop = true;
      this.rdb20kb.Text = "20 kBit/s";
      this.rdb20kb.UseVisualStyleBackColor = true;
      // 
      // rdb10kb
      // 
      this.rdb10kb.AutoSize = true;
      this.rdb10kb.Location = new System.Drawing.Point(6, 19);
      this.rdb10kb.Name = "rdb10kb";
      this.rdb10kb.Size = new System.Drawing.Size(68, 17);
      this.rdb10kb.TabIndex = 0;
      this.rdb10kb.TabStop = true;
      this.rdb10kb.Text = "10 kBit/s";
      this.rdb10kb.UseVisualStyleBackColor = true;
      // 
      // OptionELRONEX
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grbCAN);
      this.Controls.Add(this.grbGeneral);
      this.Name = "OptionELRONEX";
      this.Size = new System.Drawing.Size(349, 150);
      this.grbGeneral.ResumeLayout(false);
      this.grbGeneral.PerformLayout();
      this.grbCAN.ResumeLayout(false);
      this.grbCAN.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.GroupBox grbGeneral;
    private System.Windows.Forms.GroupBox grbCAN;
    private System.Windows.Forms.CheckBox chkActive;
    private System.Windows.Forms.RadioButton rdb10kb;
    private System.Windows.Forms.RadioButton rdb125kb;
    private System.Windows.Forms.RadioButton rdb100kb;
    private System.Windows.Forms.RadioButton rdb83kb;
    private System.Windows.Forms.RadioButton rdb75kb;
    private System.Windows.Forms.RadioButton rdb62kb;
    private System.Windows.Forms.RadioButton rdb50kb;
    private System.Windows.Forms.RadioButton rdb20kb;
    private System.Windows.Forms.RadioButton rdb1mb;
    private System.Windows.Forms.RadioButton rdb800kb;
    private System.Windows.Forms.RadioButton rdb500kb;
    private System.Windows.Forms.RadioButton rdb250kb;
    private System.Windows.Forms.Label lblNoELRONEX;
  }
}

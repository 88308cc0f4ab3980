namespace RaceCon.GuiLayer
{
   partial class WizardNewDevice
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
         this.txtDescription = new System.Windows.Forms.TextBox();
         this.cbxDevices = new GardeVik.MSRComboBox();
         this.picDevice = new System.Windows.Forms.PictureBox();
         System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
         System.Windows.Forms.Panel pnlDescription = new System.Windows.Forms.Panel();
         tlpMain.SuspendLayout();
         pnlDescription.SuspendLayout();
         this.SuspendLayout();
         // 
         // pnlBottom
         // 
         this.pnlBottom.Location = new System.Drawing.Point(0, 335);
         // 
         // tlpMain
         // 
         tlpMain.ColumnCount = 2;
         tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tlpMain.Controls.Add(pnlDescription, 1, 1);
         tlpMain.Controls.Add(this.cbxDevices, 1, 0);
         tlpMain.Controls.Add(this.picDevice, 0, 0);
         tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
         tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
         tlpMain.Location = new System.Drawing.Point(0, 59);
         tlpMain.Name = "tlpMain";
         tlpMain.Padding = new System.Windows.Forms.Padding(10);
         tlpMain.RowCount = 2;
         tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         tlpMain.Size = new System.Drawing.Size(572, 276);
         tlpMain.TabIndex = 262;
         // 
         // pnlDescription
         // 
         pnlDescription.BackColor = System.Drawing.SystemColors.Info;
         pnlDescription.Controls.Add(this.txtDescription);
         pnlDescription.Dock = System.Windows.Forms.DockStyle.Fill;
         pnlDescription.Location = new System.Drawing.Point(202, 40);
         pnlDescription.Name = "pnlDescription";
         pnlDescription.Padding = new System.Windows.Forms.Padding(6);
         pnlDescription.Size = new System.Drawing.Size(357, 223);
         pnlDescription.TabIndex = 263;
         // 
         // txtDescription
         // 
         this.txtDescription.BackColor = System.Drawing.SystemColors.Info;
         this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
         this.txtDescription.Location = new System.Drawing.Point(6, 6);
         this.txtDescription.Multiline = true;
         this.txtDescription.Name = "txtDescription";
         this.txtDescription.ReadOnly = true;
         this.txtDescription.Size = new System.Drawing.Size(345, 211);
         this.txtDescription.TabIndex = 260;
         // 
         // cbxDevices
         // 
         this.cbxDevices.Dock = System.Windows.Forms.DockStyle.Top;
         this.cbxDevices.DrawMode = System.Windows.Forms.DrawMode.Normal;
         this.cbxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbxDevices.Location = new System.Drawing.Point(202, 13);
         this.cbxDevices.Name = "cbxDevices";
         this.cbxDevices.Size = new System.Drawing.Size(357, 21);
         this.cbxDevices.TabIndex = 257;
         this.cbxDevices.SelectedIndexChanged += new System.EventHandler(this.cbxDevices_SelectedIndexChanged);
         // 
         // picDevice
         // 
         this.picDevice.BackColor = System.Drawing.SystemColors.Window;
         this.picDevice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
         this.picDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.picDevice.Location = new System.Drawing.Point(13, 13);
         this.picDevice.Name = "pnlDevice";
         tlpMain.SetRowSpan(this.picDevice, 2);
         this.picDevice.Size = new System.Drawing.Size(163, 194);
         this.picDevice.TabIndex = 258;
         // 
         // WizardNewDevice
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(572, 388);
         this.Controls.Add(tlpMain);
         this.MinimumSize = new System.Drawing.Size(588, 427);
         this.Name = "WizardNewDevice";
         this.Controls.SetChildIndex(this.pnlTop, 0);
         this.Controls.SetChildIndex(this.pnlBottom, 0);
         this.Controls.SetChildIndex(tlpMain, 0);
         tlpMain.ResumeLayout(false);
         pnlDescription.ResumeLayout(false);
         pnlDescription.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private GardeVik.MSRComboBox cbxDevices;
      private System.Windows.Forms.TextBox txtDescription;
      private System.Windows.Forms.PictureBox picDevice;
   }
}

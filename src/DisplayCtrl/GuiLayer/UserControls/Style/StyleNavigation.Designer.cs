namespace DisplayCtrl.GuiLayer.UserControls.Style
{
	partial class StyleNavigation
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
            this.components = new System.ComponentModel.Container();
            this.gBoxStyleNavigation = new System.Windows.Forms.GroupBox();
            this.flpStyleNavigation = new GardeVik.Controls.Panels.StackPanel();
            this.tlpStyleNavigation = new System.Windows.Forms.TableLayoutPanel();
            this.buttAddStyle = new System.Windows.Forms.Button();
            this.toolTipStyleNavigation = new System.Windows.Forms.ToolTip(this.components);
            this.gBoxStyleNavigation.SuspendLayout();
            this.tlpStyleNavigation.SuspendLayout();
            this.SuspendLayout();
            // 
            // gBoxStyleNavigation
            // 
            this.tlpStyleNavigation.SetColumnSpan(this.gBoxStyleNavigation, 2);
            this.gBoxStyleNavigation.Controls.Add(this.flpStyleNavigation);
            this.gBoxStyleNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxStyleNavigation.Location = new System.Drawing.Point(3, 3);
            this.gBoxStyleNavigation.Name = "gBoxStyleNavigation";
            this.gBoxStyleNavigation.Size = new System.Drawing.Size(294, 215);
            this.gBoxStyleNavigation.TabIndex = 7;
            this.gBoxStyleNavigation.TabStop = false;
            // 
            // flpStyleNavigation
            // 
            this.flpStyleNavigation.AutoScroll = true;
            this.flpStyleNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpStyleNavigation.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpStyleNavigation.Location = new System.Drawing.Point(3, 16);
            this.flpStyleNavigation.Name = "flpStyleNavigation";
            this.flpStyleNavigation.Size = new System.Drawing.Size(282, 196);
            this.flpStyleNavigation.TabIndex = 1;
            // 
            // tlpStyleNavigation
            // 
            this.tlpStyleNavigation.ColumnCount = 2;
            this.tlpStyleNavigation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpStyleNavigation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpStyleNavigation.Controls.Add(this.gBoxStyleNavigation, 0, 0);
            this.tlpStyleNavigation.Controls.Add(this.buttAddStyle, 1, 1);
            this.tlpStyleNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpStyleNavigation.Location = new System.Drawing.Point(0, 0);
            this.tlpStyleNavigation.Name = "tlpStyleNavigation";
            this.tlpStyleNavigation.RowCount = 2;
            this.tlpStyleNavigation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpStyleNavigation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpStyleNavigation.Size = new System.Drawing.Size(300, 250);
            this.tlpStyleNavigation.TabIndex = 10;
            // 
            // buttAddStyle
            // 
            this.buttAddStyle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttAddStyle.Location = new System.Drawing.Point(222, 224);
            this.buttAddStyle.Name = "buttAddStyle";
            this.buttAddStyle.Size = new System.Drawing.Size(75, 23);
            this.buttAddStyle.TabIndex = 8;
            this.buttAddStyle.Text = "&Add";
            this.toolTipStyleNavigation.SetToolTip(this.buttAddStyle, "Add new style");
            this.buttAddStyle.UseVisualStyleBackColor = true;
            this.buttAddStyle.Click += new System.EventHandler(this.ShowDlgOfAddStyleEventHandler);
            // 
            // StyleNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpStyleNavigation);
            this.MinimumSize = new System.Drawing.Size(300, 250);
            this.Name = "StyleNavigation";
            this.Size = new System.Drawing.Size(300, 250);
            this.gBoxStyleNavigation.ResumeLayout(false);
            this.tlpStyleNavigation.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
		
		private RaceCon.Model.Devices.GroupDisplayDDU10 groupDisplay;
		
		private System.Windows.Forms.GroupBox gBoxStyleNavigation;
		private System.Windows.Forms.TableLayoutPanel tlpStyleNavigation;
		private System.Windows.Forms.Button buttAddStyle;
		private GardeVik.Controls.Panels.StackPanel flpStyleNavigation;
		private System.Windows.Forms.ToolTip toolTipStyleNavigation;
	}
}
